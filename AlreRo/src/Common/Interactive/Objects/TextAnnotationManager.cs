using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The texts written on the charts (registered as "TextAnnotationManager"): one click places a
	/// text, which starts as the text last entered in the name editor.
	/// </summary>
	public class TextAnnotationManager : ProjectedShapeManager
	{
		/// <summary>The text last entered in the name editor, given to the next new text.</summary>
		public static string LastNameEntered = "";

		public TextAnnotationManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Text"; }
		}

		public new TextAnnotation this[int index]
		{
			get { return (TextAnnotation)base[index]; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}

		protected override string NewName()
		{
			if (LastNameEntered != null && LastNameEntered.Length > 0)
				return LastNameEntered;
			return base.NewName();
		}

		protected override ProjectedShape CreateShape()
		{
			return new TextAnnotation();
		}
	}
}
