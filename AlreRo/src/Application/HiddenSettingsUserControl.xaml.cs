/*
 * Copies two check boxes into HiddenSettings flags. Checking a box sets its flag to true and
 * unchecking sets it to false, so each flag follows its box through the Checked and Unchecked
 * events only.
 */
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental;

namespace AlreRo.Application
{
	/// <summary>
	/// Interaction logic for HiddenSettingsUserControl.xaml
	/// </summary>

	public partial class HiddenSettingsUserControl : UserControl
	{
		public HiddenSettingsUserControl()
		{
			this.InitializeComponent();
		}

		private void IgnoreNMEACheckSumCB_Checked(object sender, RoutedEventArgs e)
		{
			HiddenSettings.IgnoreNMEAChecksum = true;
		}

		private void IgnoreNMEACheckSumCB_Unchecked(object sender, RoutedEventArgs e)
		{
			HiddenSettings.IgnoreNMEAChecksum = false;
		}

		private void ForceNotCrispCB_Checked(object sender, RoutedEventArgs e)
		{
			HiddenSettings.ForceNotCrisp = true;
		}

		private void ForceNotCrispCB_Unchecked(object sender, RoutedEventArgs e)
		{
			HiddenSettings.ForceNotCrisp = false;
		}
	}
}
