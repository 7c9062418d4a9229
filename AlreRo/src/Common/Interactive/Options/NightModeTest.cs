/*
 * Shows three radio buttons that switch the colour mode live, reading and writing
 * ApplicationColorMode on the "GeneralOptions" component.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// Tries the colour modes out (Action.CustomizeNightMode): each choice sets the GeneralOptions'
	/// colour mode at once, so the program shows itself in it.
	/// </summary>
	public class NightModeTest : Form
	{
		public NightModeTest()
		{
			Text = "Night Mode Test";
			Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.FlowDirection = FlowDirection.TopDown;
			string[] captions = { "Day", "Dusk", "Night" };
			// Paired with captions by index: Day is Normal, Dusk is Night, Night is Night_2.
			ApplicationColorMode[] modes = { ApplicationColorMode.Normal, ApplicationColorMode.Night, ApplicationColorMode.Night_2 };
			for (int i = 0; i < modes.Length; i++)
			{
				RadioButton button = new RadioButton();
				button.Text = captions[i];
				button.Tag = modes[i];
				// No button starts checked when the component is missing or its mode is none of
				// the three.
				button.Checked = options != null && options.ApplicationColorMode == modes[i];
				// Subscribed after Checked is set, so setting up the buttons writes nothing back.
				button.CheckedChanged += new EventHandler(Mode_CheckedChanged);
				panel.Controls.Add(button);
			}
			Controls.Add(panel);
		}

		private void Mode_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = (RadioButton)sender;
			Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			// Unchecking the old button raises CheckedChanged too; only the newly checked one
			// writes.
			if (button.Checked && options != null)
				options.ApplicationColorMode = (ApplicationColorMode)button.Tag;
		}
	}
}
