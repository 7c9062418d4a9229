// Stand-in for the update server that the update check (AlreRo.Common.AutoUpdate.AutoUpdate, for
// Action.AutoUpate) and the help updates (Action.AutoUpateHelp) ask. It listens on 127.0.0.1 and
// answers from the folder it is given, where FOLDER/<product>/<version>/ holds that version's
// patch (an .exe) and help file (Help.chm), and FOLDER/AutoUpdateManager.exe is the update manager:
//   GET /autoupdate/latestpatchurl.php?ProductName=P&Version=V   the address of the patch of P's
//       highest version above V (empty when there is none)
//   GET /autoupdate/latestv3helpversion.php?ProductName=P         P's highest version with a help file
//   GET /autoupdate/latestv3helpurl.php?ProductName=P             that help file's address
//   GET /autoupdate/<path>                                        the file FOLDER/<path>
// anything else is 404.
// Run: mono AutoUpdateServer.exe <port> <folder>   (the program's appSettings "AutoUpdateServerUrl"
// then is http://127.0.0.1:<port>/autoupdate/)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace AutoUpdateServer
{
	/// <summary>
	/// Serves the patches, help files and update manager of a folder on http://127.0.0.1:port/autoupdate/.
	/// </summary>
	public class UpdateServer : IDisposable
	{
		#region Fields

		private const string PREFIX = "/autoupdate/";
		private HttpListener mListener = new HttpListener();
		private string mFolder;
		private string mUrl;

		#endregion Fields

		public UpdateServer(int port, string folder)
		{
			mFolder = Path.GetFullPath(folder);
			mUrl = "http://127.0.0.1:" + port + PREFIX;
			mListener.Prefixes.Add(mUrl);
		}

		#region Methods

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

		/// <summary>
		/// The file of the highest version of the product (above the version given, if any) whose
		/// folder holds a file of the pattern; its version or null.
		/// </summary>
		private Version Latest(string product, Version above, string pattern, out string file)
		{
			file = null;
			Version latest = null;
			string folder = Path.Combine(mFolder, product ?? "");
			if (product == null || product.Length == 0 || !Directory.Exists(folder))
				return null;
			foreach (string directory in Directory.GetDirectories(folder))
			{
				Version version;
				if (!Version.TryParse(Path.GetFileName(directory), out version) || (above != null && version <= above) || (latest != null && version <= latest))
					continue;
				string[] files = Directory.GetFiles(directory, pattern);
				if (files.Length == 0)
					continue;
				latest = version;
				file = files[0];
			}
			return latest;
		}

		/// <summary>The address of a file of the folder.</summary>
		private string UrlOf(string file)
		{
			return mUrl + file.Substring(mFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
		}

		private byte[] Answer(HttpListenerRequest request)
		{
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath).Substring(PREFIX.Length);
			string product = request.QueryString["ProductName"];
			string file;
			switch (path)
			{
				case "latestpatchurl.php":
					Version version;
					if (!Version.TryParse(request.QueryString["Version"] ?? "", out version))
						return null;
					return Encoding.ASCII.GetBytes(Latest(product, version, "*.exe", out file) == null ? "" : UrlOf(file));
				case "latestv3helpversion.php":
					Version help = Latest(product, null, "Help.chm", out file);
					return Encoding.ASCII.GetBytes(help == null ? "" : help.ToString());
				case "latestv3helpurl.php":
					return Encoding.ASCII.GetBytes(Latest(product, null, "Help.chm", out file) == null ? "" : UrlOf(file));
			}
			file = Path.GetFullPath(Path.Combine(mFolder, path));
			if (!file.StartsWith(mFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
				return null;
			return File.ReadAllBytes(file);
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
				byte[] body = Answer(context.Request);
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
			if (args.Length < 2)
			{
				Console.WriteLine("usage: AutoUpdateServer.exe <port> <folder>");
				return;
			}
			int port = int.Parse(args[0]);
			using (UpdateServer server = new UpdateServer(port, args[1]))
			{
				server.Start();
				Console.WriteLine("Update server stand-in on http://127.0.0.1:" + port + PREFIX + " (Enter stops)");
				Console.ReadLine();
			}
		}

		#endregion Methods
	}
}
