using System;
using System.Diagnostics;
using System.IO;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// The program's error log: one text file in the user's application data folder, each entry
	/// stamped with the time and where it was written from.
	/// </summary>
	public sealed class ErrorLog
	{
		#region Fields
		private static object mLock = new object();
		private static StreamWriter mWriter;
		private static string mPath = Path.Combine(Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlreRo Technology Inc"), "ErrorLog.txt");
		#endregion

		private ErrorLog()
		{
		}

		public static void Add(string message)
		{
			Write(message);
		}

		public static void Add(string location, string message)
		{
			Write(location + ": " + message);
		}

		public static void Add(Exception e)
		{
			Write(e.ToString());
		}

		public static void Add(Exception e, string location)
		{
			Write(location + ": " + e);
		}

		/// <summary>
		/// Adds the message with the call stack that led to it.
		/// </summary>
		public static void AddWithCallStacks(string message)
		{
			Write(message + Environment.NewLine + new StackTrace(1, true));
		}

		/// <summary>
		/// Closes the file; the next entry opens it again.
		/// </summary>
		public static void Close()
		{
			lock (mLock)
			{
				if (mWriter != null)
				{
					mWriter.Close();
					mWriter = null;
				}
			}
		}

		private static void Write(string text)
		{
			lock (mLock)
			{
				try
				{
					if (mWriter == null)
					{
						Directory.CreateDirectory(Path.GetDirectoryName(mPath));
						mWriter = new StreamWriter(mPath, true);
						mWriter.AutoFlush = true;
					}
					mWriter.WriteLine(DateTime.Now.ToString("u") + " " + text);
				}
				catch (IOException)
				{
					// The log must never stop the program: an entry that can't be written is lost.
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
		}
	}
}
