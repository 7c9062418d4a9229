using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// Monitor locks that record who holds them. A lock that can't be had within the wait limit
	/// is written to a deadlock report in the folder given to Initialize, naming the holders, and
	/// is then waited for as a plain lock.
	/// </summary>
	public sealed class CriticalSection
	{
		#region Fields
		private static readonly TimeSpan WAIT_LIMIT = TimeSpan.FromSeconds(30);

		private static string mName = "AlreRo";
		private static string mDeadlockPath;
		/// <summary>
		/// Lock object → "owner (thread id)" of whoever holds it.
		/// </summary>
		private static Hashtable mHolders = Hashtable.Synchronized(new Hashtable());
		#endregion

		private CriticalSection()
		{
		}

		/// <summary>
		/// Names the program in deadlock reports and sets the folder they are written to.
		/// </summary>
		public static void Initialize(string name, string deadlockPath)
		{
			mName = name;
			mDeadlockPath = deadlockPath;
		}

		/// <summary>
		/// Takes the lock for the owner, waiting as long as it takes.
		/// </summary>
		public static void Enter(object lockObject, string owner)
		{
			if (!Monitor.TryEnter(lockObject, WAIT_LIMIT))
			{
				ReportDeadlock(lockObject, owner);
				Monitor.Enter(lockObject);
			}
			mHolders[lockObject] = Describe(owner);
		}

		/// <summary>
		/// Takes the lock only when it is free; true when taken.
		/// </summary>
		public static bool TryEnter(object lockObject, string owner)
		{
			if (!Monitor.TryEnter(lockObject))
				return false;
			mHolders[lockObject] = Describe(owner);
			return true;
		}

		/// <summary>
		/// Lets go of a lock taken by Enter or TryEnter.
		/// </summary>
		public static void Exit(object lockObject)
		{
			mHolders.Remove(lockObject);
			Monitor.Exit(lockObject);
		}

		private static string Describe(string owner)
		{
			return owner + " (thread " + Thread.CurrentThread.ManagedThreadId + ")";
		}

		private static void ReportDeadlock(object lockObject, string owner)
		{
			StringBuilder report = new StringBuilder();
			report.Append(mName).Append(": ").Append(Describe(owner)).Append(" waited more than ")
				.Append(WAIT_LIMIT.TotalSeconds).Append(" s for a lock held by ").Append(mHolders[lockObject]).AppendLine();
			report.AppendLine("Locks held:");
			lock (mHolders.SyncRoot)
			{
				foreach (DictionaryEntry entry in mHolders)
					report.Append("  ").Append(entry.Key.GetType().FullName).Append(": ").Append(entry.Value).AppendLine();
			}
			ErrorLog.Add("CriticalSection", report.ToString());
			if (mDeadlockPath == null)
				return;
			try
			{
				string file = Path.Combine(mDeadlockPath, "Deadlock " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".txt");
				File.WriteAllText(file, report.ToString());
			}
			catch (IOException e)
			{
				ErrorLog.Add(e, "CriticalSection.ReportDeadlock");
			}
		}
	}
}
