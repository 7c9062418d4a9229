/*
 * Defines the Help-menu commands. Each class derives from the shared Action base, passes its
 * action name to the base constructor and carries the same name in an ActionBinder attribute. Each
 * one overrides Execute to do its work and return whether it succeeded. Several commands open a
 * document, folder or web page through Process.Start. Where that call sits in a try block, an
 * exception is swallowed and Execute returns false instead. Local manuals are found under
 * ProductInfo.InstallPath, and the two online-help commands test connectivity first. The rest hand
 * off to registration, the error-log and serial dialogs, NavManager backup and the about box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

using AlreRo.Application.Layouts;

namespace AlreRo.Application.Actions
{
	#region Help Actions
	/// <summary>
	/// Shows the index of the configured help file. Enabled and Execute check different things: the
	/// menu state follows HelpFileExists, while Execute only needs HelpFile to be non-null.
	/// </summary>
	[ActionBinder("Action.ShowHelpIndex")]
	public class HelpIndex : Common.Fundamental.Actions.Action
	{
		public HelpIndex()
			: base("Action.ShowHelpIndex")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			string helpFile = ProductInfo.HelpFile;
			// With no help file path, Execute returns false without showing anything. Otherwise
			// the index window is parented to the form of the active layout, so it opens over the
			// main window.
			if (helpFile != null)
			{
                System.Windows.Forms.Help.ShowHelpIndex((Control)LayoutManager.ActiveLayoutManager.Active.Form, helpFile);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Queried by the action framework to grey out the command; it simply forwards
		/// ProductInfo.HelpFileExists.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return ProductInfo.HelpFileExists;
			}
		}
	}

    /// <summary>
    /// Opens the online HTML help in the browser, but only after the connectivity test passes.
    /// </summary>
    [ActionBinder("Action.OnLineHelpHTML")]
    public class ShowOnLineHelpHTML : Common.Fundamental.Actions.Action
	{
		public ShowOnLineHelpHTML()
            : base("Action.OnLineHelpHTML")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
            // With no connection the user gets a message box and Execute returns false. If the
            // test passes but Process.Start throws, the exception is swallowed and false is
            // returned with no message.
            if(AlreRo.Common.Fundamental.Foundation.ValidateInternetConnection.TestInternetConnection())
            {
                try
                {
                    // Process.Start with a bare address hands it to the shell, which opens it in
                    // the registered browser.
                    System.Diagnostics.Process.Start("http://www.vendor.example/products/help/v3/");
                    return true;
                }
                catch
                {
                }           
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Sorry, there is no internet connection available to browse the online help.");
            }

			return false;
		}
	}

    /// <summary>
    /// Uses the same connectivity gate as the HTML help, but launches the PDF address through
    /// explorer.exe. Its no-connection message box also carries a caption. Every failure path
    /// returns false.
    /// </summary>
    [ActionBinder("Action.OnLineHelpPDF")]
    public class ShowOnLineHelpPDF : Common.Fundamental.Actions.Action
    {
        public ShowOnLineHelpPDF()
            : base("Action.OnLineHelpPDF")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (AlreRo.Common.Fundamental.Foundation.ValidateInternetConnection.TestInternetConnection())
            {
                try
                {
                    System.Diagnostics.Process help = System.Diagnostics.Process.Start("explorer.exe", "http://www.vendor.example/products/help/Help.pdf");
                    return true;
                }
                catch
                {
                    
                }
            }
            else
            {
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("Sorry, there is no internet connection available to download the printable help.",
                    @"Internet Connection Error");
                return false;
            }
            

            return false;
        }
    }

    /// <summary>
    /// Opens the locally installed user manual, with no connectivity check. The public constants
    /// give its menu text and its shortcut key.
    /// </summary>
    [ActionBinder("Action.OnLineProHelpPDF")]
    public class ShowOnLineProHelpPDF : Common.Fundamental.Actions.Action
    {
        public const string ACTION_TEXT = "Printable Help";
        public const Shortcut SHORTCUT = Shortcut.F1;

        public ShowOnLineProHelpPDF()
            : base("Action.OnLineHelpPDF")
        {
            // Sets the base Shortcut property, so F1 triggers this command.
            Shortcut = ShowOnLineProHelpPDF.SHORTCUT;
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                // The path is built by plain concatenation after a leading backslash. InstallPath
                // must therefore not end in a separator, or the result holds a doubled one. A true
                // result means only that explorer.exe started.
                System.Diagnostics.Process help = System.Diagnostics.Process.Start("explorer.exe", ProductInfo.InstallPath + @"\Manuals\AlreRoUserManual.pdf");
                return true;
            }
            catch
            {
                
            }
            return false;
        }
    }

    /// <summary>
    /// Opens the release-notes PDF from the Manuals folder under the install path. True means
    /// explorer.exe was launched, not that the file opened.
    /// </summary>
    [ActionBinder("Action.WhatsNew.Show")]
    public class ShowWhatsNewPDF : Common.Fundamental.Actions.Action
    {
        public ShowWhatsNewPDF()
            : base("Action.WhatsNew.Show")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            string whatsnewfile = ProductInfo.InstallPath + @"\Manuals\ArgusReleaseNotes.pdf";

            try
            {
                System.Diagnostics.Process ph = System.Diagnostics.Process.Start("explorer.exe", whatsnewfile);
                return true;
            }
            catch
            {
                
            }

            return false;
        }
    }

    /// <summary>
    /// Opens the PPU manual from the Manuals folder, following the same try/launch/return pattern
    /// as the release notes.
    /// </summary>
    [ActionBinder("Action.PPUGuide")]
    public class ShowPPUGuide : Common.Fundamental.Actions.Action
    {
        public ShowPPUGuide()
            : base("Action.PPUGuide")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            string whatsnewfile = ProductInfo.InstallPath + @"\Manuals\AlreRoPPUManual.pdf";

            try
            {
                System.Diagnostics.Process ph = System.Diagnostics.Process.Start("explorer.exe", whatsnewfile);
                return true;
            }
            catch
            {
            }

            return false;
        }
    }

    /// <summary>
    /// Launches a fixed remote-support web address through explorer.exe. Unlike the online-help
    /// commands, it does no connectivity check.
    /// </summary>
    [ActionBinder("Action.FastSupport")]
    public class FASTSUPPORT : Common.Fundamental.Actions.Action
    {
        public FASTSUPPORT()
            : base("Action.FastSupport")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {

            try
            {
                System.Diagnostics.Process FastSupport = System.Diagnostics.Process.Start("explorer.exe", @"http://www.fastsupport.com");
                return true;
            }
            catch
            {
            }

            return false;
        }
    }

    /// <summary>
    /// Delegates to ProductRegistrar.Register with false and reports success whatever the
    /// registration outcome.
    /// </summary>
    [ActionBinder("Action.RegisterProduct")]
    public class RegisterProduct : Common.Fundamental.Actions.Action
    {
        public RegisterProduct()
            : base("Action.RegisterProduct")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            ProductRegistrar productRegistrar = new ProductRegistrar();
            productRegistrar.Register(false);

            return true;
        }
    }

    /// <summary>
    /// Before opening the error-log dialog, makes sure a removable device is available when
    /// recording is restricted to removable storage, letting the user pick one if not.
    /// </summary>
    [ActionBinder("Action.ErrorLogs")]
    public class ErrorLogsSupport : Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// Prompt passed to PickDrive when recording is removable-only and verification fails.
        /// </summary>
        private string mNoDeviceSelectedMessage =
           "Recording is set to removable storage, but no device is selected. " +
           "Please select the secured device which contains that files you wish to submit from the list below :";

        public ErrorLogsSupport()
            : base("Action.ErrorLogs")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Both components are looked up by name. Because of the as casts, a missing or
            // differently typed component becomes null, and then the whole storage check is
            // skipped.
            AlreRo.Common.Interactive.Managers.RemovableStorage.RemovableStorageManager removableMngr =
                ComponentToolbox.GetComponent("RemovableStorageManager") as
                    AlreRo.Common.Interactive.Managers.RemovableStorage.RemovableStorageManager;

            AlreRo.Common.Interactive.Boat.RecordingOptions recOptions = ComponentToolbox.GetComponent("BoatRecordingOptions") as AlreRo.Common.Interactive.Boat.RecordingOptions;
            if (recOptions != null)
            {
                if (null != removableMngr && recOptions.RecordOnlyOnRemovable)
                {
                    if (!removableMngr.VerifyRemovableStorage())
                    {
                        removableMngr.PickDrive(mNoDeviceSelectedMessage);

                        // Verification runs again after the picker. If the user cancelled or chose
                        // an unusable device, Execute returns false and the log dialog never
                        // opens.
                        if (recOptions.RecordOnlyOnRemovable && !removableMngr.VerifyRemovableStorage())
                        {
                            return false;
                        }
                    }
                }
            }

            // Reached when recording is not removable-only, verification passed, or a component
            // was missing. The dialog is modal.
            AlreRo.AlreRoWpfControls.WPFControls.ErrorLogHelp logFile = new AlreRo.AlreRoWpfControls.WPFControls.ErrorLogHelp();
            logFile.ShowDialog();



            return true;
        }
    }

    /// <summary>
    /// Opens the program's folder under the user's local application data in Explorer. There is no
    /// try block, so a Process.Start exception reaches the caller.
    /// </summary>
    [ActionBinder("Action.OpenAppfolder")]
    public class OPENAPPFOLDER : Common.Fundamental.Actions.Action
    {
        public OPENAPPFOLDER()
            : base("Action.OpenAppfolder")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            string user = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            System.Diagnostics.Process Explorer = System.Diagnostics.Process.Start("explorer.exe", user + @"\AlreRo Technology Inc\");


            return true;
        }
    }

    /// <summary>
    /// Replaces the product serial through the UpdateSerial dialog and activates it online.
    /// </summary>
    [ActionBinder("Action.SerialUpgrade")]
    public class SERIALUPGRADE : Common.Fundamental.Actions.Action
    {
        public SERIALUPGRADE()
            : base("Action.SerialUpgrade")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            bool done = false;
            // Only the wrong-product branch loops, via continue, to show the dialog again. Every
            // other path reaches a break: cancel, same serial, activation failure, success and
            // exception. Execute returns true in all of them.
            while (!done)
            {
                AlreRo.AlreRoWpfControls.WPFControls.SerialDialogs.UpdateSerial upSerial = new AlreRo.AlreRoWpfControls.WPFControls.SerialDialogs.UpdateSerial();
                upSerial.ShowDialog();

                try
                {
                    if (upSerial.clickOK == true)
                    {
                        // The product name extracted from the entered serial must equal the
                        // expected name before anything changes.
                        if (V3SerialLibrary.V3SerialInterface.ExtractProductName(upSerial.newSerialText) ==
                            @"Argus")
                        {
                            // Re-entering the current serial shows a message and ends the command
                            // without activating.
                            if(upSerial.newSerialText.Equals(ProductInfo.SerialNumber))
                            {
                                DialogResult diaRes =
                                    MessageBox.Show("You have entered the same serial as you have already.  Please enter a new serial.");
                                break;
                            }

                            string oldSerial = ProductInfo.SerialNumber;
                            // The new serial is stored before activation because ActivateSerial is
                            // passed ProductInfo.SerialNumber. On failure, mError carries the
                            // reason that is appended to the message.
                            ProductInfo.SerialNumber = upSerial.newSerialText;

                            string mError = string.Empty;
                            bool result = AlreRo.AlreRoWpfControls.WPFControls.SerialDialogs.ProdActivationWindow.ActivateSerial(ProductInfo.SerialNumber, out mError, true);

                            if (!result)
                            {
                                DialogResult diaRes =
                                    MessageBox.Show("Serial number failed. " + mError);
                                break;
                            }
                            
                            MessageBox.Show("Serial number successfully upgraded.  " +
                                            "Please close and relaunch the program for the upgrade to take effect.");

                            // For trial installs, the previous set of time-limit files is deleted
                            // after a successful activation.
                            if (ProductInfo.IsTrial)
                                Common.Fundamental.Foundation.TimeLimits.DeletePreviousSetOfTimeFiles();
                            
                            break;
                        }
                        else
                        {
                            // A serial for another product is logged, reported, and the dialog is
                            // shown again.
                            ErrorLog.Add("SerialUpgrade.Execute: Wrong Product");
                            DialogResult diaRes =
                                MessageBox.Show("I'm sorry, but the serial number entered is for a different AlreRo product.  Please enter another serial number.");
                            // ask again.
                            continue;
                        }
                    }
                    // Reached only when the user did not click OK, so the loop ends at the
                    // following break.
                    upSerial = null; //cleanup
                }
                catch (System.Exception exc)
                {
                    // Any exception from parsing or activation is logged and reported, then the
                    // break after the catch ends the loop.
                    ErrorLog.Add(exc, "SerialUpgrade.Execute: Exception thrown");
                    System.Windows.Forms.MessageBox.Show("The serial entered was not processed correctly, please try again.");
                }
                break;
            }
            return true;
        }
    }

	/// <summary>
	/// This and the next two actions each forward to the NavManagerControl singleton's
	/// BackupAllExport, differing only in the BackupType passed: All, User or Admin.
	/// </summary>
	[ActionBinder("Action.BackupAll")]
	public class BACKUPALL : Common.Fundamental.Actions.Action
	{
		public BACKUPALL()
            : base("Action.BackupAll")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
            AlreRo.Application.Dialogs.NavManager.NavManagerControl.Instance.BackupAllExport(Dialogs.NavManager.BackupType.All);

			return true;
		}
	}

	[ActionBinder("Action.BackupUser")]
	public class BackupUser : Common.Fundamental.Actions.Action
	{
        public BackupUser()
            : base("Action.BackupUser")
        {
        }

		public override bool Execute(object sender, ActionEventArgs e)
		{
            AlreRo.Application.Dialogs.NavManager.NavManagerControl.Instance.BackupAllExport(Dialogs.NavManager.BackupType.User);

			return true;
		}
	}

	[ActionBinder("Action.BackupAdmin")]
	public class BackupAdmin : Common.Fundamental.Actions.Action
	{
        public BackupAdmin()
            : base("Action.BackupAdmin")
        {
        }

		public override bool Execute(object sender, ActionEventArgs e)
		{
            AlreRo.Application.Dialogs.NavManager.NavManagerControl.Instance.BackupAllExport(Dialogs.NavManager.BackupType.Admin);

			return true;
		}
	}

	/// <summary>
	/// Opens the modal backup-and-restore wizard with a FileImporter bound to the active layout
	/// manager.
	/// </summary>
	[ActionBinder("Action.BackupAndRestore")]
	public class BACKUPANDRESTORE : Common.Fundamental.Actions.Action
	{
		public BACKUPANDRESTORE()
            : base("Action.BackupAndRestore")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
            AlreRo.AlreRoWpfControls.WPFControls.BackupAndRestore.BackupAndRestoreWizard backupWizard = new AlreRo.AlreRoWpfControls.WPFControls.BackupAndRestore.BackupAndRestoreWizard(
                new Common.Interactive.Importer.FileImporter(Layouts.LayoutManager.ActiveLayoutManager));

			backupWizard.ShowDialog();
			return true;
		}
	}

	/// <summary>
	/// Shows the about box centred on screen, with a hard-coded title. The dialog result is
	/// ignored.
	/// </summary>
	[ActionBinder("Action.ShowAboutBox")]
	public class ShowAboutBox : Common.Fundamental.Actions.Action
	{
		public ShowAboutBox()
            : base("Action.ShowAboutBox")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			string title = "About AlreRo Argus 3.3";

			DialogResult result = new Products.MapCruiser.Dialogs.AboutBox(title) { StartPosition = FormStartPosition.CenterScreen }.ShowDialog();

			return true;
		}
	}


	#endregion Help Actions
}
