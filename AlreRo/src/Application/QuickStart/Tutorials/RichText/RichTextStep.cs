/*
 * Represents one page of a rich text tutorial and holds the page's file and title. Running the
 * step shows a dialog with the step as its data, and cancelling stops the parent tutorial and
 * clears the active task.
 */
using System;
using System.IO;

using AlreRo.Application.Layouts;
using AlreRo.Components.QuickStart;
using AlreRo.Components.QuickStart.Tutorials;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.QuickStart.Tutorials.RichText
{
	///////////////////////////////////////////////////////
	//
	// Class:	RichTextStep
	//
	// Purpose:	A single rich text page of a tutorial.
	//
	public class RichTextStep : TutorialStep
	{
		//
		// Members
		//
		private string										mFilename;
		private string										mTitle;

		//
		// Constructor
		//
		public RichTextStep(string filename, string title, LayoutManager mgr) : base(mgr)
		{
			mFilename = filename;
			mTitle = title;
		}

		//
		// Properties:
		//
		public string FileName
		{
			get
			{
				// Adds the .rtf extension only when it is missing, comparing without regard to
				// case; "intro" becomes "intro.rtf", while "Intro.RTF" is returned unchanged.
				if (Path.GetExtension(mFilename).ToLower() == ".rtf")
				{
					return mFilename;
				}

				return mFilename + ".rtf";
			}
		}

		public string Title
		{
			get
			{
				return mTitle;
			}
		}

		//
		// Method: Cancel
		//
		public void Cancel()
		{
			ParentTutorial.Stop();
			TaskManager.ClearCurrentActiveTask();
		}

		//
		// Method: Execute
		//
		public override void Execute()
		{
			object result = ApplicationManager.ShowDialog("Dialogs.RichTextTutorial", this);
		}
	}
}
