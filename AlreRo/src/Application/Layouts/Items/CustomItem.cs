/*
 * A layout item that adds a tooltip to the base item and exposes the base binder typed as a
 * CustomBinderAttribute. The six-argument constructor forwards to the seven-argument one with a
 * null selector title.
 */
using System.Drawing;

using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Layouts.Items
{
	public class CustomItem : Item
	{
		private string mTooltip;

		public CustomItem(Color back, Color fore, CustomBinderAttribute binder,
			string name, bool selectable, string tooltip) : this(back, fore, binder, name, selectable, tooltip,null) 
		{}
		
		public CustomItem(Color back, Color fore, CustomBinderAttribute binder,
			string name, bool selectable, string tooltip,string selectorTitle)
			: base(back, fore, binder, name, selectable) 
		{
			// mSelectorTitle is not declared here, so it comes from the base Item.
			mSelectorTitle = selectorTitle;
			mTooltip = tooltip;
		}

		protected CustomItem(CustomItem item): base((Item)item)
		{
			mTooltip = item.mTooltip;
		}

		public override string TagName
		{
			get
			{
				return "custom";
			}
		}
        
		new public CustomBinderAttribute Binder
		{
			get
			{
				// The as cast gives null when the stored binder is not a CustomBinderAttribute.
				return base.Binder as CustomBinderAttribute;
			}
		}

		public string Tooltip
		{
			get
			{
				// A null tooltip falls back to the item's Name, so a tooltip is only missing when
				// Name is too.
				if (mTooltip != null) return mTooltip;
				
				return Name;
			}
		}

		public override object Clone() 
		{
		    return  new CustomItem(this);
		}

	}
}
