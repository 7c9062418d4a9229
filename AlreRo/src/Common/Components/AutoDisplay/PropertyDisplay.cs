using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Mapping;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>
	/// The properties window ("Dialogs.PropertyDisplay"): one page of property controls per object
	/// given as its data. Create gives the window that is up, so an action run from it (a cloud
	/// upload) can write the values being edited first.
	/// </summary>
	[DialogBinder("Dialogs.PropertyDisplay", Control = "Create", Data = "Pages", Modal = true)]
	public class PropertyDisplay : OptionsDisplay
	{
		#region Fields
		private static PropertyDisplay mCurrent;
		#endregion

		private PropertyDisplay()
			: base(new object[0], "Properties", true)
		{
		}

		/// <summary>
		/// The objects shown, a page each: an object, an object array or the PropertyDisplayParams
		/// of Action.Properties (no objects there: no page).
		/// </summary>
		public new object Pages
		{
			set
			{
				PropertyDisplayParams args = value as PropertyDisplayParams;
				base.Pages = args == null ? value : (args.Objects == null ? new object[0] : args.Objects);
			}
		}

		/// <summary>The properties window that is up, else a new one.</summary>
		public static PropertyDisplay Create
		{
			get { return mCurrent ?? (mCurrent = new PropertyDisplay()); }
		}

		/// <summary>Writes the values of the page shown into its object; false when none is shown.</summary>
		public bool WriteValues()
		{
			PropertyControlsDisplay controls = GetCurrentPropertyControls();
			return controls != null && controls.WriteValues();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (mCurrent == this)
				mCurrent = null;
		}
	}
}
