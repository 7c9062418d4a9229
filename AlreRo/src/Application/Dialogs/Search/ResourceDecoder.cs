/*
 * Turns a stored resource stream into a byte array. It first reads a three-byte header; the
 * complement of the header's first byte holds flags that select DES decryption (0x2) and Deflate
 * decompression (0x8), applied in that order. DecodeResource does the work, using two static
 * MemoryStreams as scratch buffers that each step resets. ReadResource holds a static lock around
 * it so concurrent calls do not share those buffers mid-use. When no step produces output, the
 * bytes after the header are returned as read.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AlreRo.Application.Dialogs.Search
{
    internal class ResourceDecoder {
        private static readonly object mSyncRoot;
        private static readonly global::System.IO.MemoryStream mDecryptBuffer;
        private static readonly global::System.IO.MemoryStream mInflateBuffer;

        static ResourceDecoder() {
            ResourceDecoder.mDecryptBuffer = new global::System.IO.MemoryStream(0);
            ResourceDecoder.mInflateBuffer = new global::System.IO.MemoryStream(0);
            ResourceDecoder.mSyncRoot = new object();
        }

        internal static byte[] ReadResource(global::System.IO.Stream input) {
            byte[] result;
            object syncRoot;
            global::System.Threading.Monitor.Enter(syncRoot = ResourceDecoder.mSyncRoot);
            try {
                // The decoded data is returned through ToArray, so callers get their own array
                // before the lock is released and the shared buffers are reused.
                result = ResourceDecoder.DecodeResource(97L, input);
            } finally {
                global::System.Threading.Monitor.Exit(syncRoot);
            }
            return result;
        }

        internal static byte[] TryReadResource(long tag, global::System.IO.Stream input) {
            try {
                // Decodes without taking mSyncRoot only when the locked path throws
                // HostProtectionException.
                return ResourceDecoder.ReadResource(input);
            } catch (global::System.Security.HostProtectionException) {
                return ResourceDecoder.DecodeResource(97L, input);
            }
        }

        internal static byte[] DecodeResource(long tag, global::System.IO.Stream input) {
            global::System.IO.Stream source = input;
            global::System.IO.MemoryStream decoded = null;
            // For example, a stored 0xF5 complements to 0x0A, which sets both 0x2 and 0x8. On an
            // empty stream ReadByte gives -1, the complement comes out 0, and an empty array is
            // returned.
            ushort flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;
            // Bytes two and three are read and discarded, so the payload starts at offset 3.
            for (int i = 1; i < 3; i++) {
                input.ReadByte();
            }
            if ((flags & 0x2) != 0) {
                global::System.Security.Cryptography.DESCryptoServiceProvider des = new global::System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                // The IV and key take 8 bytes each, at offsets 3 to 10 and 11 to 18.
                input.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                input.Read(key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte value in key) {
                    if (value != 0) {
                        keyIsEmpty = false;
                        break;
                    }
                }
                if (keyIsEmpty) {
                    // An all-zero key field means the key comes from the executing assembly's
                    // public key token.
                    key = ResourceDecoder.GetPublicKeyToken(global::System.Reflection.Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                ResourceDecoder.mDecryptBuffer.SetLength(0L);
                global::System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
                int inputBlockSize = decryptor.InputBlockSize;
                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                int position = (int)input.Position;
                // Every block except the last goes through TransformBlock. With 8-byte blocks and
                // 24 bytes left from position 19, blocks start at 19 and 27. At 35, 35 + 8 equals
                // the length, so the loop stops and those 8 bytes are the final block.
                for (; (position + inputBlockSize) < input.Length; position += inputBlockSize) {
                    input.Read(inputBlock, 0, inputBlockSize);
                    int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    ResourceDecoder.mDecryptBuffer.Write(outputBlock, 0, written);
                }
                input.Read(inputBlock, 0, (int)(input.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - position));
                ResourceDecoder.mDecryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // Rewinding the decrypted buffer makes a following inflate read plaintext, not the
                // raw input.
                source = ResourceDecoder.mDecryptBuffer;
                source.Position = 0L;
                decoded = ResourceDecoder.mDecryptBuffer;
            }
            if ((flags & 0x8) != 0) {
                try {
                    ResourceDecoder.mInflateBuffer.SetLength(0L);
                    global::System.IO.Compression.DeflateStream inflater = new global::System.IO.Compression.DeflateStream(source, global::System.IO.Compression.CompressionMode.Decompress);
                    int chunkSize = 1000;
                    byte[] chunk = new byte[chunkSize];
                    int read;
                    // Reading stops at the first call that returns fewer than 1000 bytes. For
                    // example, 2500 bytes come out as 1000, 1000, then 500.
                    do {
                        read = inflater.Read(chunk, 0, chunkSize);
                        if (read > 0) {
                            ResourceDecoder.mInflateBuffer.Write(chunk, 0, read);
                        }
                    } while (read >= chunkSize);
                    decoded = ResourceDecoder.mInflateBuffer;
                } catch (global::System.Exception) {
                }
            }
            if (decoded != null) {
                return decoded.ToArray();
            }
            // Reached when neither flag is set. Returns everything after the three header bytes.
            byte[] remaining = new byte[input.Length - input.Position];
            input.Read(remaining, 0, remaining.Length);
            return remaining;
        }

        /// <summary>
        /// Returns null when the assembly name has no token or the token reads as null.
        /// </summary>
        private static byte[] GetPublicKeyToken(global::System.Reflection.Assembly assembly) {
            try {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0) {
                    index = fullName.IndexOf("publickeytoken=");
                }
                if (index < 0) {
                    return null;
                }
                // 15 is the length of "PublicKeyToken=", so index now points at the token's first
                // hex digit.
                index += 15;
                if ((fullName[index] == 'n') || (fullName[index] == 'N')) {
                    return null;
                }
                string token = fullName.Substring(index, 16);
                long tokenValue = long.Parse(token, global::System.Globalization.NumberStyles.HexNumber);
                byte[] tokenBytes = global::System.BitConverter.GetBytes(tokenValue);
                // BitConverter gives little-endian bytes, and reversing them keeps the hex order.
                // For example, "0123456789abcdef" becomes 01 23 45 67 89 ab cd ef.
                global::System.Array.Reverse(tokenBytes);
                return tokenBytes;
            } catch {
            }
            return null;
        }
    }
}
