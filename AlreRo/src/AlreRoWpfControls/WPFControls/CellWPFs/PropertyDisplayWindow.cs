using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using AlreRo.AlreRoWpfControls.UtilityClasses;

namespace AlreRo.AlreRoWpfControls.WPFControls.CellWPFs
{
	/// <summary>
	/// A WPF window around a WinForms dialog (the coordinate and chart searches, property forms):
	/// Load puts the form in the window, at least its size; the window closes when the form closes, and
	/// lets the form go when it closes itself, so the form can be shown again in another window.
	/// </summary>
	public class PropertyDisplayWindow : Window
	{
		#region Fields
		private WindowsFormsHost mHost = new WindowsFormsHost();
		private Form mForm;
		#endregion

		public PropertyDisplayWindow()
		{
			ResizeMode = ResizeMode.CanResize;
			SizeToContent = SizeToContent.WidthAndHeight;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			ShowInTaskbar = false;
			Content = mHost;
			WPFGlobals.ReparentWindow(this);
		}

		#region Methods
		/// <summary>Shows the name in the window's title bar.</summary>
		public void UpdateTitleName(string name)
		{
			Title = name;
		}

		/// <summary>Puts the form in the window (in place of the one there), without its own frame.</summary>
		public void Load(Form form)
		{
			Release();
			mForm = form;
			mHost.MinWidth = form.Width;
			mHost.MinHeight = form.Height;
			form.TopLevel = false;
			form.FormBorderStyle = FormBorderStyle.None;
			form.FormClosed += new FormClosedEventHandler(Form_FormClosed);
			mHost.Child = form;
			form.Show();
		}

		/// <summary>Takes the form out of the window.</summary>
		private void Release()
		{
			if (mForm == null)
				return;
			mForm.FormClosed -= new FormClosedEventHandler(Form_FormClosed);
			mHost.Child = null;
			mForm = null;
		}

		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			Release();
			Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			Release();
			base.OnClosed(e);
		}
		#endregion
	}
}
