/*
 * Opens the pilot dashboard as a modal WPF dialog owned by the first open Windows Forms window.
 * This keeps the dashboard tied to the main application window. If setting the owner fails, the
 * error is logged and the dashboard still opens without an owner.
 */
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Mapping.View;

using AlreRo.AlreRoWpfControls.WPFControls;
using System.Windows.Forms.Integration;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.OnBoardQuick")]
	public class PilotDash : Action
	{
        /// <summary>
        /// The shortcut is F3, exposed as a public constant and applied in the constructor.
        /// </summary>
        public const Shortcut SHORTCUT = Shortcut.F3;
        public const string ACTION_TEXT = "Show Pilot Dashboard";

		/// <summary>
		/// Initializes a new instance of the <see cref="PilotDash"/> class.
		/// </summary>
		public PilotDash()
			: base("Action.OnBoardQuick")
		{
			this.Shortcut = SHORTCUT;
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
            PilotDashboard doc = new PilotDashboard();

            // This lets the WPF window receive keyboard input while it runs inside the Windows
            // Forms application.
            ElementHost.EnableModelessKeyboardInterop(doc);

            System.Windows.Interop.WindowInteropHelper wndHelper = new System.Windows.Interop.WindowInteropHelper(doc);

            try
            {
                // OpenForms[0] is the first open form. If no form is open, indexing throws, the
                // error is logged, and the dialog is shown without an owner.
                wndHelper.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            }
            catch (System.Exception ex)
            {
                Common.Fundamental.Foundation.ErrorLog.Add(ex, "Error setting parent window of rtInfo.");
            }


            // ShowDialog blocks until the dashboard is closed, and then true is returned.
            doc.ShowDialog();
            
			return true;
		}
	}
}
