using System;
using System.Text;

namespace AlreRo.AlreRoWpfControls.DataSets
{
	/// <summary>
	/// The protection a profile keeps in the Data column of its Profiles row: a password, a
	/// question, its answer and the profile's name, packed into one string. Each part is stored
	/// Base64-encoded, so no value can break the separators.
	/// </summary>
	public sealed class Password
	{
		#region Fields
		private const char SEPARATOR = ':';
		private const int PASSWORD = 0;
		private const int ANSWER = 2;
		#endregion

		private Password()
		{
		}

		/// <summary>
		/// Packs the password, question, answer and profile name into the string stored with the
		/// profile.
		/// </summary>
		public static string EncodeData(string password, string question, string answer, string profileName)
		{
			string[] parts = new string[] { password, question, answer, profileName };
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i] = Convert.ToBase64String(Encoding.UTF8.GetBytes(parts[i] ?? String.Empty));
			}
			return String.Join(SEPARATOR.ToString(), parts);
		}

		/// <summary>
		/// The password of data made by EncodeData.
		/// </summary>
		public static string ParsePassword(string data)
		{
			return Part(data, PASSWORD);
		}

		/// <summary>
		/// The answer of data made by EncodeData.
		/// </summary>
		public static string ParseAnswer(string data)
		{
			return Part(data, ANSWER);
		}

		/// <summary>
		/// One part of the packed data; data not made by EncodeData throws FormatException.
		/// </summary>
		private static string Part(string data, int index)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			string[] parts = data.Split(SEPARATOR);
			if (parts.Length != 4)
			{
				throw new FormatException("Not protection data of a profile.");
			}
			return Encoding.UTF8.GetString(Convert.FromBase64String(parts[index]));
		}
	}
}
