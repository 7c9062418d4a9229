/*
 * Builds a device-finding wizard. Initialize registers its pages by key, and FirstPage returns the
 * page keyed "Intro".
 */
using System.ComponentModel;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.Templates;


namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
    public class DeviceFinderWizard : Wizard
    {

        public DeviceFinderWizard(System.Windows.Forms.Form owner) : base(owner)
        {
        
            
                
        }


        public override string Name
        {
            get{
                return "Device Finding Wizard";
            }
        }

        public override string Description
        {
            get{
                return "Find and connect to devices attached to your computer.";
            }
        }

        public override AlreRo.Components.QuickStart.Wizards.WizardPage FirstPage
        {
            get{
                // This is a lookup by key, so it depends on Initialize having added the page under
                // "Intro".
                return base.GetPage("Intro");
            }
        }


        /// <summary>
        /// Clear runs before the pages are added, and base.Initialize runs after all seven keys are
        /// registered. FirstPage finds its page by the "Intro" key, so that key and this one must
        /// match.
        /// </summary>
        public override void Initialize()
        {
            this.Clear();
  
            this.AddPage("Intro", new IntroPage());
            this.AddPage("DeviceOptions", new DeviceOptionsPage());
            this.AddPage("AutoFind", new AutoFindPage());
            this.AddPage("AutoConnect", new AutoConnectOnStartUpQueryPage());
            this.AddPage("RemainConnected", new RemainConnectedQueryPage());
            this.AddPage("Finish", new FinishedPage());
            this.AddPage("NoDevices", new NoDevicesFoundPage());
            
            base.Initialize();
        }

    }
}
