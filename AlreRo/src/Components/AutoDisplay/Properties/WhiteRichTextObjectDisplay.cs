using System;
using System.Collections;
using System.Drawing;

namespace AlreRo.Components.AutoDisplay.Properties
{
	/// <summary>
	/// The objects' properties on white (the simulation dialog's preview).
	/// </summary>
	public class WhiteRichTextObjectDisplay : RichTextObjectDisplay
	{
		public WhiteRichTextObjectDisplay()
			: base(null, null)
		{
			BackColor = Color.White;
		}

		/// <summary>Shows the object's properties: with replace instead of those shown, else after them.</summary>
		public void Update(object obj, bool replace)
		{
			ArrayList objects = new ArrayList();
			if (!replace && Objects != null)
				objects.AddRange(Objects);
			objects.Add(obj);
			Update(null, objects.ToArray());
		}
	}
}
