using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Application.QuickStart.Tutorials
{
	/// <summary>
	/// Rich text box that stays white when read-only, so a tutorial page reads like paper.
	/// </summary>
	public class WhiteRichTextBox : RichTextBox
	{
		public WhiteRichTextBox()
		{
			BackColor = Color.White;
		}

		protected override void OnReadOnlyChanged(EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			BackColor = Color.White;
		}
	}
}
