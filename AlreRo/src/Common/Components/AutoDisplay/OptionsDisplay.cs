using System;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>
	/// The options window: a list of option sets (pages) and the property controls of the one
	/// chosen. Operative hands the program's option sets to Initialize at the start; the dialog
	/// "AutoDisplay.OptionsDisplay" shows those, or the option set(s) given as its data.
	/// </summary>
	[DialogBinder("AutoDisplay.OptionsDisplay", Modal = true, Data = "Pages")]
	public class OptionsDisplay : Form
	{
		#region Fields
		private static object[] mDefaultPages = new object[0];
		private ListBox mList = new ListBox();
		private Panel mPagePanel = new Panel();
		private ArrayList mControls = new ArrayList();
		#endregion

		/// <summary>The window over the option sets given to Initialize.</summary>
		public OptionsDisplay()
			: this(mDefaultPages, "Options", true)
		{
		}

		/// <summary>A window over the pages (with the list of pages when showList).</summary>
		protected OptionsDisplay(object[] pages, string title, bool showList)
		{
			Text = title;
			Size = new Size(640, 480);
			StartPosition = FormStartPosition.CenterParent;
			KeyPreview = true;
			mPagePanel.Dock = DockStyle.Fill;
			Controls.Add(mPagePanel);
			mList.Dock = DockStyle.Left;
			mList.Width = 180;
			mList.Visible = showList;
			mList.SelectedIndexChanged += new EventHandler(List_SelectedIndexChanged);
			Controls.Add(mList);
			Pages = pages;
		}

		#region Properties
		/// <summary>The option sets shown (an option set alone is one page; null: the program's).</summary>
		public object Pages
		{
			set
			{
				object[] pages = value as object[];
				if (pages == null)
					pages = value == null ? mDefaultPages : new object[] { value };
				mList.Items.Clear();
				mControls.Clear();
				foreach (object page in pages)
				{
					if (page == null)
						continue;
					PropertyControlsDisplay controls = new PropertyControlsDisplay(page);
					controls.Dock = DockStyle.Fill;
					controls.GenerateControls(true);
					mControls.Add(controls);
					mList.Items.Add(Regex.Replace(page.GetType().Name, "([a-z])([A-Z])", "$1 $2"));
				}
				if (mList.Items.Count > 0)
					mList.SelectedIndex = 0;
			}
		}

		/// <summary>The help page of the window (F1).</summary>
		protected virtual string HelpTopicPage
		{
			get { return "options.html"; }
		}
		#endregion

		#region Methods
		/// <summary>The option sets of the program's options window.</summary>
		public static void Initialize(object[] options)
		{
			mDefaultPages = options;
		}

		/// <summary>The property controls of the page shown (null when none).</summary>
		protected PropertyControlsDisplay GetCurrentPropertyControls()
		{
			int index = mList.SelectedIndex;
			return index >= 0 && index < mControls.Count ? (PropertyControlsDisplay)mControls[index] : null;
		}

		private void List_SelectedIndexChanged(object sender, EventArgs e)
		{
			mPagePanel.Controls.Clear();
			PropertyControlsDisplay controls = GetCurrentPropertyControls();
			if (controls == null)
				return;
			controls.LoadValues();
			mPagePanel.Controls.Add(controls);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.F1)
				Help.ShowHelp(this, ProductInfo.HelpFile, HelpNavigator.Topic, HelpTopicPage);
		}
		#endregion
	}
}
