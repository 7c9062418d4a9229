/*
 * Describes a text item in a layout. It adds a title, tooltip and format to the base item and uses
 * a text binder whose defaults fill in any value the item leaves unset. Title, Tooltip and Format
 * each prefer the item's own value, then fall back to the binder or the item name. Clone copies
 * the item through the protected copy constructor.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Layouts.Items
{
	///////////////////////////////////////////////////////
	//
	// Class:	TextItem
	//
	// Purpose:	Encapsulates a basic item.
	//

	public class TextItem : Item
	{
		//
		// Members
		//
		private string									mTitle;
		private string									mTooltip;
		private string									mFormat;



		/// <summary>
		/// Shorter form that passes a null selector title.
		/// </summary>
		public TextItem(Color back, Color fore, TextBinderAttribute binder, 
						string name, bool selectable, string title, string tooltip, string format)
			: this (back, fore, binder, name, selectable, title, tooltip, format, null)
		{
		}
		
		public TextItem(Color back, Color fore, TextBinderAttribute binder, 
			string name, bool selectable, 
			string title, string tooltip, string format, string selectorTitle) 
			: base(back, fore, binder, name, selectable)
		{
			mTitle = title;

			mTooltip = tooltip;

			mSelectorTitle = selectorTitle;
			
			mFormat = format;
		}
		


		protected TextItem(TextItem item)
			: base(item)
		{
			mTitle = item.mTitle;
			mTooltip = item.mTooltip;
			mFormat = item.mFormat;
		}

		//
		// Properties:
		//
		public override string TagName
		{
			get {return "text";}
		}

		public TextBinderAttribute Binder
		{
			get
			{
				return base.Binder as TextBinderAttribute;
			}
		}



		//
		// Title Property
		//
		public string Title
		{
			get
			{
				// The order is the item's own title, then the binder's DefaultTitle, then Name;
				// with no own title and a DefaultTitle of "Speed", this returns "SPEED".
				string title = Name;

				if (mTitle != null)
				{
					title = mTitle;
				}
				else if (Binder.DefaultTitle != null)
				{
					title = Binder.DefaultTitle;
				}

				return title.ToUpper();
			}

		}

		public string Tooltip
		{
			get
			{
				if (mTooltip != null)
				{
					return mTooltip;
				}

				// Falls back to the item name when no tooltip was given.
				return Name;
			}
		}

		public string Format
		{
			get
			{
				// The per-item format wins over the binder's default format, the same order
				// Title uses.
				if (mFormat == null && Binder.DefaultFormat != null)
				{
					return Binder.DefaultFormat;
				}
				
				if (mFormat != null)
				{
					return mFormat;
				}

				return null;
			}
		}

		public override object Clone()
		{
			return new TextItem(this);
		}
	}
}
