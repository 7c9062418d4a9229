using System;
using System.Windows.Forms;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Fundamental.Foundation;

using Xenocode.Client.Attributes.AssemblyLevel;
using Xenocode.Client.Attributes;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Components.AutoDisplay;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Summary description for ShowRadarOptions.
	/// </summary>
	/// 
	[UsesType(typeof(ActionBinderAttribute))]
	[UsesType(typeof(RadarOptionsPage))]
	[ActionBinder("Action.ShowOptions.Radar")]
	
	public class ShowRadarOptions : AlreRo.Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// The one shared options window; Create reuses it until it has been disposed.
		/// </summary>
		private static RadarOptionsPage mPage;

		/// <summary>
		/// Initializes a new instance of this control
		/// </summary>
		public ShowRadarOptions()
			: base("Action.ShowOptions.Radar")
		{
		}
		/// <summary>
		/// Executes this action
		/// </summary>
		/// <param name="sender">Sender of the action</param>
		/// <param name="e">Action event arguments</param>
		/// <returns>True if successful, false otherwise</returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			// ShowDialog goes through the Create binder, which sets mPage before mPage is shown
			// and brought to the front.
			object obj = ApplicationManager.ShowDialog("Dialogs.RadarParallelIndexingOptions", null);
            mPage.Show();
            mPage.BringToFront();
			return true;
		}

		/// <summary>
		/// defines window for radar parallel indexing options
		/// </summary>
		[DialogBinder("Dialogs.RadarParallelIndexingOptions", Control = "Create", Data = "Params", Modal=false)]
		public class RadarOptionsPage : Form
		{
			private PropertyControlsDisplay mProperties;

			/// <summary>
			/// Creates an instance of the RadarOptionsPage
			/// </summary>
			public RadarOptionsPage()
			{
				FormBorderStyle = FormBorderStyle.SizableToolWindow;
				// The values are written back on every close, so closing the window saves the
				// current settings.
				Closing += new System.ComponentModel.CancelEventHandler(RadarOptionsPage_Closing);

				mProperties = new PropertyControlsDisplay(AlreRo.Common.Interactive.Navigation.RadarDisplay.Instance.Options);

                bool result = mProperties.GenerateControls(true);
                mProperties.Dock = DockStyle.Fill;
				Controls.Add(mProperties);

                System.Drawing.Graphics g = this.CreateGraphics();
                // Scale factor against 96 DPI; at 144 DPI it is 1.5, so the window becomes 1000 by
                // 566.
                double dpi = g.DpiX / 96d;
                g.Dispose();

                Height = ( int )( 850 / dpi );
                Width =  (int)(1500 / dpi); 

				Text = "Radar - Parallel Indexing Options";
				
				ProjectAppearance.FormatForm(this);
			}

			/// <summary>
			/// Creates an instance of the RadarOptionsPage
			/// </summary>
			[RenameSymbol(false)]
			public static RadarOptionsPage Create
			{
				get
				{
					// A closed window is disposed, so a new one is built; otherwise the same
					// window is reused.
					if (mPage == null || mPage.IsDisposed)
					{
						mPage = new RadarOptionsPage();
					}

					if (mPage != null)
					{
						if (mPage.mProperties != null)
						{
							// Reloads the values each time the window is requested, so it shows
							// the current options rather than old edits.
							mPage.mProperties.LoadValues();
						}
					}

					return mPage;
				}
			}

			/// <summary>
			/// Sets or returns the parameters for this page
			/// </summary>
			[RenameSymbol(false)]
			public object Params
			{
				// The binder expects a Params property, but this page takes no data.
				get { return null; }
				set { }
			}

			private void RadarOptionsPage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
			{
				bool result = mProperties.WriteValues();
			}
		}
	}
}
