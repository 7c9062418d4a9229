/*
 * Builds a tutorial from an XML file. The root element's name and description attributes become
 * the tutorial's, and each page element becomes a RichTextStep whose file path is resolved against
 * the XML file's directory. The pages are parsed once, in the constructor, and kept in a list;
 * Initialize rebuilds the tutorial's steps from that list each time it runs.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using AlreRo.Components.QuickStart.Tutorials;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Application.QuickStart.Tutorials.RichText
{
	///////////////////////////////////////////////////////
	//
	// Class:	RichTextTutorial
	//
	// Purpose:	A tutorial made of rich text pages, read from an xml file.
	//
	public class RichTextTutorial : Tutorial
	{
		//
		// Members
		//
		private Form										mOwner;
		private string										mName;
		private string										mDescription;
		private string										mDir;
		private ArrayList									mPages = new ArrayList();

		//
		// Constructor
		//
		public RichTextTutorial(string path, Form owner) : base(owner)
		{
			mDir = Path.GetDirectoryName(path);
			Read(path);
			mExecuteFinished = true;
		}

		//
		// Method: Read
		//
		private void Read(string filename)
		{
			// Any failure while opening or parsing is swallowed, which keeps the pages read so far
			// and leaves name or description null if the root was never reached.
			try
			{
				XmlTextReader reader = new XmlTextReader(filename);
				// With no resolver, the reader does not fetch external entities or DTDs that the
				// file refers to.
				reader.XmlResolver = null;
				try
				{
					ReadTutorial(reader);
				}
				finally
				{
					reader.Close();
				}
			}
			catch
			{
			}
		}

		//
		// Method: ReadTutorial
		//
		private void ReadTutorial(XmlReader reader)
		{
			XMLParser.FindNextStartTag(reader);
			mName = reader.GetAttribute("name");
			mDescription = reader.GetAttribute("description");
			ReadPages(reader);
		}

		//
		// Method: ReadPages
		//
		private void ReadPages(XmlReader reader)
		{
			XMLParser.FindNextStartTag(reader);
			XMLParser.FindNextTag(reader);

			// ReadPage leaves the reader on the next tag; an end element there is the closing tag
			// of the page list and ends the loop.
			while (reader.ReadState == ReadState.Interactive)
			{
				ReadPage(reader);

				if (reader.NodeType == XmlNodeType.EndElement)
				{
					return;
				}
			}
		}

		//
		// Method: ReadPage
		//
		private void ReadPage(XmlReader reader)
		{
			string filename = reader.GetAttribute("filename");
			string title = reader.GetAttribute("title");

			// Steps get a null layout manager, and filenames in the XML are taken as relative to
			// the tutorial's directory.
			mPages.Add(new RichTextStep(Path.Combine(mDir, filename), title, null));

			string tagName = reader.Name;
			XMLParser.FindNextTag(reader);

			// For a page written as a start and end tag pair, the matching end tag is skipped too,
			// so the reader lands on the next page or on the end of the list.
			if (reader.Name == tagName)
			{
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					XMLParser.FindNextTag(reader);
				}
			}
		}

		//
		// Properties:
		//
		public override string Name
		{
			get
			{
				return mName;
			}
		}

		public override string Description
		{
			get
			{
				return mDescription;
			}
		}

		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		//
		// Method: Initialize
		//
		public override void Initialize()
		{
			mOwner = ApplicationManager.ActiveForm;

			// Steps are cleared first so that initializing again does not add the pages twice.
			ClearSteps();

			for (int i = 0, count = mPages.Count; i < count; i++)
			{
				AddStep((RichTextStep)mPages[i]);
			}
		}
	}
}
