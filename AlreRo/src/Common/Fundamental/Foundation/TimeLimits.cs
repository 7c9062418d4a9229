using System;
using System.Globalization;
using System.IO;
using V3SerialLibrary;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// The days a demo, beta or trial build has been used. The count is kept, encrypted, in a set
	/// of time files (one in the data folder, one in the user's local application data); every
	/// file of the set must hold the same record. A day counts once, on the first start of that
	/// day. A new serial starts a new period; a set that is missing after the first start, a
	/// file that differs or can't be read, or a date before the last use throws
	/// TimeLimitException.
	/// </summary>
	public class TimeLimits
	{
		#region Fields
		/// <summary>
		/// Days of the period of demo and beta builds (a trial serial names its own).
		/// </summary>
		public const int DEMO_PERIOD_DAYS = 30;

		private const string DATE_FORMAT = "yyyyMMdd";

		private bool mLoaded;
		private bool mPeriodReset;
		private int mPeriodLength;
		private int mPreviousDaysUsed;
		private DateTime mPreviousLastUsedDate = DateTime.MinValue;
		private int mDaysUsed;
		private EventHandler mDataWriteFinished;
		#endregion

		public TimeLimits()
		{
		}

		#region Properties
		/// <summary>
		/// True when this start begins a new period: the first start of the program, or time
		/// files of another serial.
		/// </summary>
		public bool PeriodReset
		{
			get { return mPeriodReset; }
		}

		/// <summary>
		/// Days used up to the last start (as the time files had them).
		/// </summary>
		public int PreviousDaysUsed
		{
			get { return mPreviousDaysUsed; }
		}

		/// <summary>
		/// The day of the last start (as the time files had it).
		/// </summary>
		public DateTime PreviousLastUsedDate
		{
			get { return mPreviousLastUsedDate; }
		}

		/// <summary>
		/// Days used, today included.
		/// </summary>
		public int DaysUsed
		{
			get { return mDaysUsed; }
		}

		/// <summary>
		/// Days left, today included; 0 once the period is over.
		/// </summary>
		public int DaysRemaining
		{
			get { return Math.Max(0, mPeriodLength - mDaysUsed + 1); }
		}

		/// <summary>
		/// True when more days were used than the period has (or the data were never loaded).
		/// </summary>
		public bool Expired
		{
			get { return !mLoaded || mDaysUsed > mPeriodLength; }
		}

		public event EventHandler DataWriteFinished
		{
			add { mDataWriteFinished += value; }
			remove { mDataWriteFinished -= value; }
		}

		/// <summary>
		/// The files of the set.
		/// </summary>
		private static string[] TimeFiles
		{
			get
			{
				string localFolder = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlreRo Technology Inc");
				return new string[] {
					Path.Combine(ProductInfo.DataPath, "TimeLimits.dat"),
					Path.Combine(localFolder, ProductInfo.PRODUCT_NAME + ".tl") };
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The form of a date in the time files and the profile's trial record.
		/// </summary>
		public static string GetDateString(DateTime date)
		{
			return date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads the set of time files and counts today.
		/// </summary>
		public void LoadData()
		{
			mLoaded = false;
			try
			{
				mPeriodLength = ProductInfo.IsTrial ? ProductInfo.TrialPeriodDays : DEMO_PERIOD_DAYS;
			}
			catch (Exception e)
			{
				throw new TimeLimitException("The serial names no valid trial period.", e);
			}

			string record = null;
			bool missing = false;
			foreach (string file in TimeFiles)
			{
				if (!File.Exists(file))
				{
					missing = true;
					continue;
				}
				string text;
				try
				{
					text = V3SerialInterface.DecryptString(File.ReadAllText(file));
				}
				catch (Exception e)
				{
					throw new TimeLimitException("A time file can't be read.", e);
				}
				if (record != null && record != text)
					throw new TimeLimitException("The time files differ.");
				record = text;
			}

			DateTime today = DateTime.Today;
			mPeriodReset = false;
			mPreviousDaysUsed = 0;
			mPreviousLastUsedDate = DateTime.MinValue;
			if (record == null)
			{
				// Only the first start may begin without time files.
				if (!ProductInfo.IsFirstRun)
					throw new TimeLimitException("The time files are missing.");
				mPeriodReset = true;
			}
			else
			{
				if (missing)
					throw new TimeLimitException("A time file is missing.");
				string[] parts = record.Split('|');
				if (parts.Length != 3)
					throw new TimeLimitException("A time file is damaged.");
				if (parts[0] != ProductInfo.SerialNumber)
				{
					mPeriodReset = true;
				}
				else
				{
					DateTime lastUsed;
					if (!int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out mPreviousDaysUsed) ||
						!DateTime.TryParseExact(parts[2], DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastUsed))
						throw new TimeLimitException("A time file is damaged.");
					mPreviousLastUsedDate = lastUsed;
					if (today < lastUsed)
						throw new TimeLimitException("The computer's date is before the program's last use.");
				}
			}

			mDaysUsed = mPreviousDaysUsed + (today > mPreviousLastUsedDate ? 1 : 0);
			mLoaded = true;
		}

		/// <summary>
		/// Writes the count and today into every file of the set. Data that were not loaded are
		/// not written (the files stay as they are).
		/// </summary>
		public void WriteData()
		{
			if (!mLoaded)
				throw new TimeLimitException("The time limits were not loaded.");

			string record = V3SerialInterface.EncryptString(string.Join("|", new string[] {
				ProductInfo.SerialNumber, mDaysUsed.ToString(CultureInfo.InvariantCulture), GetDateString(DateTime.Today) }));
			foreach (string file in TimeFiles)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, record);
			}

			if (mDataWriteFinished != null)
				mDataWriteFinished(this, EventArgs.Empty);
		}

		/// <summary>
		/// Deletes the set of time files (after a trial serial was upgraded to a full one).
		/// </summary>
		public static void DeletePreviousSetOfTimeFiles()
		{
			foreach (string file in TimeFiles)
			{
				if (File.Exists(file))
					File.Delete(file);
			}
		}
		#endregion
	}
}
