/*
 * Extracts a zip archive, whose path arrives as the sender, into a TempZip folder under
 * ProductInfo.DataPath. It walks the entries in order, recreating directories and writing each
 * file's bytes as they are streamed from the archive. Any exception is logged and turns the result
 * into false. Entries already extracted before the failure stay on disk.
 */
using System.IO;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using ICSharpCode.SharpZipLib.Zip;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.UnZipToTempFolder")]
	public class UnZipToTempFolder : Action
	{
		public UnZipToTempFolder()
		{}
		public override bool Execute(object sender, ActionEventArgs e)
		{
            try
		    {
		        // The archive path travels in sender. A sender that is not a string becomes null,
		        // File.OpenRead then throws, and the catch returns false.
		        string _zip = sender as string;

                // The root folder is created first so entries can be placed under it.
                if (!Directory.Exists(ProductInfo.DataPath + "\\TempZip\\"))
                {
                    DirectoryInfo _newDirectory = Directory.CreateDirectory(ProductInfo.DataPath + "\\TempZip\\");
                }

                // The using block disposes the input stream, and with it the opened file, even
                // when an entry fails.
                using (ZipInputStream _zipInput = new ZipInputStream(File.OpenRead(_zip)))
                {
                    ZipEntry _zipEntry;


                    // GetNextEntry returns null after the last entry, which ends the loop.
                    while ((_zipEntry = _zipInput.GetNextEntry()) != null)
                    {
                        // The entry name is resolved to a full path, and entries that resolve
                        // outside TempZip are skipped. For example, "..\\x.txt" lands one folder
                        // above TempZip and is not written.
                        string _target = Path.GetFullPath(ProductInfo.DataPath + "\\TempZip\\" + _zipEntry.Name);
                        if (!_target.StartsWith(Path.GetFullPath(ProductInfo.DataPath + "\\TempZip\\"), System.StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        // Directory entries only create their folder and carry no data.
                        if (_zipEntry.IsDirectory)
                        {
                            if (!Directory.Exists(ProductInfo.DataPath + "\\TempZip\\" + _zipEntry.Name))
                            {
                                DirectoryInfo _newDirectory = Directory.CreateDirectory(ProductInfo.DataPath + "\\TempZip\\" + _zipEntry.Name);
                            }
                            continue;
                        }

                        // The parent folder is created for nested names. For a top-level name,
                        // GetDirectoryName gives an empty string, so the parent is TempZip itself.
                        if (!Directory.Exists(ProductInfo.DataPath + "\\TempZip\\" + Path.GetDirectoryName(_zipEntry.Name)))
                        {
                            DirectoryInfo _newDirectory = Directory.CreateDirectory(ProductInfo.DataPath + "\\TempZip\\" + Path.GetDirectoryName(_zipEntry.Name));
                        }

                        // File.Create overwrites a file of the same name left from an earlier
                        // extraction.
                        FileStream _fileStream = File.Create(ProductInfo.DataPath + "\\TempZip\\" + _zipEntry.Name);
                        long _size = _zipEntry.Size;

                        // A size of 0 leaves an empty file. A negative size, which SharpZipLib
                        // uses when the size is unknown, still goes through the read loop.
                        if (_size != 0)
                        {
                            // The buffer matches the entry size when it is known and falls back to
                            // 4096 bytes when it is not. For example, a 1200-byte entry gets a
                            // 1200-byte buffer.
                            byte[] _buffer = new byte[_size > 0 ? _size : 4096];
                            while (true)
                            {
                                // Read returns 0 at the end of the current entry. The loop copies
                                // in chunks until then, so unknown sizes are handled too.
                                _size = _zipInput.Read(_buffer, 0, _buffer.Length);
                                if (_size > 0)
                                {
                                    _fileStream.Write(_buffer, 0, (int)_size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        _fileStream.Close();
                    }
                }
		    }
		    catch (System.Exception ex)
		    {
                // The failure goes to ErrorLog, and the caller only sees false.
                ErrorLog.Add(ex, "Error Unzipping File");
		        return false;
		    }

		    return true;

		}
	}
}
