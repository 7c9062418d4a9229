/*
 * Runs the currently configured simulation in a modal progress dialog and closes the dialog when
 * the simulation ends. The constructor takes the simulator from SimulationManager's options and
 * builds the controls. OnLoad fills the preview, subscribes to the static SimulationStarted event,
 * starts the simulation and starts a 200 ms timer that polls progress and distance. The started
 * handler swaps its subscription for SimulationEnded, and the end handler, moved onto the UI
 * thread, stops the timer, keeps the simulated track, redraws the focused view and closes the
 * form; OnClosed then stops the simulator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Xenocode.Client.Attributes;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Components.AutoDisplay;
using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.Components.QuickStart;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Fundamental.Foundation;


namespace AlreRo.Application.Dialogs
{
	[DialogBinder("Dialogs.Simulation", Control="Create", Modal=true)]
	public class SimulationDialog : RoundedWhiteForm
	{
		#region fields

        /// <summary>
        /// Each read builds a new dialog; the binder attribute above names this property as the way
        /// to create the dialog.
        /// </summary>
        [RenameSymbolAttribute(false)]
        public static SimulationDialog Create
        {
            get { return new SimulationDialog(); }
        }
		
		private WhiteRichTextObjectDisplay mSimulatorPreview;
		private ProgressBar            mProgressBar;
		private Button                 mCloseButton;

		private Label                  mHeaderLabel;
		private Label                  mDistanceLabel;
		private Label                  mRealTimeLabel;
		private Label				   mProgressLabel;

		/// <summary>
		/// Taken once from the options in the constructor; every later start, stop and progress
		/// read goes to this same instance.
		/// </summary>
		private Simulator mSimulator = null;

        private Timer                  mTimer;

		private System.ComponentModel.IContainer components;

		#endregion
		#region ctor/dtor
		public SimulationDialog()
		{
			InitializeComponent();

			SimulationManager pManager = (SimulationManager) ComponentToolbox.GetComponent("SimulationManager");
			SimulationOptions pOptions = pManager.Options;
			mSimulator = pOptions.CurrentSimulator;

            mHeaderLabel              = new Label();
			mHeaderLabel.Text         = "Simulation Progress";

            mDistanceLabel            = new Label();
			mDistanceLabel.TextAlign  = ContentAlignment.MiddleRight;
			mProgressLabel            = new Label();
			mProgressLabel.TextAlign  = ContentAlignment.MiddleLeft;
			mRealTimeLabel            = new Label();
			mRealTimeLabel.TextAlign  = ContentAlignment.MiddleCenter;
			
            mCloseButton              = new Button();
			mCloseButton.Text         = "Cancel";
            mCloseButton.Click       += new System.EventHandler(this.mCloseButton_Click);
            
            mProgressBar              = new ProgressBar();
            mProgressBar.Minimum      = 0;
			// A range of 0 to 1000 lets the timer show progress in tenths of a percent.
			mProgressBar.Maximum      = 1000;
			mProgressBar.Step         = 1;
			mProgressBar.Value        = 0;

            mSimulatorPreview = new WhiteRichTextObjectDisplay();
            mSimulatorPreview.ReadOnly = true;
            mSimulatorPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			Load += new EventHandler(SimulationDialog_Load);

			Controls.AddRange(new Control[]{mHeaderLabel, mSimulatorPreview, mProgressBar, mCloseButton, mDistanceLabel, mProgressLabel, mRealTimeLabel});

			Size                        = new Size(450, 300);
			StartPosition               = FormStartPosition.CenterParent;
			Text                        = "Simulation Progress";

			ShowInTaskbar               = false;

            ProjectAppearance.FormatForm(this);

            mTimer          = new Timer();
            mTimer.Tick     += new System.EventHandler(mTimer_Tick);
            // Polls five times a second, but it is only started in OnLoad after the simulation has
            // been launched.
            mTimer.Interval = 200;
		}

        /// <summary>
        /// base.OnLoad raises Load, so SimulationDialog_Load fills the preview before the
        /// simulation starts. The started handler is attached before StartSimulation2 because that
        /// handler is what later subscribes to SimulationEnded.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            Simulator.SimulationStarted += new Simulator.SimulationHandler(Simulator_SimulationStarted);
            mSimulator.StartSimulation2((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager"));

            mTimer.Start();
        }

        protected override void OnClosed(System.EventArgs e)
        {
            // Stops the simulator whichever way the form closes.
            mSimulator.Stop();
            base.OnClosed(e);
        }
		#endregion
		#region methods
		
		/// <summary>
		/// Places controls from the bottom up relative to the form edges: the button 40 px above
		/// the bottom, the progress bar 30 px above the button, the three labels 30 px above the
		/// bar, and the preview in the gap below the header. With a width of 450, each label is
		/// (450 - 40) / 3 = 136 px wide, at x = 20, 156 and 292.
		/// </summary>
		protected override void OnLayout( LayoutEventArgs levent )
		{
			base.OnLayout(levent);
			
            mHeaderLabel.Bounds             = new Rectangle(20, 20, Size.Width - 40, 30);
			
            Graphics gr = mHeaderLabel.CreateGraphics();
            // Scales the header font so its text fits the label's new size; the Graphics used for
            // measuring is disposed afterwards.
            mHeaderLabel.Font = AlreRo.Application.Layouts.Panels.TextPanel.ScaleFont(mHeaderLabel.Text, gr, mHeaderLabel.Font, new StringFormat(), mHeaderLabel.Size);
            
            mCloseButton.Bounds             = new Rectangle(Size.Width - mCloseButton.Width - 20, Height - 40, mCloseButton.Width, 20);
			mProgressBar.Bounds             = new Rectangle(20,  mCloseButton.Top - 30, Size.Width - 40, 20);
			gr.Dispose();

			int x1 = 20;
			int width = (this.Width - 40) / 3;
			
            mProgressLabel.Bounds = new Rectangle(x1, mProgressBar.Top- 30, width, 20);
			x1 += width;
            mRealTimeLabel.Bounds = new Rectangle(x1, mProgressBar.Top  - 30, width, 20);
			x1 += width;
            mDistanceLabel.Bounds = new Rectangle(x1, mProgressBar.Top - 30, width, 20);

            // The top is 10 px under the header and the height subtracts 20, so the preview also
            // ends 10 px above the labels.
            mSimulatorPreview.Bounds = new Rectangle(20, mHeaderLabel.Bottom + 10, Size.Width - 40, mProgressLabel.Top - mHeaderLabel.Bottom - 20);
		}

        protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

		/// <summary>
		/// Stops the simulator without calling Close; in this class the form is closed from
		/// Simulator_SimulationEnded.
		/// </summary>
		private void mCloseButton_Click(object sender, EventArgs e)
		{
			mSimulator.Stop();
		}

        /// <summary>
        /// Static events keep a reference to this dialog until the handler is removed; removing it
        /// with a new delegate works because delegates compare equal by target and method.
        /// </summary>
        private void Simulator_SimulationStarted()
        {
            Simulator.SimulationStarted -= new Simulator.SimulationHandler(Simulator_SimulationStarted);
            Simulator.SimulationEnded += new Simulator.SimulationHandler(Simulator_SimulationEnded);
        }

		private void Simulator_SimulationEnded()
		{
            // The event may be raised on another thread, so the whole handler is re-run on the UI
            // thread before it touches the timer and controls.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Simulator_SimulationEnded));
                return;
            }
            mTimer.Stop();
            Simulator.SimulationEnded -= new Simulator.SimulationHandler(Simulator_SimulationEnded);
			ViewManager pViewManager = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
			pViewManager.ObjectManager.DeselectAll();
			if (mSimulator.SimulatedTrack != null)
			{
				// Only tracks with more than two points, that is three or more, are handed to
				// TrackManager.
				if (mSimulator.SimulatedTrack.Count > 2 )
				{
					TrackManager trackManager = (TrackManager) ComponentToolbox.GetComponent("TrackManager");
					trackManager.Add(mSimulator.SimulatedTrack);
				}
			}
			MapView view = (MapView)Binder.ExecuteAction("Action.GetFocusedView");
			view.Redraw();
			CloseSimulationDialog();
		}

        private void mTimer_Tick(object sender, EventArgs e)
        {
            // Progress is a percentage, and multiplying by 10 maps it onto the 0 to 1000 bar:
            // 37.46 gives a bar value of 374 and the label text "37.5 %". Values of 100 or more
            // are capped at 1000.
            int progValue = (int)(mSimulator.Progress * 10);
            
            if( progValue >= mProgressBar.Maximum )
                progValue = mProgressBar.Maximum;
            
            mProgressBar.Value = progValue;

            mProgressLabel.Text = mSimulator.Progress.ToString("N1") + " %";
            // GetOptimal picks a display unit for the total; the travelled distance is rebuilt
            // from its base value in that same unit, so both numbers share one abbreviation.
            AlreRo.Common.Fundamental.Utility.Units.Length 
                optimal = (AlreRo.Common.Fundamental.Utility.Units.Length) mSimulator.TotalDistance.GetOptimal(), 
                current = (AlreRo.Common.Fundamental.Utility.Units.Length) optimal.CreateFromBaseValue(mSimulator.DistanceTravelled.BaseValue);
            mDistanceLabel.Text = current.Value.ToString("N1") + " / " + optimal.Value.ToString("N1") + " " + optimal.Abbreviation;
        }

        private void SimulationDialog_Load(object sender, EventArgs e)
        {
            SimulationManager pManager = (SimulationManager)ComponentToolbox.GetComponent("SimulationManager");
            SimulationOptions pOptions = pManager.Options;

            mSimulatorPreview.Update(pOptions, true);
        }

        private delegate void CloseSimulationDialog_CommandedCallback();
		/// <summary>
		/// Re-invokes itself on the UI thread when called from elsewhere, then closes the form,
		/// which in turn runs OnClosed.
		/// </summary>
		private void CloseSimulationDialog()
		{
			if( InvokeRequired )
			{
				CloseSimulationDialog_CommandedCallback del = new CloseSimulationDialog_CommandedCallback(CloseSimulationDialog);
				Invoke((Delegate)del);
				return;
			}
            Close();
		}
		#endregion
	}
}
