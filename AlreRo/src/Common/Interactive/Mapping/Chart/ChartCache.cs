using System;
using System.Collections;
using System.Drawing;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Mapping.Chart;

namespace AlreRo.Common.Interactive.Mapping.Chart
{
	/// <summary>
	/// Keeps the loaded raster charts, one per chart file, shared by the users (owners) that loaded
	/// them. A chart is freed when its last owner releases it.
	/// </summary>
	public sealed class ChartCache
	{
		/// <summary>How a Load went.</summary>
		public enum Status
		{
			Loaded,
			NotFound,
			Failed
		}

		#region Fields
		private static Hashtable mCharts = new Hashtable();
		private static object mLock = new object();
		#endregion

		private ChartCache()
		{
		}

		/// <summary>
		/// The chart of the entry, loaded from its file unless already cached, with the owner
		/// added to its users; null (with the status) when the file is missing or is no picture.
		/// The chart is loaded at once whether or not the caller waits.
		/// </summary>
		public static IRasterChart Load(object owner, IRasterChartInfo info, out Status status, bool wait)
		{
			lock (mLock)
			{
				CachedChart chart = mCharts[info.FullFilename] as CachedChart;
				if (chart == null)
				{
					if (!File.Exists(info.FullFilename))
					{
						status = Status.NotFound;
						return null;
					}
					try
					{
						chart = new CachedChart(info, new Bitmap(info.FullFilename));
					}
					catch (Exception e)
					{
						ErrorLog.Add(e, "ChartCache.Load " + info.FullFilename);
						status = Status.Failed;
						return null;
					}
					mCharts[info.FullFilename] = chart;
				}
				if (!chart.Owners.Contains(owner))
					chart.Owners.Add(owner);
				status = Status.Loaded;
				return chart;
			}
		}

		/// <summary>Takes the owner off the users of the entry's chart; the last one frees it.</summary>
		public static void Release(object owner, ISingleChartInfo info)
		{
			lock (mLock)
			{
				CachedChart chart = mCharts[info.FullFilename] as CachedChart;
				if (chart == null)
					return;
				chart.Owners.Remove(owner);
				if (chart.Owners.Count == 0)
				{
					mCharts.Remove(info.FullFilename);
					chart.Picture.Dispose();
				}
			}
		}

		/// <summary>A raster chart loaded from its picture file.</summary>
		private class CachedChart : IRasterChart
		{
			public readonly IRasterChartInfo Info;
			public readonly Bitmap Picture;
			public readonly ArrayList Owners = new ArrayList();

			public CachedChart(IRasterChartInfo info, Bitmap picture)
			{
				Info = info;
				Picture = picture;
			}

			public IRasterChartInfo RasterChartInfo
			{
				get { return Info; }
			}

			public ISingleChartInfo SingleChartInfo
			{
				get { return Info; }
			}

			public bool Draw(Bitmap bitmap, Rectangle source, Rectangle destination)
			{
				try
				{
					using (Bitmap part = Picture.Clone(Rectangle.Intersect(source, new Rectangle(Point.Empty, Picture.Size)), Picture.PixelFormat))
					using (Graphics graphics = Graphics.FromImage(bitmap))
						graphics.DrawImage(part, destination);
					return true;
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "ChartCache.Draw " + Info.FullFilename);
					return false;
				}
			}
		}
	}
}
