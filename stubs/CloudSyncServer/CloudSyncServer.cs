// Stand-in for the cloud account server that CloudSync (AlreRo.Common.Interactive.CloudSync) keeps
// objects in step with: a small FTP server on 127.0.0.1 serving one folder (the account) to one
// user. It takes USER/PASS (530 for other credentials), PWD, CWD, TYPE, PASV, NLST/LIST, RETR, STOR,
// DELE, MKD, MDTM, SIZE and QUIT; no TLS (AUTH is refused), so the profile's TLS setting must be off.
// Run: mono CloudSyncServer.exe <port> <folder> <user> <password>   (the program's appSettings
// "CloudSyncPath" or the profile's cloud path then is ftp://127.0.0.1:<port>/)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CloudSyncServer
{
	/// <summary>
	/// Serves the folder over FTP on 127.0.0.1:port.
	/// </summary>
	public class CloudServer : IDisposable
	{
		#region Fields
		private TcpListener mListener;
		private string mRoot;
		private string mUser;
		private string mPassword;
		#endregion

		public CloudServer(int port, string root, string user, string password)
		{
			mListener = new TcpListener(IPAddress.Loopback, port);
			mRoot = Path.GetFullPath(root);
			mUser = user;
			mPassword = password;
			Directory.CreateDirectory(mRoot);
		}

		public static void Main(string[] args)
		{
			using (CloudServer server = new CloudServer(int.Parse(args[0]), args[1], args[2], args[3]))
			{
				server.Start();
				Console.WriteLine("Cloud sync stand-in on ftp://127.0.0.1:" + args[0] + "/ (Enter ends it)");
				Console.ReadLine();
			}
		}

		#region Methods
		public void Start()
		{
			mListener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			mListener.Stop();
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = mListener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Serve(TcpClient client)
		{
			string cwd = "/";
			bool signedIn = false;
			string user = null;
			TcpListener passive = null;
			using (client)
			using (NetworkStream stream = client.GetStream())
			using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
			using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
			{
				writer.WriteLine("220 Cloud sync stand-in");
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int space = line.IndexOf(' ');
					string cmd = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
					string arg = space < 0 ? "" : line.Substring(space + 1);
					if (cmd == "USER") { user = arg; writer.WriteLine("331 Password required"); continue; }
					if (cmd == "PASS")
					{
						signedIn = user == mUser && arg == mPassword;
						writer.WriteLine(signedIn ? "230 Signed in" : "530 Wrong user name or password");
						continue;
					}
					if (cmd == "QUIT") { writer.WriteLine("221 Bye"); break; }
					if (!signedIn) { writer.WriteLine("530 Not signed in"); continue; }
					string path = Resolve(cwd, arg);
					string full = mRoot + path.Replace('/', Path.DirectorySeparatorChar);
					try
					{
						switch (cmd)
						{
							case "PWD": writer.WriteLine("257 \"" + cwd + "\""); break;
							case "CWD":
								if (Directory.Exists(full)) { cwd = path; writer.WriteLine("250 OK"); }
								else writer.WriteLine("550 No such folder");
								break;
							// Every TYPE gets 200 whatever its argument, and all transfers stay
							// byte for byte. Under FTP, an ASCII type (TYPE A) makes the server
							// send line ends as CRLF; this stub never converts them.
							case "TYPE": writer.WriteLine("200 OK"); break;
							case "PASV":
								passive = new TcpListener(IPAddress.Loopback, 0);
								passive.Start();
								int port = ((IPEndPoint)passive.LocalEndpoint).Port;
								writer.WriteLine("227 Entering Passive Mode (127,0,0,1," + (port >> 8) + "," + (port & 255) + ")");
								break;
							case "MKD": Directory.CreateDirectory(full); writer.WriteLine("257 \"" + path + "\" made"); break;
							case "DELE":
								if (File.Exists(full)) { File.Delete(full); writer.WriteLine("250 Deleted"); }
								else writer.WriteLine("550 No such file");
								break;
							case "SIZE":
								if (File.Exists(full)) writer.WriteLine("213 " + new FileInfo(full).Length);
								else writer.WriteLine("550 No such file");
								break;
							case "MDTM":
								if (File.Exists(full)) writer.WriteLine("213 " + File.GetLastWriteTimeUtc(full).ToString("yyyyMMddHHmmss"));
								else writer.WriteLine("550 No such file");
								break;
							case "NLST":
							case "LIST":
							case "RETR":
							case "STOR":
								Transfer(cmd, full, writer, passive);
								passive = null;
								break;
							default: writer.WriteLine("502 Not offered"); break;
						}
					}
					catch (Exception e)
					{
						writer.WriteLine("550 " + e.Message);
					}
				}
			}
		}

		private static void Transfer(string cmd, string full, StreamWriter writer, TcpListener passive)
		{
			if (passive == null) { writer.WriteLine("425 Use PASV first"); return; }
			if ((cmd == "RETR" && !File.Exists(full)) || ((cmd == "NLST" || cmd == "LIST") && !Directory.Exists(full))
				|| (cmd == "STOR" && !Directory.Exists(Path.GetDirectoryName(full))))
			{
				passive.Stop();
				writer.WriteLine("550 No such file or folder");
				return;
			}
			writer.WriteLine("150 Opening data connection");
			using (TcpClient data = passive.AcceptTcpClient())
			using (NetworkStream stream = data.GetStream())
			{
				if (cmd == "RETR")
					using (FileStream file = File.OpenRead(full)) file.CopyTo(stream);
				else if (cmd == "STOR")
					using (FileStream file = File.Create(full)) stream.CopyTo(file);
				else
				{
					StringBuilder list = new StringBuilder();
					foreach (string entry in Directory.GetFileSystemEntries(full))
						list.Append(Path.GetFileName(entry)).Append("\r\n");
					byte[] bytes = Encoding.ASCII.GetBytes(list.ToString());
					stream.Write(bytes, 0, bytes.Length);
				}
			}
			passive.Stop();
			writer.WriteLine("226 Done");
		}

		/// <summary>The absolute path ("/a/b") of the argument seen from the folder cwd.</summary>
		private static string Resolve(string cwd, string arg)
		{
			string path = arg.StartsWith("/") ? arg : cwd.TrimEnd('/') + "/" + arg;
			string[] parts = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			System.Collections.Generic.List<string> kept = new System.Collections.Generic.List<string>();
			foreach (string part in parts)
			{
				if (part == "..") { if (kept.Count > 0) kept.RemoveAt(kept.Count - 1); }
				else if (part != ".") kept.Add(part);
			}
			return "/" + string.Join("/", kept.ToArray());
		}
		#endregion
	}
}
