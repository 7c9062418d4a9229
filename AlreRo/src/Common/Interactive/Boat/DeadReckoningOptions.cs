using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.Boat
{
	/// <summary>
	/// Dead reckoning: whether the own ship's position is estimated from course and speed when no fix
	/// comes in, and the course and speed used. Registered as "DeadReckoningOptions".
	/// </summary>
	[Serializable]
	public class DeadReckoningOptions
	{
		#region Types
		public delegate void EnableDeadReckoningChangedHandler();
		#endregion

		#region Events
		/// <summary>
		/// Raised when EnableDeadReckoning changed.
		/// </summary>
		[field: NonSerialized]
		public event EnableDeadReckoningChangedHandler EnableDeadReckoningChanged;
		#endregion

		#region Fields
		private Speed mDeadReckoningSpeed = Speed.CreateDefault(0);
		private Angle mTrueCourse = Angle.CreateDefault(0);
		private bool mEnableDeadReckoning;
		#endregion

		#region Properties
		public Speed DeadReckoningSpeed
		{
			get { return mDeadReckoningSpeed; }
			set { mDeadReckoningSpeed = value; }
		}

		public Angle TrueCourse
		{
			get { return mTrueCourse; }
			set { mTrueCourse = value; }
		}

		/// <summary>
		/// Whether the position is estimated when no fix comes in; a change raises EnableDeadReckoningChanged.
		/// </summary>
		public bool EnableDeadReckoning
		{
			get { return mEnableDeadReckoning; }
			set
			{
				if (mEnableDeadReckoning == value)
					return;
				mEnableDeadReckoning = value;
				if (EnableDeadReckoningChanged != null)
					EnableDeadReckoningChanged();
			}
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "DeadReckoningOptions", or new ones kept there, so they
		/// are saved with the state.
		/// </summary>
		public static DeadReckoningOptions OnLoad(ProgramState ps)
		{
			DeadReckoningOptions options = ps["DeadReckoningOptions"] as DeadReckoningOptions;
			if (options == null)
			{
				options = new DeadReckoningOptions();
				ps["DeadReckoningOptions"] = options;
			}
			return options;
		}
		#endregion
	}
}
