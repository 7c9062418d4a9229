using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// A manager of a collection of annotations shown as one NavManager folder; its objects get
	/// no context menu in the folder's list.
	/// </summary>
	public abstract class AnnotationCollectionManager : ProjectedShapeManager
	{
		protected AnnotationCollectionManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}
	}
}
