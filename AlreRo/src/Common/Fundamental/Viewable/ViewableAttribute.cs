using System;
using System.Collections;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Viewable
{
	/// <summary>
	/// How the NavManager shows a kind of object: its small (16) and large (32) icon names. A
	/// class without the attribute gets the icons "mc_ob_16_" / "mc_ob_32_" + its type name in
	/// lower case.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
	public class ViewableAttribute : Attribute
	{
		#region Fields
		private static Hashtable sContextMenus = new Hashtable();
		private string mSmallIcon;
		private string mLargeIcon;
		#endregion

		public ViewableAttribute(string smallIcon, string largeIcon)
		{
			mSmallIcon = smallIcon;
			mLargeIcon = largeIcon;
		}

		public string SmallIcon
		{
			get { return mSmallIcon; }
		}

		public string LargeIcon
		{
			get { return mLargeIcon; }
		}

		/// <summary>The attribute of the object's class (or the default one); null for no object.</summary>
		public static ViewableAttribute GetViewableAttribute(object obj)
		{
			if (obj == null)
				return null;
			Type type = obj.GetType();
			ViewableAttribute attr = (ViewableAttribute)Attribute.GetCustomAttribute(type, typeof(ViewableAttribute), true);
			if (attr != null)
				return attr;
			string name = type.Name.ToLowerInvariant();
			return new ViewableAttribute("mc_ob_16_" + name, "mc_ob_32_" + name);
		}

		/// <summary>Registers the context menu the NavManager's tree opens under that name.</summary>
		public static void AddContextMenu(string name, ContextMenuStrip menu)
		{
			sContextMenus[name] = menu;
		}

		/// <summary>The context menu registered under the name, or null.</summary>
		public static ContextMenuStrip GetContextMenu(string name)
		{
			return (ContextMenuStrip)sContextMenus[name];
		}
	}
}
