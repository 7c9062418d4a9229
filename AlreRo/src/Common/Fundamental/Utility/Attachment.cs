using System;
using System.Collections;
using System.IO;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// An object that carries attached files (photos, documents).
	/// </summary>
	public interface IAttachable
	{
		AttachmentCollection Attachments { get; }

		bool HasAttachments { get; }
	}

	/// <summary>
	/// A file attached to an object: a link to the file, or the file's content once embedded so
	/// the object carries it (an upload, an export to another computer).
	/// </summary>
	[Serializable]
	public class Attachment
	{
		#region Fields
		private string mFileName;
		private byte[] mData;
		#endregion

		public Attachment(string fileName)
		{
			mFileName = fileName;
		}

		public string FileName
		{
			get { return mFileName; }
		}

		/// <summary>The file's content when embedded, else null.</summary>
		public byte[] Data
		{
			get { return mData; }
		}

		/// <summary>
		/// Reads the linked file into the attachment; true once its content is embedded (false
		/// when the file can't be read).
		/// </summary>
		public bool EmbedFile()
		{
			if (mData == null && File.Exists(mFileName))
				mData = File.ReadAllBytes(mFileName);
			return mData != null;
		}
	}

	/// <summary>
	/// The attachments of an object.
	/// </summary>
	[Serializable]
	public class AttachmentCollection : CollectionBase
	{
		public Attachment this[int index]
		{
			get { return (Attachment)List[index]; }
			set { List[index] = value; }
		}

		public int Add(Attachment attachment)
		{
			return List.Add(attachment);
		}

		/// <summary>Attaches the files (as links).</summary>
		public void AddRange(string[] fileNames)
		{
			foreach (string fileName in fileNames)
				List.Add(new Attachment(fileName));
		}
	}
}
