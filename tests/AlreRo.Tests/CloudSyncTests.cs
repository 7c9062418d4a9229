using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.CloudSync;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using CloudSyncServer;
using Xunit;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// Cloud sync against the account server's stand-in: a corridor published, then brought back
	/// by a sync after the local copy was lost; wrong credentials leave the corridor as it was.
	/// </summary>
	[Collection("ImportExport")]
	public class CloudSyncTests : IDisposable
	{
		private readonly string mDir = Path.Combine(Path.GetTempPath(), "AlreRo-Cloud-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		private readonly Hashtable mReplaced = new Hashtable();
		private CloudServer mServer;

		public void Dispose()
		{
			mServer.Dispose();
			foreach (DictionaryEntry entry in mReplaced)
				ComponentToolbox.RegisterComponent((string)entry.Key, entry.Value);
			CloudSync.CloudPath = null;
			Directory.Delete(mDir, true);
		}

		private void Register(string name, object component)
		{
			if (!mReplaced.ContainsKey(name))
				mReplaced[name] = ComponentToolbox.GetComponent(name);
			ComponentToolbox.RegisterComponent(name, component);
		}

		[Fact]
		public void Corridor_PublishedAndSyncedBack()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			mServer = new CloudServer(port, Path.Combine(mDir, "account"), "skipper", "secret");
			mServer.Start();
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			IDatabase db = new Database(Path.Combine(mDir, "Argus.nsd"), Database.SerializationMode.Binary, false);
			ProgramState state = ProgramState.Initialize(db);
			Register("ProgramState", state);
			CorridorManager corridors = new CorridorManager(db, new NumberServer(db));
			Register("CorridorManager", corridors);
			Corridor corridor = (Corridor)corridors.CreateAndAddProjectedShape();
			// A name of its own: the local copy (DataPath) is shared with other runs.
			corridor.Name = "Harbour entrance " + Path.GetFileName(mDir);
			string local = CloudSync.NavStoragePath + "Corridors\\" + CloudSync.GetFilename(corridor.Name);
			corridor.Add(new Coordinate(44.2, -76.5));
			corridor.Add(new Coordinate(44.21, -76.49));
			CloudSync.CloudPath = "ftp://127.0.0.1:" + port + "/";

			CloudSync.Username = "skipper";
			CloudSync.Password = "wrong";
			Assert.False(CloudSync.UploadCorridorToCloud(corridor, true));
			Assert.False(corridor.IsCloudAdmin);
			Assert.Equal("", corridor.CloudLastFileName);

			CloudSync.Password = "secret";
			Assert.True(CloudSync.UploadCorridorToCloud(corridor, true));
			Assert.True(corridor.IsCloudAdmin);
			Assert.Equal("skipper", corridor.CloudUsername);

			// Another computer: no local copy, no corridor; the sync brings it back.
			File.Delete(local);
			corridors.Delete(corridor);
			Assert.Equal(0, corridors.Count);
			CloudSync.CheckCorridorCloudStorage();
			Assert.Equal(1, corridors.Count);
			Assert.Equal(corridor.Name, corridors[0].Name);
			Assert.True(corridors[0].IsCloudAdmin);
			Assert.Equal(2, corridors[0].Count);
			Assert.True(state.Contains("LastCloudSync"));

			// Nothing newer on the server: a second sync leaves the corridor alone.
			Corridor synced = corridors[0];
			CloudSync.CheckCorridorCloudStorage();
			Assert.Same(synced, corridors[0]);
			File.Delete(local);
		}
	}
}
