/*
 * Collects the lines that device managers' listeners report, each stamped with the time and the
 * device's name, in a single shared tool window. Add may be called from listener threads, so the
 * in-memory queue is only touched under its own lock, and Lines hands out a copied snapshot. A
 * one-second timer copies that snapshot into the text box while the window is visible. When the
 * checkbox is ticked, each line is also appended to the log file, and the box's state is saved
 * with the program state.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Devices;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Components.Widgets
{
	/// <summary>
	/// The NMEA logger: every line the device managers (GPS, AIS, gyro, depth, wind) receive,
	/// with the time and the device; the last MaxLines are shown in its window and, when
	/// LogToFile (kept with the program state), appended to DataPath\NMEA.log.
	/// </summary>
	public class NMEADump : Form
	{
		#region Fields
		public const int MaxLines = 500;
		private const string StateName = "NMEADump.LogToFile";
		/// <summary>
		/// Instance replaces a missing or disposed window with a new one, whose queue starts empty.
		/// </summary>
		private static NMEADump mInstance;
		private ProgramState mProgramState;
		private Queue mLines = new Queue();
		private TextBox mText = new TextBox();
		private CheckBox mLogToFile = new CheckBox();
		private Timer mTimer = new Timer();
		private ArrayList mListeners = new ArrayList();
		/// <summary>
		/// Add reads this copy of the checkbox state rather than the control itself.
		/// </summary>
		private bool mLogging;
		#endregion

		private NMEADump()
		{
			Text = "NMEA Logger";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Size = new System.Drawing.Size(520, 360);
			mText.Multiline = true;
			mText.ReadOnly = true;
			mText.ScrollBars = ScrollBars.Vertical;
			mText.Dock = DockStyle.Fill;
			mLogToFile.Text = "Log to file";
			mLogToFile.Dock = DockStyle.Bottom;
			mLogToFile.CheckedChanged += new EventHandler(LogToFile_CheckedChanged);
			Controls.Add(mText);
			Controls.Add(mLogToFile);
			mTimer.Interval = 1000;
			mTimer.Tick += new EventHandler(Timer_Tick);
			mTimer.Start();
		}

		public static NMEADump Instance
		{
			get
			{
				if (mInstance == null || mInstance.IsDisposed)
					mInstance = new NMEADump();
				return mInstance;
			}
		}

		#region Properties
		/// <summary>The lines kept (oldest first).</summary>
		public string[] Lines
		{
			get
			{
				lock (mLines)
				{
					// The copy is made under the lock, so the timer never sees a half-added line.
					string[] lines = new string[mLines.Count];
					mLines.CopyTo(lines, 0);
					return lines;
				}
			}
		}

		public static string LogFile
		{
			get { return Path.Combine(ProductInfo.DataPath, "NMEA.log"); }
		}
		#endregion

		#region Methods
		/// <summary>Restores LogToFile and listens to the registered device managers.</summary>
		public void OnLoad(ProgramState ps)
		{
			mProgramState = ps;
			// If nothing is stored, the box starts unchecked; a stored value must be a bool.
			mLogToFile.Checked = ps.Contains(StateName) && (bool)ps[StateName];
			foreach (TimeOutManager manager in new DeviceManager().DeviceManagers)
			{
				// A second call to OnLoad skips listeners already hooked, so no line is logged
				// twice.
				if (manager.Listener == null || mListeners.Contains(manager.Listener))
					continue;
				mListeners.Add(manager.Listener);
				// Each delegate captures its own local copy of the manager's name.
				string name = manager.Name;
				manager.Listener.LineReceived += delegate(string line) { Add(name, line); };
			}
		}

		/// <summary>Keeps a line a device sent (any thread).</summary>
		public void Add(string device, string line)
		{
			string entry = DateTime.Now.ToString("HH:mm:ss.fff") + " " + device + " " + line;
			lock (mLines)
			{
				mLines.Enqueue(entry);
				// When the 501st line arrives, the oldest one is dropped, leaving 500.
				while (mLines.Count > MaxLines)
					mLines.Dequeue();
				if (mLogging)
				{
					// Appending inside the lock keeps the file in the same order as the queue; an
					// IOException is logged, and the line still stays in memory.
					try
					{
						File.AppendAllText(LogFile, entry + Environment.NewLine);
					}
					catch (IOException ex)
					{
						ErrorLog.Add(ex, "NMEADump.Add");
					}
				}
			}
		}

		private void LogToFile_CheckedChanged(object sender, EventArgs e)
		{
			mLogging = mLogToFile.Checked;
			if (mProgramState != null)
				mProgramState[StateName] = mLogToFile.Checked;
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (Visible)
				mText.Lines = Lines;
		}

		/// <summary>Closing only hides the logger.</summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Closing only hides the window, so the instance, its lines and its listeners survive
			// until it is opened again.
			e.Cancel = true;
			Hide();
			base.OnClosing(e);
		}
		#endregion
	}
}
