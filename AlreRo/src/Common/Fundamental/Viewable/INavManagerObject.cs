using System;

namespace AlreRo.Common.Fundamental.Viewable
{
	/// <summary>
	/// An object the NavManager lists: its name in the lists and the folder it belongs to.
	/// </summary>
	public interface INavManagerObject
	{
		/// <summary>The name shown in the NavManager's lists and thumbnails.</summary>
		string ViewableName { get; }

		/// <summary>The folder an object of its kind goes to (e.g. "Marker\").</summary>
		string DefaultPath { get; }

		/// <summary>The folder the object is in.</summary>
		string Path { get; }
	}
}
