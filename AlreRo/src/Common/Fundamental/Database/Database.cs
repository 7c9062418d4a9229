using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Database
{
	/// <summary>
	/// A database file: a header (product, version, serial number, mode) followed by the stored
	/// objects, written by the binary formatter with the formatter Binder finding their types.
	/// </summary>
	public class Database : IDatabase
	{
		#region Types
		/// <summary>
		/// How the objects are written: plain, or packed (compressed); the multi-version mode is
		/// packed and readable by any version whose Binder knows the stored types.
		/// </summary>
		public enum SerializationMode
		{
			Binary,
			BinaryPacked,
			BinaryPackedMultiVersionCode
		}
		#endregion

		#region Fields
		private const string SIGNATURE = "AlreRo.Database";

		private string mFileName;
		private SerializationMode mMode;
		private ArrayList mObjects = new ArrayList();
		private bool mClosed;
		#endregion

		/// <summary>
		/// A database on the file. With load set, the objects of an existing file are read
		/// (InvalidDatabaseException and its kinds when it can't be); a missing file makes a new,
		/// empty database. Without it, the file is written afresh on Commit.
		/// </summary>
		public Database(string fileName, SerializationMode mode, bool load)
		{
			mFileName = fileName;
			mMode = mode;
			if (load && File.Exists(fileName))
				Read();
		}

		#region Properties
		public string FileName
		{
			get { return mFileName; }
		}
		#endregion

		#region IDatabase
		public void Store(IStorable obj)
		{
			lock (mObjects)
			{
				if (!mObjects.Contains(obj))
					mObjects.Add(obj);
			}
		}

		public ArrayList GetObjects(Type type)
		{
			ArrayList result = new ArrayList();
			lock (mObjects)
			{
				foreach (object obj in mObjects)
				{
					if (type.IsInstanceOfType(obj))
						result.Add(obj);
				}
			}
			return result;
		}

		public bool Commit()
		{
			if (mClosed)
				return false;
			string tempName = mFileName + ".tmp";
			try
			{
				string folder = Path.GetDirectoryName(mFileName);
				if (folder.Length > 0)
					Directory.CreateDirectory(folder);
				using (FileStream file = new FileStream(tempName, FileMode.Create, FileAccess.Write))
				{
					BinaryWriter writer = new BinaryWriter(file);
					writer.Write(SIGNATURE);
					writer.Write(Formatter.Binder.Product);
					writer.Write(Formatter.Binder.Version.ToString());
					writer.Write(Formatter.Binder.SerialNumber);
					writer.Write((int)mMode);
					writer.Flush();
					Stream body = mMode == SerializationMode.Binary ? (Stream)file : new DeflateStream(file, CompressionMode.Compress, true);
					lock (mObjects)
					{
						NewFormatter().Serialize(body, mObjects);
					}
					if (body != file)
						body.Close();
				}
				if (File.Exists(mFileName))
					File.Delete(mFileName);
				File.Move(tempName, mFileName);
				return true;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Database.Commit " + mFileName);
				return false;
			}
		}

		public void Close()
		{
			if (mClosed)
				return;
			Commit();
			mClosed = true;
		}
		#endregion

		#region Implementation
		private static BinaryFormatter NewFormatter()
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new Formatter.Binder();
			return formatter;
		}

		/// <summary>
		/// Reads the header and the objects; a file of another product or of a later version is
		/// refused before its objects are read.
		/// </summary>
		private void Read()
		{
			using (FileStream file = new FileStream(mFileName, FileMode.Open, FileAccess.Read))
			{
				string product;
				Version version;
				SerializationMode mode;
				try
				{
					BinaryReader reader = new BinaryReader(file);
					if (reader.ReadString() != SIGNATURE)
						throw new InvalidDatabaseException(mFileName + " is not a database.");
					product = reader.ReadString();
					version = new Version(reader.ReadString());
					reader.ReadString();
					mode = (SerializationMode)reader.ReadInt32();
				}
				catch (InvalidDatabaseException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new InvalidDatabaseException(mFileName + " is not a database.", e);
				}

				if (product != Formatter.Binder.Product)
					throw new IncompatibleProductException(product);
				if (version > Formatter.Binder.Version)
					throw new UnsupportedVersionException(Formatter.Binder.Version, version);

				try
				{
					Stream body = mode == SerializationMode.Binary ? (Stream)file : new DeflateStream(file, CompressionMode.Decompress);
					mObjects = (ArrayList)NewFormatter().Deserialize(body);
				}
				catch (Exception e)
				{
					throw new InvalidDatabaseException(mFileName + " is damaged.", e);
				}
			}
		}
		#endregion
	}
}
