using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Provides online help in the form of a compiled help file.
	/// </summary>
	[ActionBinder( "Action.ShowHelpContents" )]
	public class HelpContents : AlreRo.Common.Fundamental.Actions.Action
	{
		public const string ACTION_TEXT = "Help...";
		public const Shortcut SHORTCUT = Shortcut.F1;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public HelpContents():base( "Action.ShowHelpContents" )
		{
			this.Shortcut = SHORTCUT;
		}

		/// <summary>
		/// Execute this action
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		/// <returns></returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			ApplicationManager.ShowHelp();
			return true;
		}

		public override bool Enabled
		{
			get
			{
				// The action is enabled only while the help file exists.
				return ProductInfo.HelpFileExists;
			}
		}
	}
}
