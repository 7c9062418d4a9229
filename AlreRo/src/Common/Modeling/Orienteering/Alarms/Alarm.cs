using System;
using System.Drawing;
using System.Media;

namespace AlreRo.Common.Modeling.Orienteering.Alarms
{
	/// <summary>
	/// A raised alarm: its kind, the object it is about (a target, route, mark, zone, device …),
	/// its text, the time (UTC) it was raised and whether entering or leaving a radius raised it.
	/// The alarm manager gives it the colour, sound, behaviour and silenced flag of its kind.
	/// </summary>
	public class Alarm
	{
		#region Fields
		private AlarmKind mKind;
		private object mSource;
		private string mText;
		private DateTime mTime;
		private AlarmTrigger mTrigger;
		#endregion

		public Alarm(AlarmKind kind, object source, string text, DateTime time)
			: this(kind, source, text, time, AlarmTrigger.Entry)
		{
		}

		public Alarm(AlarmKind kind, object source, string text, DateTime time, AlarmTrigger trigger)
		{
			mKind = kind;
			mSource = source;
			mText = text;
			mTime = time;
			mTrigger = trigger;
		}

		#region Properties
		public AlarmKind Kind
		{
			get { return mKind; }
		}

		/// <summary>The object the alarm is about; one alarm of a kind stands for an object.</summary>
		public object Source
		{
			get { return mSource; }
		}

		public string Text
		{
			get { return mText; }
		}

		/// <summary>UTC time the alarm was raised.</summary>
		public DateTime Time
		{
			get { return mTime; }
		}

		public AlarmTrigger Trigger
		{
			get { return mTrigger; }
		}

		public Color Color { get; set; }

		/// <summary>The sound file played when raised (none: empty).</summary>
		public string Sound { get; set; }

		/// <summary>"Play Once" or "Play Continuous" (until the alarm clears).</summary>
		public string Behaviour { get; set; }

		/// <summary>The sound file played once when the alarm clears (a zone or corridor left).</summary>
		public string ExitSound { get; set; }

		/// <summary>Silenced alarms play no sound.</summary>
		public bool Silent { get; set; }

		/// <summary>The player of a continuous sound, stopped when the alarm clears.</summary>
		internal SoundPlayer Player { get; set; }
		#endregion
	}
}
