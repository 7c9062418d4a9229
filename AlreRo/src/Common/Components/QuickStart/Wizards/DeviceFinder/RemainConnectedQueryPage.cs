/*
 * Reuses the auto-connect page's list to ask which found devices to connect now. On Next it copies
 * each checked device's settings into its listener and restarts it. It then replaces the wizard's
 * "NMEADevicesFound" list with only those devices, and NextPage reads that list to choose the
 * following page.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using AlreRo.Common.Interactive.NMEA;

namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
	public class RemainConnectedQueryPage : AutoConnectOnStartUpQueryPage
	{
		public RemainConnectedQueryPage()
		{
			Caption = "Device Finding Wizard : Devices Found";
			LowerTitle = "Devices Found";
            
			mQueryLabel.Text = "AlreRo Argus has found the following devices." + Environment.NewLine + "Please select the devices you would like to connect.";
		}

		protected override void Next()
		{
			ArrayList devices = (ArrayList)ParentWizard.GetData ("NMEADevicesFound");
			ArrayList updatedDevices = new ArrayList ();

			for (int i=0; i<mDeviceList.Items.Count; ++i)
			{
				// Row i is paired with devices[i], relying on the rows being in the list's order.
				SerialDeviceDescription desc = (SerialDeviceDescription)devices[i];
				if (mDeviceList.Items[i].Checked)
				{
					desc.Manager.Listener.Options.Baudrate = desc.Options.Baudrate;
					desc.Manager.Listener.Options.COMPort = desc.Options.COMPort;
					desc.Manager.Listener.Options.FriendlyName = desc.Options.FriendlyName;
					desc.Manager.Listener.Protocol = desc.Protocol;
					// A connected listener is stopped first so that Start runs with the settings
					// just copied in.
					if (desc.Manager.Listener.IsConnected)
					{
						desc.Manager.Listener.Stop ();
					}
					desc.Manager.Listener.Start ();
					updatedDevices.Add (new SerialDeviceDescription (desc.Manager, desc.Manager.Listener.Options, desc.Protocol));
				}
			}

			ParentWizard.AddData ("NMEADevicesFound", updatedDevices);

			// GotoNext is called instead of base.Next, so the parent page's ConnectOnStartUp
			// marking does not run here.
			GotoNext ();
		}

		public override AlreRo.Components.QuickStart.Wizards.WizardPage NextPage
		{
			get
			{
				ArrayList devices = (ArrayList)ParentWizard.GetData ("NMEADevicesFound");
				
				if (devices != null)
				{
					if (devices.Count > 0) 
					{
						// For example, two checked devices lead to AutoConnect, while no checked
						// devices leave an empty list and lead to Finish.
						return ParentWizard.GetPage("AutoConnect");
					}
				}

				return ParentWizard.GetPage("Finish");
			}
		}
	}
}
