/*
 * Layout item bound to an action: it always has empty colors, is never selectable, and looks up
 * its action by binder name on each CreateAction call. Clone goes through the protected copy
 * constructor.
 */
using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Layouts.Items
{
	/// <summary>
	/// Summary description for ButtonItem.
	/// </summary>
	public class ButtonItem : Item
	{
		public ButtonItem(ActionBinderAttribute binder,
			string name ) : base(Color.Empty, Color.Empty, binder, name, false){}

		protected ButtonItem(ButtonItem item) : base(item){}

		public override string TagName
		{
			get { return "button"; }
		}

		public ActionBinderAttribute Binder
		{
			get { return mBinder as ActionBinderAttribute; }
		}

		public override bool Selectable
		{
			get { return false; }
			// The setter ignores its value, so Selectable always reads false.
			set {}
		}

		public IAction CreateAction()
		{
			// Resolves a fresh action on every call; KeyItem caches the result itself.
			return AlreRo.Common.Fundamental.Binders.Binder.GetAction(BinderName);
		}

		#region ICloneable
		public override object Clone()
		{
			return new ButtonItem(this);
		}
		#endregion
	}
}
