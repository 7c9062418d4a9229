using System;
using System.Collections;
using System.Reflection;

namespace AlreRo.Common.Fundamental.Binders
{
	/// <summary>
	/// Called by a trigger when the value a text item shows has changed.
	/// </summary>
	public delegate void TextUpdate();

	/// <summary>
	/// Reads a static property (or calls a static method without arguments) of a bound class.
	/// </summary>
	public class Accessor
	{
		private MemberInfo mMember;

		public Accessor(Type type, string name)
		{
			mMember = (MemberInfo)type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
				?? type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
			if (mMember == null)
				throw new MissingMemberException(type.FullName, name);
		}

		public object InvokeGet()
		{
			PropertyInfo property = mMember as PropertyInfo;
			if (property != null)
				return property.GetValue(null, null);
			return ((MethodInfo)mMember).Invoke(null, null);
		}
	}

	/// <summary>
	/// Calls an instance method without arguments, by name, on the object it is given (a custom
	/// item's control when its cell lets go of it).
	/// </summary>
	public class BinderAction
	{
		private string mName;

		public BinderAction(string name)
		{
			mName = name;
		}

		public object Invoke(object target)
		{
			MethodInfo method = target.GetType().GetMethod(mName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (method == null)
				throw new MissingMemberException(target.GetType().FullName, mName);
			return method.Invoke(target, null);
		}
	}

	/// <summary>
	/// A static event of a bound class that tells text items to read their value again. The
	/// event may be of any delegate type whose handler returns nothing; its arguments are not
	/// passed on.
	/// </summary>
	public class Trigger
	{
		#region Fields
		private EventInfo mEvent;
		/// <summary>
		/// TextUpdate → the handler added to the event for it, so Remove finds it again.
		/// </summary>
		private Hashtable mHandlers = new Hashtable();
		#endregion

		public Trigger(Type type, string name)
		{
			mEvent = type.GetEvent(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (mEvent == null)
				throw new MissingMemberException(type.FullName, name);
		}

		public void Add(TextUpdate update)
		{
			lock (mHandlers)
			{
				if (mHandlers.Contains(update))
					return;
				Delegate handler = new Relay(update).For(mEvent.EventHandlerType);
				mEvent.GetAddMethod(true).Invoke(null, new object[] { handler });
				mHandlers[update] = handler;
			}
		}

		public void Remove(TextUpdate update)
		{
			lock (mHandlers)
			{
				Delegate handler = mHandlers[update] as Delegate;
				if (handler == null)
					return;
				mEvent.GetRemoveMethod(true).Invoke(null, new object[] { handler });
				mHandlers.Remove(update);
			}
		}

		/// <summary>
		/// Turns an event of any signature into a call of the TextUpdate.
		/// </summary>
		private class Relay
		{
			private TextUpdate mUpdate;

			public Relay(TextUpdate update)
			{
				mUpdate = update;
			}

			public Delegate For(Type handlerType)
			{
				ParameterInfo[] parameters = handlerType.GetMethod("Invoke").GetParameters();
				string name = parameters.Length == 0 ? "Raise0" : parameters.Length == 1 ? "Raise1" : "Raise2";
				return Delegate.CreateDelegate(handlerType, this, GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance));
			}

			public void Raise0() { mUpdate(); }
			public void Raise1(object a) { mUpdate(); }
			public void Raise2(object a, object b) { mUpdate(); }
		}
	}
}
