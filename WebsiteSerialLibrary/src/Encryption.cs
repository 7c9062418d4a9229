using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary
{
	/// <summary>
	/// This uses Rijndael in CBC mode. The string overloads derive the key from a passphrase,
	/// encode text as UTF-8 and return Base64.
	/// </summary>
	public class Encryption
	{
		#region Fields
		//---- Bundled Encryption Information ----
		private const String SALT_VALUE         = "SALT_VALUE_PLACEHOLDER"; // can be any string
		/// <summary>
		/// Encryption and decryption must use the same passphrase, salt, hash, iterations, IV and
		/// key size. Otherwise decryption throws on padding or returns garbage text.
		/// </summary>
		private const String PASS_PHRASE        = "PASS_PHRASE_PLACEHOLDER"; // can be any string
		private const String HASH_ALGORITHM     = "SHA1"; // can be "MD5"
		public const int KEY_ITERATIONS         = 2; // can be any number
		/// <summary>
		/// The IV is ASCII-encoded. With the default 128-bit block, an IV of any other length makes
		/// CreateEncryptor or CreateDecryptor throw.
		/// </summary>
		private const String INIT_VECTOR        = "IV_PLACEHOLDER16"; // must be 16 bytes
		/// <summary>
		/// The key size is divided by 8 when deriving the key, so 128 gives a 16-byte key.
		/// </summary>
		private const int KEY_SIZE              = 128; // can be 192 or 256
		//----------------------------------------
		public const int KEY_LENGTH = 16;

		private Rijndael RijndaelAlg;

		#endregion

		#region Public Methods

		public Encryption()
		{
			RijndaelAlg = Rijndael.Create();
		}

		[RenameSymbol(false)]
		public static string Encrypt(byte[] keyBytes, byte[] initVectorBytes, byte[] plainTextBytes) {

			// Create uninitialized Rijndael encryption object.
			RijndaelManaged symmetricKey = new RijndaelManaged();

			// It is reasonable to set encryption mode to Cipher Block Chaining
			// (CBC). Use default options for other symmetric key parameters.
			symmetricKey.Mode = CipherMode.CBC;

			// Generate encryptor from the existing key bytes and initialization 
			// vector. Key size will be defined based on the number of the key 
			// bytes.
			ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

			// Define memory stream which will be used to hold encrypted data.
			MemoryStream memoryStream = new MemoryStream();

			// Define cryptographic stream (always use Write mode for encryption).
			CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
		
			// Start encrypting.
			cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

			// Finish encrypting.
			cryptoStream.FlushFinalBlock();

			// Convert our encrypted data from a memory stream into a byte array.
			byte[] cipherTextBytes = memoryStream.ToArray();

			// Close both streams.
			memoryStream.Close();
			cryptoStream.Close();

			// Convert encrypted data into a base64-encoded string.
			string CipherText = Convert.ToBase64String(cipherTextBytes);

			// Return encrypted string.
			return CipherText;
		}

		[RenameSymbol(false)]
		public static string Decrypt(byte[] keyBytes, byte[] initVectorBytes, byte[] cipherTextBytes) {

			// Create uninitialized Rijndael encryption object.
			RijndaelManaged symmetricKey = new RijndaelManaged();
        
			// It is reasonable to set encryption mode to Cipher Block Chaining
			// (CBC). Use default options for other symmetric key parameters.
			symmetricKey.Mode = CipherMode.CBC;

			// Generate decryptor from the existing key bytes and initialization 
			// vector. Key size will be defined based on the number of the key 
			// bytes.
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

			// Define memory stream which will be used to hold encrypted data.
			MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
        
			// Define cryptographic stream (use Read mode for decryption).
			CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

			// Since at this point we don't know what the size of decrypted data
			// will be, allocate the buffer long enough to hold ciphertext;
			// plaintext is never longer than ciphertext.
			byte[] plainTextBytes = new byte[cipherTextBytes.Length];
        
			// Start decrypting.
			int decryptedByteCount = cryptoStream.Read(plainTextBytes, 
																							   0, 
																							   plainTextBytes.Length);
        
			// Close both streams.
			memoryStream.Close();
			cryptoStream.Close();
        
			// Convert decrypted data into a string. 
			// Let us assume that the original plaintext string was UTF8-encoded.
			string plainText = Encoding.UTF8.GetString(plainTextBytes, 
																								 0, 
																								 decryptedByteCount);

			// Return decrypted string.
			return plainText;
		}

		[RenameSymbol(false)]
		public static string Encrypt(String plaintText)
		{
			// Output from this overload decrypts only with the same bundled constants, for example
			// through Decrypt(string).
			return Encrypt(plaintText, PASS_PHRASE, SALT_VALUE, HASH_ALGORITHM, KEY_ITERATIONS, INIT_VECTOR, KEY_SIZE);
		}
	    
		[RenameSymbol(false)]
		public static string Encrypt(String plainText, String passPhrase) 
		{
			// Only the passphrase changes; the salt, IV, hash, iterations and key size stay
			// bundled.
			return Encrypt(plainText, passPhrase, SALT_VALUE, HASH_ALGORITHM, KEY_ITERATIONS, INIT_VECTOR, KEY_SIZE);
		}

		[RenameSymbol(false)]
		public static string Decrypt(String cipherText)
		{
			return Decrypt(cipherText, PASS_PHRASE, SALT_VALUE, HASH_ALGORITHM, KEY_ITERATIONS, INIT_VECTOR, KEY_SIZE);
		}

		[RenameSymbol(false)]
		public static string Decrypt(String cipherText, String passPhrase) 
		{
			return Decrypt(cipherText, passPhrase, SALT_VALUE, HASH_ALGORITHM, KEY_ITERATIONS, INIT_VECTOR, KEY_SIZE);
		}

		[RenameSymbol(false)]
		public static string Encrypt(String plainText, String passPhrase, String saltValue, String hashAlgorithm, int passwordIterations, String initVector, int keySize)
		{
			// Convert strings defining encryption key characteristics into byte
			// arrays. Let us assume that strings only contain ASCII codes.
			// If strings include Unicode characters, use Unicode, UTF7, or UTF8
			// encoding.
			byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
			// ASCII encoding turns every non-ASCII character into '?'. Salts or IVs that differ
			// only in such characters therefore give the same bytes.
			byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);

			// Convert our plaintext into a byte array.
			// Let us assume that plaintext contains UTF8-encoded characters.
			byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

			// First, we must create a password, from which the key will be 
			// generated.
			PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
        
			// Use the password to generate pseudo-random bytes for the encryption
			// key. Specify the size of the key in bytes (instead of bits).
			byte[] keyBytes = password.GetBytes(keySize / 8);

			// Create uninitialized Rijndael encryption object.
			RijndaelManaged symmetricKey = new RijndaelManaged();

			// It is reasonable to set encryption mode to Cipher Block Chaining
			// (CBC). Use default options for other symmetric key parameters.
			symmetricKey.Mode = CipherMode.CBC;

			// Generate encryptor from the existing key bytes and initialization 
			// vector. Key size will be defined based on the number of the key 
			// bytes.
			ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

			// Define memory stream which will be used to hold encrypted data.
			MemoryStream memoryStream = new MemoryStream();

			// Define cryptographic stream (always use Write mode for encryption).
			CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
		
			// Start encrypting.
			cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

			// Finish encrypting.
			cryptoStream.FlushFinalBlock();

			// Convert our encrypted data from a memory stream into a byte array.
			byte[] cipherTextBytes = memoryStream.ToArray();

			// Close both streams.
			memoryStream.Close();
			cryptoStream.Close();

			// Convert encrypted data into a base64-encoded string.
			string cipherText = Convert.ToBase64String(cipherTextBytes);

			// Return encrypted string.
			return cipherText;
		}

		[RenameSymbol(false)]
		public static string Decrypt(String cipherText, String passPhrase, String saltValue, String hashAlgorithm, int passwordIterations, String initVector, int keySize) 
		{
			// Convert strings defining encryption key characteristics into byte
			// arrays. Let us assume that strings only contain ASCII codes.
			// If strings include Unicode characters, use Unicode, UTF7, or UTF8
			// encoding.
			byte[] initVectorBytes   = Encoding.ASCII.GetBytes(initVector);
			byte[] saltValueBytes    = Encoding.ASCII.GetBytes(saltValue);

			// Convert our ciphertext into a byte array.
			byte[] cipherTextBytes   = Convert.FromBase64String(cipherText);

			// First, we must create a password, from which the key will be derived.
			// This password will be generated from the specified passphrase and 
			// salt value. The password will be created using the specified hash 
			// algorithm. Password creation can be done in several iterations.
			PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

			// Use the password to generate pseudo-random bytes for the encryption
			// key. Specify the size of the key in bytes (instead of bits).
			byte[] keyBytes = password.GetBytes(keySize / 8);

			// Create uninitialized Rijndael encryption object.
			RijndaelManaged symmetricKey = new RijndaelManaged();
        
			// It is reasonable to set encryption mode to Cipher Block Chaining
			// (CBC). Use default options for other symmetric key parameters.
			symmetricKey.Mode = CipherMode.CBC;        

			// Generate decryptor from the existing key bytes and initialization 
			// vector. Key size will be defined based on the number of the key 
			// bytes.
			ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

			// Define memory stream which will be used to hold encrypted data.
			MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
        
			// Define cryptographic stream (use Read mode for decryption).
			CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

			// Since at this point we don't know what the size of decrypted data
			// will be, allocate the buffer long enough to hold ciphertext;
			// plaintext is never longer than ciphertext.
			byte[] plainTextBytes = new byte[cipherTextBytes.Length];
        
			// Start decrypting.
			int decryptedByteCount = cryptoStream.Read(plainTextBytes, 
																							   0, 
																							   plainTextBytes.Length);
        
			// Close both streams.
			memoryStream.Close();
			cryptoStream.Close();
        
			// Convert decrypted data into a string. 
			// Let us assume that the original plaintext string was UTF8-encoded.
			string plainText = Encoding.UTF8.GetString(plainTextBytes, 
																								 0, 
																								 decryptedByteCount);

			// Return decrypted string.
			return plainText;
		}

		#endregion
	}
}
