using System;

namespace AlreRo.Common.Fundamental.Actions
{
	/// <summary>
	/// What an action is run with: the objects it works on and, for actions run from the chart,
	/// the screen point.
	/// </summary>
	public class ActionEventArgs : EventArgs
	{
		#region Fields
		/// <summary>
		/// Arguments with no parameters and no point.
		/// </summary>
		public static new readonly ActionEventArgs Empty = new ActionEventArgs();

		private object[] mParameters;
		private int mX;
		private int mY;
		#endregion

		#region Constructors
		public ActionEventArgs()
		{
		}

		public ActionEventArgs(object[] parameters)
		{
			mParameters = parameters;
		}

		/// <summary>
		/// Arguments of an action run at a screen point of a view (a click or a context menu).
		/// </summary>
		public ActionEventArgs(int x, int y, object[] parameters)
		{
			mX = x;
			mY = y;
			mParameters = parameters;
		}
		#endregion

		#region Properties
		public object[] Parameters
		{
			get { return mParameters; }
		}

		public int X
		{
			get { return mX; }
		}

		public int Y
		{
			get { return mY; }
		}
		#endregion

		/// <summary>
		/// True when the arguments carry exactly length parameters.
		/// </summary>
		public static bool CheckLength(ActionEventArgs e, int length)
		{
			return e != null && e.Parameters != null && e.Parameters.Length == length;
		}
	}
}
