using System;
using System.Xml;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// Steps an XmlReader from tag to tag, passing over text, comments and white space: the
	/// layout parser and the tutorials read their files with it. Each call moves at least one
	/// node on and returns false when the reader ran out.
	/// </summary>
	public sealed class XMLParser
	{
		private XMLParser()
		{
		}

		/// <summary>
		/// Moves to the next start tag.
		/// </summary>
		public static bool FindNextStartTag(XmlReader reader)
		{
			return FindNext(reader, true, false);
		}

		/// <summary>
		/// Moves to the next end tag.
		/// </summary>
		public static bool FindNextEndTag(XmlReader reader)
		{
			return FindNext(reader, false, true);
		}

		/// <summary>
		/// Moves to the next start or end tag.
		/// </summary>
		public static bool FindNextTag(XmlReader reader)
		{
			return FindNext(reader, true, true);
		}

		/// <summary>
		/// Moves to the next tag after the current element: its own end tag is passed over, so
		/// the reader lands on the next sibling or on the parent's end tag.
		/// </summary>
		public static bool FindNextTagIgnoreEnd(XmlReader reader)
		{
			bool open = reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement;
			string name = reader.Name;
			int depth = reader.Depth;
			if (!FindNextTag(reader))
				return false;
			if (open && reader.NodeType == XmlNodeType.EndElement && reader.Name == name && reader.Depth == depth)
				return FindNextTag(reader);
			return true;
		}

		private static bool FindNext(XmlReader reader, bool start, bool end)
		{
			while (reader.Read())
			{
				if ((start && reader.NodeType == XmlNodeType.Element) ||
					(end && reader.NodeType == XmlNodeType.EndElement))
					return true;
			}
			return false;
		}
	}
}
