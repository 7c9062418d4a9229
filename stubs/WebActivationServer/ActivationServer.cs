// Stand-in for the AlreRo web activation service, the licence server that the SOAP proxy
// WebActivation.V3WebActivation.WebActivationService talks to. It listens on 127.0.0.1 and
// always refuses: ReturnWebActivation answers "blacklisted", RequestS63ID "null" and
// VerifyMaintenence false. UploadFile keeps the file in the upload folder and answers "Success".
// Run: mono WebActivationServer.exe <port> [uploadFolder]
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace WebActivationServer
{
	/// <summary>
	/// Answers the activation service's SOAP calls on http://127.0.0.1:port/.
	/// </summary>
	public class ActivationServer : IDisposable
	{
		#region Fields

		private const string SERVICE_NAMESPACE = "http://tempuri.org/";

		private HttpListener mListener = new HttpListener();
		private string mUploadDirectory;

		#endregion Fields

		public ActivationServer(int port, string uploadDirectory)
		{
			mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			mUploadDirectory = uploadDirectory;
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
				Answer(context);
			}
		}

		private void Answer(HttpListenerContext context)
		{
			XmlDocument request = new XmlDocument();
			request.Load(context.Request.InputStream);
			XmlElement call = (XmlElement)request.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");

			string result;
			switch (call == null ? null : call.LocalName)
			{
				case "ReturnWebActivation":
					result = "blacklisted";
					break;
				case "RequestS63ID":
					result = "null";
					break;
				case "VerifyMaintenence":
					result = "false";
					break;
				case "UploadFile":
					string fileName = Path.GetFileName(call["fileName", SERVICE_NAMESPACE].InnerText);
					File.WriteAllBytes(Path.Combine(mUploadDirectory, fileName), Convert.FromBase64String(call["f", SERVICE_NAMESPACE].InnerText));
					result = "Success";
					break;
				default:
					context.Response.StatusCode = 404;
					context.Response.Close();
					return;
			}

			string name = call.LocalName;
			byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
				"<" + name + "Response xmlns=\"" + SERVICE_NAMESPACE + "\"><" + name + "Result>" + SecurityElement.Escape(result) +
				"</" + name + "Result></" + name + "Response></soap:Body></soap:Envelope>");
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public static void Main(string[] args)
		{
			string uploadDirectory = args.Length > 1 ? args[1] : Directory.GetCurrentDirectory();
			using (ActivationServer server = new ActivationServer(int.Parse(args[0]), uploadDirectory))
			{
				server.Start();
				Console.WriteLine("Web activation stand-in listening on http://127.0.0.1:" + args[0] + "/");
				Thread.Sleep(Timeout.Infinite);
			}
		}

		#endregion Methods
	}
}
