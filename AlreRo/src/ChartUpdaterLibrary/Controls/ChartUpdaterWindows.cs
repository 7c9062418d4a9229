using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.ChartUpdaterLibrary.Classes;

namespace AlreRo.ChartUpdaterLibrary.Controls
{
	/// <summary>
	/// The chart updater's windows (Chart Updater menu): a table (download history, CHS charts)
	/// and the general settings (chart source and the chart-update server's address).
	/// </summary>
	public sealed class ChartUpdaterWindows
	{
		private ChartUpdaterWindows()
		{
		}

		/// <summary>Shows a table, read only, until closed.</summary>
		public static void ShowTable(string title, DataTable table)
		{
			using (Form form = new Form())
			{
				DataGridView grid = new DataGridView();
				grid.Dock = DockStyle.Fill;
				grid.ReadOnly = true;
				grid.AllowUserToAddRows = false;
				grid.DataSource = table;
				form.Text = title;
				form.Size = new Size(600, 400);
				form.Controls.Add(grid);
				form.ShowDialog();
			}
		}

		/// <summary>
		/// Lets the user choose the chart source and the server's address; OK applies them. True
		/// when applied.
		/// </summary>
		public static bool ShowSettings(ChartUpdaterMainControl chartUpdater)
		{
			using (Form form = new Form())
			{
				ComboBox source = new ComboBox();
				source.DropDownStyle = ComboBoxStyle.DropDownList;
				source.Items.AddRange(new object[] { ChartSource.ChartUpdater, ChartSource.RNC, ChartSource.Army, ChartSource.CHS });
				source.SelectedItem = chartUpdater.CurrentChartSource;
				source.SetBounds(110, 12, 250, 21);
				TextBox server = new TextBox();
				server.Text = ChartUpdaterGlobals.ServerUrl;
				server.SetBounds(110, 42, 250, 21);
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(204, 76, 75, 23);
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(285, 76, 75, 23);
				Label sourceLabel = new Label();
				sourceLabel.Text = "Chart source:";
				sourceLabel.SetBounds(12, 15, 95, 18);
				Label serverLabel = new Label();
				serverLabel.Text = "Update server:";
				serverLabel.SetBounds(12, 45, 95, 18);
				form.Controls.AddRange(new Control[] { sourceLabel, source, serverLabel, server, ok, cancel });
				form.Text = "Chart Updater Settings";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.ClientSize = new Size(372, 110);
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				if (form.ShowDialog() != DialogResult.OK)
					return false;
				ChartUpdaterGlobals.ServerUrl = server.Text.Trim();
				chartUpdater.SetCurrentChartSource((ChartSource)source.SelectedItem);
				return true;
			}
		}
	}
}
