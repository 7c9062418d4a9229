using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Binders
{
	/// <summary>
	/// A binder name asked for as one kind (text, custom) that binds a class of another kind.
	/// </summary>
	public class MissingBinderException : AlreRoException
	{
		public MissingBinderException(string name, Type kind)
			: base("No " + kind.Name + " is bound to " + name + ".")
		{
		}
	}
}
