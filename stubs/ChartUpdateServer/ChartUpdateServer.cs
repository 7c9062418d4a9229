// Stand-in for the chart-update server that the chart updater (AlreRo.ChartUpdaterLibrary)
// fetches chart lists and charts from. It listens on 127.0.0.1 and serves a small chart list
// for each chart source (GET /chartlists/{ChartUpdater|RNC|Army|CHS}.txt, one line a chart:
// number;title;scale;edition;south;west;north;east;file) and for each listed chart a small BSB
// chart file (GET /charts/{file}): its text header only (name, number, size, scale and the
// border's corners from the list), no picture; anything else is 404.
// Run: mono ChartUpdateServer.exe <port>   (the program's appSettings "ChartUpdaterServerUrl"
// then is http://127.0.0.1:<port>/)
using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Threading;

namespace ChartUpdateServer
{
	/// <summary>
	/// Serves the chart lists and charts on http://127.0.0.1:port/.
	/// </summary>
	public class ChartServer : IDisposable
	{
		#region Fields

		private HttpListener mListener = new HttpListener();
		private Hashtable mFiles = new Hashtable();

		#endregion Fields

		public ChartServer(int port)
		{
			mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			AddList("ChartUpdater", "12354;Long Island Sound Eastern Part;80000;47;40.9;-73.0;41.4;-71.8;12354.kap",
				"13205;Block Island Sound;80000;41;41.0;-71.9;41.5;-71.2;13205.kap");
			AddList("RNC", "12354;Long Island Sound Eastern Part;80000;47;40.9;-73.0;41.4;-71.8;12354.kap",
				"12372;Long Island Sound Watch Hill to New Haven;40000;32;41.1;-72.9;41.4;-71.8;12372.kap");
			AddList("Army", "LMR-01;Lower Mississippi River Chart 1;20000;3;29.9;-90.2;30.1;-89.9;lmr01.kap");
			AddList("CHS", "3441;Haro Strait;40000;12;48.3;-123.4;48.8;-123.0;3441.kap",
				"3462;Juan de Fuca Strait Eastern Portion;80000;9;48.1;-123.8;48.5;-122.9;3462.kap");
		}

		#region Methods

		private void AddList(string source, params string[] charts)
		{
			mFiles["/chartlists/" + source + ".txt"] = Encoding.UTF8.GetBytes("# " + source + " chart list (stand-in)\n" + String.Join("\n", charts) + "\n");
			foreach (string chart in charts)
			{
				string[] fields = chart.Split(';');
				mFiles["/charts/" + fields[8]] = Encoding.ASCII.GetBytes(String.Format("VER/3.0\r\nBSB/NA={1},NU={0},RA=100,100,DU=254\r\n"
					+ "KNP/SC={2},GD=NAD83,PR=MERCATOR\r\nPLY/1,{6},{5}\r\nPLY/2,{6},{7}\r\nPLY/3,{4},{7}\r\nPLY/4,{4},{5}\r\n\x1a\0", fields));
			}
		}

		public void Start()
		{
			mListener.Start();
			Thread thread = new Thread(Serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Dispose()
		{
			mListener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = mListener.GetContext();
				}
				catch (Exception)
				{
					return;	// the listener was closed
				}
				byte[] body = (byte[])mFiles[Uri.UnescapeDataString(context.Request.Url.AbsolutePath)];
				if (body == null)
				{
					context.Response.StatusCode = 404;
					body = new byte[0];
				}
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8733;
			using (ChartServer server = new ChartServer(port))
			{
				server.Start();
				Console.WriteLine("Chart update server stand-in on http://127.0.0.1:" + port + "/ (Enter stops)");
				Console.ReadLine();
			}
		}

		#endregion Methods
	}
}
