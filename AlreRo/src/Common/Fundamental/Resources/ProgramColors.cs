using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// The colours of the layout cells and text panels, one set for each colour mode (day, dusk,
	/// night); the unsuffixed members give the set of the current mode. Saved in the program state.
	/// </summary>
	public class ProgramColors
	{
		#region Fields
		private const string STATE_NAME = "ProgramColors";

		private static ProgramColors mInstance;

		// Back, fore and text back colours of day, dusk and night, in that order.
		private Color[] mColors = new Color[]
		{
			Color.White, Color.Black, Color.White,
			Color.FromArgb(64, 64, 64), Color.LightGray, Color.DimGray,
			Color.Black, Color.DarkRed, Color.Black
		};
		#endregion

		/// <summary>
		/// Raised by OnColorsChanged after colours were edited.
		/// </summary>
		public event EventHandler ColorsChanged;

		private ProgramColors()
		{
		}

		#region Properties
		/// <summary>
		/// The colours loaded at start.
		/// </summary>
		public static ProgramColors Instance
		{
			get { return mInstance; }
		}

		public Color BackColor { get { return mColors[ModeOffset]; } }
		public Color ForeColor { get { return mColors[ModeOffset + 1]; } }
		public Color TextBackColor { get { return mColors[ModeOffset + 2]; } }

		/// <summary>
		/// Text on a text background is drawn in the mode's fore colour.
		/// </summary>
		public Color TextForeColor { get { return ForeColor; } }

		public Color BackColor_Day { get { return mColors[0]; } set { mColors[0] = value; } }
		public Color ForeColor_Day { get { return mColors[1]; } set { mColors[1] = value; } }
		public Color TextBackColor_Day { get { return mColors[2]; } set { mColors[2] = value; } }
		public Color BackColor_Dusk { get { return mColors[3]; } set { mColors[3] = value; } }
		public Color ForeColor_Dusk { get { return mColors[4]; } set { mColors[4] = value; } }
		public Color TextBackColor_Dusk { get { return mColors[5]; } set { mColors[5] = value; } }
		public Color BackColor_Night { get { return mColors[6]; } set { mColors[6] = value; } }
		public Color ForeColor_Night { get { return mColors[7]; } set { mColors[7] = value; } }
		public Color TextBackColor_Night { get { return mColors[8]; } set { mColors[8] = value; } }

		/// <summary>
		/// Index of the current mode's set: the resource manager's colour mode (day before it is
		/// registered).
		/// </summary>
		private int ModeOffset
		{
			get
			{
				ResourceManager rm = ComponentToolbox.GetComponent("ResourceManager") as ResourceManager;
				return rm == null ? 0 : 3 * (int)rm.ColorMode;
			}
		}
		#endregion

		public void OnColorsChanged()
		{
			if (ColorsChanged != null)
				ColorsChanged(this, EventArgs.Empty);
		}

		#region Load and save
		/// <summary>
		/// The colours saved in the program state, or the defaults; becomes the Instance.
		/// </summary>
		public static ProgramColors OnLoad(ProgramState ps)
		{
			ProgramColors colors = new ProgramColors();
			int[] saved = ps[STATE_NAME] as int[];
			if (saved != null && saved.Length == colors.mColors.Length)
			{
				for (int i = 0; i < saved.Length; i++)
					colors.mColors[i] = Color.FromArgb(saved[i]);
			}
			mInstance = colors;
			return colors;
		}

		public void Save(ProgramState ps)
		{
			int[] saved = new int[mColors.Length];
			for (int i = 0; i < saved.Length; i++)
				saved[i] = mColors[i].ToArgb();
			ps[STATE_NAME] = saved;
		}
		#endregion
	}
}
