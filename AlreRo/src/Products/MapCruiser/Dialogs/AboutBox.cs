/*
 * Builds a fixed-border about dialog: one label lists the product name, assembly version, serial
 * number and any trial or demo flag, and one OK button closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Products.MapCruiser.Dialogs
{
	/// <summary>
	/// The about box (Action.ShowAboutBox): the product, its version, the serial number and the
	/// licence state (trial, demo), with OK.
	/// </summary>
	public class AboutBox : System.Windows.Forms.Form
	{
		public AboutBox(string title)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 170);

			Label info = new Label();
			info.Location = new Point(12, 12);
			info.Size = new Size(336, 110);
			// The version is read from the assembly that holds ProductInfo. The trial and demo
			// lines are added only when their flags are set, so both can appear.
			info.Text = ProductInfo.PRODUCT_NAME + "\r\nVersion " + typeof(ProductInfo).Assembly.GetName().Version +
				"\r\nSerial Number: " + ProductInfo.SerialNumber +
				(ProductInfo.IsTrial ? "\r\nTrial version" : "") + (ProductInfo.IsDemo ? "\r\nDemo version" : "") +
				"\r\n\r\nCopyright © AlreRo Technology Inc.";

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(273, 134);
			AcceptButton = ok;
			// OK is both the accept and the cancel button, so Enter and Escape each close the box
			// with DialogResult.OK.
			CancelButton = ok;

			Controls.Add(info);
			Controls.Add(ok);
			ProjectAppearance.FormatForm(this);
		}
	}
}
