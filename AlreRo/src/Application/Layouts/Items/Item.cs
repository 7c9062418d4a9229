/*
 * Base class for layout items: it holds a binder, the type resolved from the binder's name, a
 * display name, colors, a selectable flag and an optional selector title. Identity is the pair
 * TagName and Name: Equals requires both to match and CompareTo sorts by tag and then by name.
 * Subclasses clone through the protected copy constructor, which shares the binder reference
 * rather than copying it.
 */
using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Layouts.Items
{
	/// <summary>
	/// Summary description for Item.
	/// </summary>
	public abstract class Item : IComparable, ICloneable
	{
		protected string					mSelectorTitle;
		private bool						mSelectable;
		private Color						mBackColor;
		private Color						mForeColor;
		private string						mName;
		protected BinderAttribute			mBinder;
		protected Type						mType;

		public abstract string TagName { get; }

		public abstract object Clone();

		public Item(Color back, Color fore, BinderAttribute binder, string name, bool selectable) : this(back, fore, binder, name, selectable, null) {}

		public Item(Color back, Color fore, BinderAttribute binder, string name, bool selectable, string selectorTitle)
		{
			// A binder is required; its type is resolved right away from the binder's name.
			if (binder == null)
				throw new ArgumentNullException("binder");
			mBinder = binder;
			mType = AlreRo.Common.Fundamental.Binders.Binder.GetType(binder.Name);
			if (name == null)
			{
				// The default name is the text after the last dot, e.g. "A.B.Cancel" gives
				// "Cancel"; with no dot LastIndexOf returns -1 and the whole name is kept.
				int i = mBinder.Name.LastIndexOf('.');
				name = mBinder.Name.Substring(i+1, mBinder.Name.Length-(i+1));
			}
			mName = name;
			mBackColor = back;
			mForeColor = fore;
			mSelectable = selectable;
			mSelectorTitle = selectorTitle;
		}

		protected Item(Item item)
		{
			mBinder = item.mBinder;
			mType = item.mType;
			mName = item.mName;
			mBackColor = item.mBackColor;
			mForeColor = item.mForeColor;
			mSelectable = item.mSelectable;
			mSelectorTitle = item.mSelectorTitle;
		}

		public override string ToString()
		{
			// Shows the selector title in upper case, falling back to Name when the title is null
			// or empty; a null Name then throws.
			if (mSelectorTitle == null || mSelectorTitle == "" )
				return Name.ToUpper();
			return mSelectorTitle.ToUpper();
		}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}
		
		public Type Type
		{
			get { return mType; }
		}

		public BinderAttribute Binder
		{
			get { return mBinder; }
		}

		public string BinderName 
		{
			get { return mBinder.Name; }
		}

		public Color BackColor
		{
			get { return mBackColor; }
			set { mBackColor = value; }
		}

		public Color ForeColor
		{
			get { return mForeColor; }
			set { mForeColor = value; }
		}

		public virtual bool Selectable
		{
			get { return mSelectable; }
			set { mSelectable = value; }
		}

		public string SelectorTitle
		{
			get { return mSelectorTitle; }
		}

		#region Overrides
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			Item item = obj as Item;
			if (item == null)
				return false;
			// Name matters only when the tags match, so a button item and a key item with the same
			// name are unequal.
			bool tagCompare = TagName == item.TagName;
			bool nameCompare = Name == item.Name;
			if (tagCompare)
				return nameCompare;
			return false;
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			Item item = obj as Item;
			// A null or non-Item argument returns -1, so this item sorts before it.
			if (item == null)
				return -1;
			// Tag is compared first, so all items of one tag sort together, ordered by Name within
			// the tag.
			int sort = TagName.CompareTo(item.TagName);
			if (sort != 0)
				return sort;
			return Name.CompareTo(item.Name);
		}

		#endregion
	}
}
