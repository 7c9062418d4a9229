using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart
{
	/// <summary>
	/// This Task is used to finish a task and then show an HTML page to the user.  It was
	/// created to be used by the quick start.
	/// </summary>
	public class HTMLReference : Task
	{
		private string mHtmlReference;
		private string mName;
		private string mDescription;

		/// <summary>
		/// The task is owned by whichever form is active when it is built.
		/// </summary>
		public HTMLReference( string name, string description, string htmlReference ) : base(ApplicationManager.ActiveForm)
		{
			mName          = name;
			mDescription   = description;
			mHtmlReference = htmlReference;
		}


		public override string Name
		{
			get{
				return mName;
			}
		}

		public override string Description
		{
			get{
				return mDescription;
			}
		}


		public override System.Drawing.Bitmap Bitmap
		{
            get
            {
                // Default icon
                return SystemIcons.Information.ToBitmap();
            }
		}

		/// <summary>
		/// True marks the task as done as soon as Execute returns, even if the page failed to open.
		/// </summary>
		public override bool FinishedAfterExecute
		{
			get{
				return true;
			}
		}



		public override void Execute(Form owner)
		{
			this.ShowHTML();
		}



		private void ShowHTML()
		{

			// Any failure to start the process is swallowed, so a bad reference gives the user no
			// message.
			try
			{
				// The reference goes to the shell, which opens a URL or file in its associated
				// program.
				System.Diagnostics.Process PH = System.Diagnostics.Process.Start( mHtmlReference );

			}
			catch( System.ComponentModel.Win32Exception )
			{
			}
			catch( Exception )
			{
			}

			return;
		}
	}
}
