/*
 * Keyboard shortcut bound to an action. The constructor parses modifier flags and a
 * comma-separated key list from strings into Keys values. KeyDown runs the action only when both
 * the modifiers and the key code match exactly, and KeyUp clears the down flag so that a
 * non-repeating key fires once per press. The action is created on the first match and then
 * reused.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Layouts.Items
{
	/// <summary>
	/// Summary description for KeyItem.
	/// </summary>
	internal class KeyItem : ButtonItem
	{
		private Keys mModifiers;
		private Keys mKeyCode;
		private bool mRepeat;
		private bool mDown;
		private IAction	mAction;

		public KeyItem(
			ActionBinderAttribute binder,
			string name,
			string control,
			string alt,
			string shift,
			string key, 
			string repeat) : base(binder, name)
		{
			// bool.Parse accepts only "true" or "false" in any case; anything else throws
			// FormatException and null throws ArgumentNullException.
			mModifiers |= bool.Parse(control) ? Keys.Control : 0;
			mModifiers |= bool.Parse(shift) ? Keys.Shift : 0;
			mModifiers |= bool.Parse(alt) ? Keys.Alt : 0;
			string[] subKeys = key.Split(',');
			string[] subKey = subKeys;
			for (int i = 0; i < subKey.Length; i++)
			{
				// Each name is parsed case-insensitively and OR-ed into the key code, e.g. "f1"
				// gives Keys.F1; an unknown name throws ArgumentException.
				mKeyCode |= (Keys)Enum.Parse(typeof(Keys), subKey[i], true);
			}				
			mRepeat  = bool.Parse(repeat);
		}

		protected KeyItem(KeyItem item) : base(item)
		{
			// mDown and mAction are not copied, so a clone starts released and looks up its action
			// again on first use.
			mModifiers = item.mModifiers; 
			mKeyCode = item.mKeyCode;
			mRepeat = item.mRepeat;
		}

		/// <summary>
		/// Tag "text" groups key items under that tag in Equals and CompareTo.
		/// </summary>
		public override string TagName
		{
			get { return "text"; }
		}

		public bool Control
		{
			get { return (mModifiers & Keys.Control) == Keys.Control; }
		}

		public bool Alt
		{
			get { return (mModifiers & Keys.Alt) == Keys.Alt; }
		}

		public bool Shift
		{
			get { return (mModifiers & Keys.Shift) == Keys.Shift; }
		}

		public Keys Modifiers
		{
			get { return mModifiers; }
		}

		public Keys KeyCode
		{
			get { return mKeyCode ; }
		}

		public Keys KeyData
		{
			get 
			{ 
				return mKeyCode | mModifiers; 
			}
		}

		public bool Repeat
		{
			get { return mRepeat; }
		}

		public void KeyDown(KeyEventArgs e)
		{
			// Exact equality: a binding for Ctrl+S does not fire on Ctrl+Shift+S.
			if (Modifiers == e.Modifiers)
			{
				if (KeyCode == e.KeyCode)
				{
					// Without Repeat, auto-repeated KeyDown events while the key is held are
					// ignored until KeyUp clears mDown.
					if (Repeat || !mDown)
					{
						mDown = true;
						if (mAction == null)
						{
							mAction = CreateAction();
						}
						if ( mAction != null && mAction.Enabled )
						{
							bool success = mAction.Execute(this, ActionEventArgs.Empty);
						}
					}
					// The event is marked handled for any matching key, even when the action is
					// disabled, missing or suppressed by the repeat rule.
					e.Handled = true;
				}
			}
		}

		public void KeyUp(KeyEventArgs e)
		{
			if(Modifiers == e.Modifiers)
			{
				if(KeyCode == e.KeyCode)
				{
					// Release clears the flag so the next press of a non-repeating key fires
					// again.
					mDown = false;
					e.Handled = true;
				}
			}
		}

		#region ICloneable
		public override object Clone()
		{
			return new KeyItem(this);
		}
		#endregion
	}
}
