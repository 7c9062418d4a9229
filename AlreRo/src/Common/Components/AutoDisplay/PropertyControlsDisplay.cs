using System;
using System.Windows.Forms;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>
	/// The controls editing the public properties of an object (an option set): one row per
	/// property, grouped by category; a change goes straight into the object.
	/// </summary>
	public class PropertyControlsDisplay : UserControl
	{
		#region Fields
		private object mSource;
		private PropertyGrid mGrid = new PropertyGrid();
		#endregion

		public PropertyControlsDisplay(object source)
		{
			mSource = source;
			mGrid.Dock = DockStyle.Fill;
			mGrid.ToolbarVisible = false;
			Controls.Add(mGrid);
		}

		#region Properties
		/// <summary>The object edited.</summary>
		public object Source
		{
			get { return mSource; }
		}
		#endregion

		#region Methods
		/// <summary>Builds the rows of the source's properties (by category, or by name); false without a source.</summary>
		public bool GenerateControls(bool categorized)
		{
			mGrid.PropertySort = categorized ? PropertySort.CategorizedAlphabetical : PropertySort.Alphabetical;
			mGrid.SelectedObject = mSource;
			return mSource != null;
		}

		/// <summary>
		/// Writes the values into the source: the rows write each change at once, so what is
		/// left is the row being edited (ending the edit commits it); false without a source.
		/// </summary>
		public bool WriteValues()
		{
			if (mSource == null)
				return false;
			mGrid.SelectedObject = null;
			mGrid.SelectedObject = mSource;
			return true;
		}

		/// <summary>Shows the source's current values again.</summary>
		public void LoadValues()
		{
			mGrid.Refresh();
		}
		#endregion
	}
}
