using System;
using System.IO;
using System.Threading;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Weather;
using GribDecoder;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The GRIB weather files loaded (registered as "GribWeatherManager" when the product has the
	/// weather module): each one a shape kept in the database, outlining its grid on the charts.
	/// </summary>
	public class GribWeatherManager : ProjectedShapeManager
	{
		#region Fields
		private volatile bool mIsLoadingGribFile;
		private bool mIsToolbarVisible;
		private bool mShowWaypointWeatherIcons = true;
		private ProgramState mProgramState;
		#endregion

		public GribWeatherManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		#region Properties
		public override string Name
		{
			get { return "Grib Weather"; }
		}

		public new GribWeather this[int index]
		{
			get { return (GribWeather)base[index]; }
		}

		/// <summary>Whether a file is being read (one at a time).</summary>
		public bool IsLoadingGribFile
		{
			get { return mIsLoadingGribFile; }
		}

		/// <summary>Whether the weather toolbar is shown (kept in the program state).</summary>
		public bool IsToolbarVisible
		{
			get { return mIsToolbarVisible; }
			set
			{
				mIsToolbarVisible = value;
				if (mProgramState != null)
					mProgramState[Name + ".ToolbarVisible"] = value;
			}
		}

		/// <summary>Whether the weather at the waypoints is shown as icons on the charts.</summary>
		public bool ShowWaypointWeatherIcons
		{
			get { return mShowWaypointWeatherIcons; }
			set
			{
				mShowWaypointWeatherIcons = value;
				if (mProgramState != null)
					mProgramState[Name + ".ShowWaypointWeatherIcons"] = value;
				Redraw();
			}
		}
		#endregion

		#region Methods
		public override void OnLoad(ProgramState ps)
		{
			base.OnLoad(ps);
			mProgramState = ps;
			if (ps.Contains(Name + ".ToolbarVisible"))
				mIsToolbarVisible = (bool)ps[Name + ".ToolbarVisible"];
			if (ps.Contains(Name + ".ShowWaypointWeatherIcons"))
				mShowWaypointWeatherIcons = (bool)ps[Name + ".ShowWaypointWeatherIcons"];
		}

		/// <summary>
		/// Loads the GRIB file in the background unless it is loaded already (then false). A file
		/// that is no GRIB file is logged and not added.
		/// </summary>
		public bool AddWithCheck(string fileName)
		{
			string fullName = Path.GetFullPath(fileName);
			for (int i = 0; i < Count; i++)
				if (string.Equals(this[i].FileName, fullName, StringComparison.OrdinalIgnoreCase))
					return false;
			mIsLoadingGribFile = true;
			Thread thread = new Thread(new ParameterizedThreadStart(Load));
			thread.IsBackground = true;
			thread.Start(fullName);
			return true;
		}

		private void Load(object fileName)
		{
			try
			{
				GribFile file = GribFile.Open((string)fileName);
				GribWeather weather = (GribWeather)CreateShape();
				weather.Name = Path.GetFileNameWithoutExtension((string)fileName);
				weather.FileName = (string)fileName;
				weather.Messages = file.Messages;
				if (!double.IsNaN(file.Latitude1))
				{
					weather.Add(new Coordinate(file.Latitude1, file.Longitude1));
					weather.Add(new Coordinate(file.Latitude1, file.Longitude2));
					weather.Add(new Coordinate(file.Latitude2, file.Longitude2));
					weather.Add(new Coordinate(file.Latitude2, file.Longitude1));
					weather.Add(new Coordinate(file.Latitude1, file.Longitude1));
				}
				// the charts and lists change on the main window's thread
				System.Windows.Forms.Form main = ApplicationManager.MainForm;
				if (main != null && main.IsHandleCreated)
					main.Invoke(new Action<object>(Add), weather);
				else
					Add(weather);
			}
			catch (Exception ex)
			{
				ErrorLog.Add(ex, "Error loading the GRIB file " + fileName);
			}
			finally
			{
				mIsLoadingGribFile = false;
			}
		}

		protected override ProjectedShape CreateShape()
		{
			return new GribWeather();
		}
		#endregion
	}
}
