using System;
using System.Collections;
using GlacialComponents.Controls.GlacialListView;
using AlreRo.Common.Fundamental.Viewable;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// A list of the NavManager: the objects of a folder (ItemList of ObjectBinItems) and, for the
	/// list control showing it, its columns.
	/// </summary>
	public interface IFolderView
	{
		/// <summary>The columns the list shows (null when it shows none of its own).</summary>
		GLVColumnCollection ColumnList { get; }

		/// <summary>The folder's objects as ObjectBinItems.</summary>
		ArrayList ItemList { get; }

		/// <summary>Deletes the objects (to the trash bin).</summary>
		void Delete(ObjectBinItem[] items);

		/// <summary>Deletes one object, asking first when displayConfirmation; false when it stays.</summary>
		bool Delete(ObjectBinItem item, bool displayConfirmation);

		/// <summary>
		/// Deletes the object at the path (a folder: its objects), asking first when
		/// displayConfirmation; false when it stays.
		/// </summary>
		bool Delete(INavManagerObject obj, string path, bool displayConfirmation);
	}
}
