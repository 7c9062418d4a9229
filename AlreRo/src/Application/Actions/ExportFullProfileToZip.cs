using System;
using System.IO;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using ICSharpCode.SharpZipLib.Zip;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ExportFullProfileToZip")]
	public class ExportFullProfileToZip : Action
	{
		public ExportFullProfileToZip() {}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			string[] _files = sender as string[];

			string _name = Path.GetFileNameWithoutExtension(_files[0].ToString());
			string _path = _files[0].ToString();

           
			ZipOutputStream _zipOutput = new ZipOutputStream(File.Create(_path.Replace(".xml", ".zip")));

			foreach (string _file in _files)
			{
				FileInfo _info = new FileInfo(_file);

				//Create a ZipEntry - this, and all following ZipEntries are
				//actually child nodes within the same actual ZipFile. You'll
				//see that if you unzip the file.
				ZipEntry _zipEntry = new ZipEntry(_info.Name);

				//buffer to hold the file's contents.
				FileStream _fileStream = File.OpenRead(_file);
				byte[] _buffer = new byte[Convert.ToInt32(_fileStream.Length)];

				//read the file into the buffer and set the sates for the ZipEntry
				_fileStream.Read(_buffer, 0, (int)_fileStream.Length);
				_zipEntry.DateTime = _info.LastWriteTime;
				_zipEntry.Size = _fileStream.Length;
				_fileStream.Close();

				//Put the ZipEntry into the ZipFile.
				_zipOutput.PutNextEntry(_zipEntry);
				_zipOutput.Write(_buffer, 0, _buffer.Length);
			}

			_zipOutput.Finish();
			_zipOutput.Close();

			return true;			
		}
	}
}
