using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The real-time info windows (registered as "RealTimeInfoManager"; Action.ShowQuickInfo opens
	/// one for the selected objects): each shows its objects' names and positions, read again
	/// every second, until the user or CloseAll (the main window closing) closes it.
	/// </summary>
	public class RealTimeInfoManager
	{
		#region Fields
		private ArrayList mWindows = new ArrayList();
		#endregion

		#region Methods
		/// <summary>Opens a window on the objects.</summary>
		public void OpenWindow(ISelectable[] objects)
		{
			Form window = new Form();
			Label text = new Label();
			text.Dock = DockStyle.Fill;
			text.Font = new Font(FontFamily.GenericSansSerif, 10);
			window.Controls.Add(text);
			window.Text = "Real Time Info";
			window.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			window.TopMost = true;
			window.Size = new Size(260, 60 + 20 * objects.Length);
			Timer timer = new Timer();
			timer.Interval = 1000;
			timer.Tick += delegate { text.Text = Describe(objects); };
			window.FormClosed += delegate
			{
				timer.Dispose();
				mWindows.Remove(window);
			};
			text.Text = Describe(objects);
			mWindows.Add(window);
			timer.Start();
			window.Show();
		}

		/// <summary>Closes every open window.</summary>
		public void CloseAll()
		{
			foreach (Form window in mWindows.ToArray())
				window.Close();
		}

		/// <summary>A line an object: its name and, for a shape, its (first) position, for an AIS ship where it is.</summary>
		private static string Describe(ISelectable[] objects)
		{
			StringBuilder text = new StringBuilder();
			foreach (ISelectable obj in objects)
			{
				ProjectedShape shape = obj as ProjectedShape;
				ShipInfo ship = obj as ShipInfo;
				text.Append(obj.Name);
				if (shape != null && shape.Count > 0)
					text.Append("  " + shape[0]);
				else if (ship != null && ship.Position != null)
					text.Append("  " + ship.Position);
				text.AppendLine();
			}
			return text.ToString();
		}
		#endregion
	}
}
