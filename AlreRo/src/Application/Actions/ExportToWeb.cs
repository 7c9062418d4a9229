/*
 * Packs the objects passed as the sender into a local .nso database file and uploads its bytes to
 * a web service. Execute asks for the user's name and builds a file name from that name and the
 * current time. It stores each object after embedding its attachments, commits the database, then
 * reads the file back, uploads it, deletes it and shows the service's reply. The return value is
 * the commit result, not the upload outcome, and any upload exception is shown in a message box
 * instead of being thrown.
 */
using System;
using System.Collections;
using System.IO;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Fundamental.Foundation;
using WebActivation.V3WebActivation;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace AlreRo.Application.Actions
{

	[ActionBinderAttribute("Action.ExportToWeb")]
	public class ExportToWeb : AlreRo.Common.Fundamental.Actions.Action
	{
		#region methods
		//Constructor Declaration
		public ExportToWeb()
			: base("Action.ExportToWeb")
		{ }

		/// <summary>
		/// Maps a list entry to what gets stored. A TrackInfo, given directly or wrapped in an
		/// ObjectBinItem, yields its Track; any other bin item yields its viewable object; anything
		/// else is cast as is. Null comes back when none of these is IStorable.
		/// </summary>
		private static IStorable GetStorableObject(object obj)
		{
			IStorable result = null;
			ObjectBinItem oitem = obj as ObjectBinItem;
			TrackInfo trackInfo = obj as TrackInfo;

			// Flag used later to unload trackInfo if it wasn't already in memory
			bool trackInfoLoadedJustNow = false;

			if (oitem != null)
			{
				trackInfo = oitem.ViewableObject as TrackInfo;
			}
			if (trackInfo != null)
			{
				// A track that is not visible is loaded only long enough to read Track and is then
				// unloaded again.
				trackInfoLoadedJustNow = !trackInfo.IsVisible;
				if (trackInfoLoadedJustNow)
					trackInfo.Load();
				
				result = trackInfo.Track;
				
				if (trackInfoLoadedJustNow)
					trackInfo.Unload();
			}
			else if (oitem != null)
			{
				result = oitem.ViewableObject as IStorable;
			}
			else
			{
				result = obj as IStorable;
			}
			return result;
		}

		/// <summary>
		/// Accepts the server certificate only when validation reported no policy errors. Execute
		/// installs it through ServicePointManager, so it also governs later HTTPS requests in the
		/// process.
		/// </summary>
		public static bool TrustAllCertificatesCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}

		//Execute Action
		public override bool Execute(object sender, ActionEventArgs e)
		{
			System.Collections.ArrayList objlist = sender as System.Collections.ArrayList;
			
			//Prompt for name
			EnterTextControl inameForm = new AlreRo.AlreRoWpfControls.WPFControls.EnterTextControl("Please enter your full name to identify your uploaded objects", "Export to Web");
			inameForm.ShowDialog();
			if (!inameForm.WasOKClicked)
				return false;

			// An empty entry is replaced by a fixed placeholder so the file name still has a
			// prefix.
			string name = (string.IsNullOrEmpty(inameForm.UserEnteredText)? "NoNameSpecified" : inameForm.UserEnteredText);

			string name1Object = null;

			if (!System.Object.ReferenceEquals(objlist, null) && objlist.Count > 0)
			{
				IStorable s63Obj = GetStorableObject(objlist[0]);
				INameable inamObj = s63Obj as INameable;
				name1Object = "Name";

				if (inamObj != null)
					name1Object = inamObj.Name;

				// Whatever name the first object has, the suffix ends up fixed, and its .nso
				// extension is what the check below tests.
				name1Object = "Uploadtoweb.nso";
			}
			// Fields are joined without padding, so month 1 day 12 and month 11 day 2 produce the
			// same leading digits.
			string dt = System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString() + System.DateTime.Now.Year.ToString() + System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString();
			// With a null or empty list the suffix is null, which concatenates as empty. The name
			// then has no .nso extension, and the database step is skipped.
			name1Object = name + dt + name1Object;

			if (name1Object == null)
				return false;

			string ext = Path.GetExtension(name1Object);
			bool storageResult = false;
			if (ext == ".nso")
			{
				// Embed any disk files as part of our .nso before being sent back to the plugin.
				Database.SerializationMode mode = Database.SerializationMode.BinaryPackedMultiVersionCode;
				// The same path in local application data is rebuilt for the upload, read and
				// delete below, so name1Object must not change in between.
				Database nsoDB = new Database(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\" + name1Object, mode, false);

				for (int i = 0, n = objlist.Count; i < n; i++)
				{
					IStorable iobj = GetStorableObject(objlist[i]);
					if (iobj == null)
						continue;
					//If there are attachments...make sure they aren't links to files on the cloud server
					IAttachable iatt = iobj as IAttachable;
					if (iatt != null)
					{
						// Each attachment is embedded and written back into its slot before the
						// object is stored; the EmbedFile result is not checked.
						if (iatt.HasAttachments)
						{
							//Okay...replace the referenced attachments with embedded local object...
							for (int j = 0; j < iatt.Attachments.Count; j++)
							{
								Attachment att = iatt.Attachments[j];

								//Load the attachment from the server link...
								bool b = att.EmbedFile();

								iatt.Attachments[j] = att;
							}
						}
					}

					ProjectedShape ps = iobj as ProjectedShape;
					if (ps != null)
					{
						if (ps.Count > 0)
						{
							foreach (object o in ps)
							{
								IAttachable patt = o as IAttachable;
								// Iteration over the shape's items stops at the first item that is
								// not IAttachable, so later items keep their attachments as they
								// were.
								if (patt == null)
									break;

								for (int j = 0; j < patt.Attachments.Count; j++)
								{
									Attachment att = patt.Attachments[j];

									//Load the attachment from the server link...
									bool b = att.EmbedFile();

									patt.Attachments[j] = att;
								}
							}
						}
					}

					nsoDB.Store(iobj);
				}
				// Commit's result becomes Execute's return value. Close follows before the file is
				// read back for upload.
				storageResult = nsoDB.Commit();
				nsoDB.Close();
			}

			//Next, get the Local filename of the .nso and send it to the web plugin...
			try
			{
				WebProxy myProxy = new WebProxy("http://activation.example:80", true);
				string file2Upload = Path.GetFileName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\" + name1Object);
				WebActivation.V3WebActivation.WebActivationService s = new WebActivationService();
				s.Proxy = myProxy;
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(TrustAllCertificatesCallback);
				 
				//Convert file to a byte[]...
				FileInfo finfo = new FileInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\" + name1Object);
				long numBytes = finfo.Length;

				FileStream fs = new FileStream(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\" + name1Object, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fs);
				byte[] data = br.ReadBytes((int)numBytes);
				br.Close();

				string rstr = s.UploadFile(data, file2Upload);
				fs.Close();
				fs.Dispose();
				
				//Remove the file we are uploading from local disk...
				File.Delete(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\" + name1Object);
				// The file is deleted only after UploadFile returns; if any step throws, the catch
				// runs and the file stays on disk.
				System.Windows.Forms.MessageBox.Show("File Upload Status: " + rstr, "File Upload");
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message.ToString(), "Upload Error");
			}

			return storageResult;
		}
		#endregion methods

	}
}
