/*
 * Lets the user pick a destination either by typing a coordinate or by choosing a row from a
 * location list, then closes itself and moves the primary map view there. The two radio buttons
 * switch which input is active by flipping the enabled state of the coordinate box, the search
 * button and the list. The Goto button takes the coordinate path itself and otherwise hands over
 * to the list handler, which the Return key in the list also reaches. The Goto, list and key
 * handlers are virtual so a subclass can keep this layout and replace what submitting does.
 */
namespace AlreRo.Common.Interactive.Dialogs
{
	using System;
	using System.Drawing;
	using AlreRo.Common.Modeling;
	using System.Windows.Forms;
	using AlreRo.Components.Widgets.UpDown;
	using AlreRo.Common.Modeling.Orienteering;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Resources;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Interactive.Mapping.View;
	using AlreRo.Common.Interactive.Objects;
	using AlreRo.Common.Modeling.Mapping.View;
	using AlreRo.Common.Fundamental.Foundation;


	/// <summary>
	/// Dialog that moves the primary map view to a coordinate or a location.
	/// </summary>
	public class GoToDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;

		protected System.Windows.Forms.CheckBox mPlaceMarker;
		private System.Windows.Forms.TextBox textBox3;
		protected CoordinateUpDown mCoordinateUpDown;
		private System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		protected System.Windows.Forms.Button mGotoButton;

		private System.Windows.Forms.Button mSearchBtn;
		private System.Windows.Forms.TextBox mSearchTxtBox;
		private System.Windows.Forms.RadioButton mRadLoc;
		protected System.Windows.Forms.RadioButton mRadCoord;

		private System.Drawing.Font mGroupBoxFont;
		private System.Drawing.Font mLabelFont;
		private System.Drawing.Font mBoxFont;

		/// <summary>
		/// Constructor for the Dialog.
		/// </summary>
		public GoToDialog()
		{
			mGroupBoxFont = new Font("Microsoft Sans Serif", (float)7.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			mLabelFont	  = new Font("Microsoft Sans Serif", (float)7.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			mBoxFont	  = new Font("Microsoft Sans Serif", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));

			InitializeComponent();

			mPlaceMarker.Enabled = true;
			// Runs after InitializeComponent, so this colour replaces the one the designer code
			// gives the coordinate box.
			mCoordinateUpDown.BackColor = Color.FromArgb(138,169, 203);

			this.FormBorderStyle = FormBorderStyle.FixedDialog;

			// Clicking the search box selects Location, so typing a search never happens while the
			// Coordinate input is active.
			mSearchTxtBox.Click += new EventHandler(mSearchTxtBox_Click);

			ProjectAppearance.FormatForm(this);


		}// end of contructor

		/// <summary>
		/// Disposes the object.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}// end of Dispose

		/// <summary>
		/// Sets the coordinate value for the dialog
		/// </summary>
		/// <param name="c">Coordinate to use.</param>
		public void SetCoord(Coordinate c)
		{
			// Only the value changes; the coordinate box stays disabled until the Coordinate radio
			// button is chosen.
			this.mCoordinateUpDown.Value = c; 
		}// end of SetCoord

		/// <summary>
		/// Each read runs the binder action again, so the handlers below fetch the view several
		/// times rather than keeping one reference.
		/// </summary>
		private MapView Primary
		{
			get
			{
				return (MapView)Binder.ExecuteAction("Action.GetPrimaryView");
			}
		}//end of property

		/// <summary>
		/// Submit button handler.
		/// </summary>
		/// <param name="sender">Object that send the event.</param>
		/// <param name="e">System event args</param>
		protected virtual void button1_Click(object sender, System.EventArgs e)
		{
			// Coordinate mode navigates from the typed value; Location mode treats the click
			// exactly like choosing the selected list row.
			if (mRadCoord.Checked)
			{
				ViewManager vm = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
				Coordinate c = mCoordinateUpDown.Value.GetCoordinate();

				// The marker is built in every case but is added to the marker manager only when
				// Place Marker is checked.
				Marker m = new Marker();
				m.BitmapName = "mc_markers_16_star red";
				m.Name = "'Goto' Location";
				m.Coordinate = c;

				if (mPlaceMarker.Checked)
				{
					MarkerManager mm = (MarkerManager)ComponentToolbox.GetComponent("MarkerManager");
					mm.Add(m);
				}

				// Nothing after this reads the form's controls: the coordinate is already in a
				// local and the view is fetched anew.
				this.Close();
				
				vm.GoToLocation((IMapView)Primary, c);
				Primary.ViewState.Redraw(true);
			}
			else
				listView1_DoubleClick_1(sender, e);
		}//End of button1_Click
		#region Windows Form Designer
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GoToDialog));
			this.mCoordinateUpDown = new CoordinateUpDown();
			this.mPlaceMarker = new System.Windows.Forms.CheckBox();
			this.mGotoButton = new System.Windows.Forms.Button();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.mSearchBtn = new System.Windows.Forms.Button();
			this.mSearchTxtBox = new System.Windows.Forms.TextBox();
			this.mRadLoc = new System.Windows.Forms.RadioButton();
			this.mRadCoord = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			

			this.mCoordinateUpDown.Enabled = false;
			this.mCoordinateUpDown.BackColor = Color.FromArgb(202,206, 221);
			this.mCoordinateUpDown.BorderStyle = BorderStyle.Fixed3D;
			this.mCoordinateUpDown.InterceptArrowKeys = true;
			this.mCoordinateUpDown.Location = new System.Drawing.Point(16, 48);
			this.mCoordinateUpDown.Name = "mCoordinateUpDown";
			this.mCoordinateUpDown.ReadOnly = false;
			this.mCoordinateUpDown.ShowUpDownButtons = true;
			this.mCoordinateUpDown.Size = new System.Drawing.Size(304, 20);
			this.mCoordinateUpDown.TabIndex = 0;
			this.mCoordinateUpDown.Text = "00\x00B0 00' 00\" N, 000\x00B0 00' 00\" E";
			this.mCoordinateUpDown.TextAlign = HorizontalAlignment.Left;
			this.mCoordinateUpDown.UpDownAlign = LeftRightAlignment.Right;

			this.mPlaceMarker.Checked = true; 
			this.mPlaceMarker.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPlaceMarker.Location = new System.Drawing.Point(8, 296);
			this.mPlaceMarker.Name = "mPlaceMarker";
			this.mPlaceMarker.Size = new System.Drawing.Size(90, 24);
			this.mPlaceMarker.TabIndex = 22;
			this.mPlaceMarker.Text = "Place Marker";
			this.mPlaceMarker.CheckedChanged += new EventHandler(mPlaceMarker_CheckedChanged); 
			
			this.mGotoButton.BackColor = System.Drawing.SystemColors.Control;
			this.mGotoButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mGotoButton.Location = new System.Drawing.Point(256, 296);
			this.mGotoButton.Name = "mGotoButton";
			this.mGotoButton.Size = new System.Drawing.Size(80, 24);
			this.mGotoButton.TabIndex = 1;
			this.mGotoButton.Text = "Goto";
			this.mGotoButton.Click += new System.EventHandler(this.button1_Click);
			
			//
			// textBox3
			// 
			this.textBox3.Location = new System.Drawing.Point(0, 0);
			this.textBox3.Name = "textBox3";
			this.textBox3.TabIndex = 0;
			this.textBox3.Text = "";
			//
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.listView1);
			this.groupBox1.Controls.Add(this.mSearchBtn);
			this.groupBox1.Controls.Add(this.mSearchTxtBox);
			this.groupBox1.Controls.Add(this.mRadLoc);
			this.groupBox1.Controls.Add(this.mRadCoord);
			this.groupBox1.Controls.Add(this.mCoordinateUpDown);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(328, 280);
			this.groupBox1.TabIndex = 23;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Destination";
			
			//
			// listView1
			//
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1,
																						this.columnHeader2,
																						this.columnHeader3});

			this.listView1.Enabled = true;
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(16, 152);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(296, 120);
			this.listView1.TabIndex = 9;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			this.listView1.DoubleClick += new EventHandler(listView1_DoubleClick_1);
			//
			// columnHeader1
			// 
			
			this.columnHeader1.Text = "Name";
			this.columnHeader1.Width = 131;
			//
			// columnHeader2
			//

			this.columnHeader2.Text = "Latitude";
			this.columnHeader2.Width = 50;
			//
			// columnHeader3
			// 
			
			this.columnHeader3.Text = "Longitude";
			this.columnHeader3.Width = 94;
			//
			// mSearchBtn
			//

			this.mSearchBtn.BackColor = System.Drawing.SystemColors.Control;
			this.mSearchBtn.Enabled = true;
			this.mSearchBtn.Location = new System.Drawing.Point(240, 120);
			this.mSearchBtn.Name = "mSearchBtn";
			this.mSearchBtn.Size = new System.Drawing.Size(72, 24);
			this.mSearchBtn.TabIndex = 8;
			this.mSearchBtn.Text = "Search";
			this.mSearchBtn.Click += new System.EventHandler(this.mSearchBtn_Click);
			
			this.mSearchTxtBox.Location = new System.Drawing.Point(16, 120);
			this.mSearchTxtBox.Name = "mSearchTxtBox";
			this.mSearchTxtBox.Size = new System.Drawing.Size(184, 20);
			this.mSearchTxtBox.TabIndex = 7;
			this.mSearchTxtBox.Text = "";
			this.mSearchTxtBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mSearchTxtBox_KeyDown);
			// 
			// mRadLoc
			// 
			this.mRadLoc.Checked = true;
			this.mRadLoc.Location = new System.Drawing.Point(16, 88);
			this.mRadLoc.Name = "mRadLoc";
			this.mRadLoc.TabIndex = 2;
			this.mRadLoc.Text = "Location";
			//
			// mRadCoord
			//
			this.mRadCoord.Location = new System.Drawing.Point(16, 24);
			this.mRadCoord.Name = "mRadCoord";
			this.mRadCoord.TabIndex = 1;
			this.mRadCoord.TabStop = true;
			this.mRadCoord.Text = "Coordinate";
			this.mRadCoord.CheckedChanged += new System.EventHandler(this.mRadCoord_CheckedChanged);
			// 
			// GoToDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = Color.FromArgb(202,206, 221);
			this.ClientSize = new System.Drawing.Size(344, 326);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.mPlaceMarker);
			this.Controls.Add(this.mGotoButton);
			this.Name = "GoToDialog";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Goto Location";
			this.Load += new System.EventHandler(this.GoToDialog_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private void GoToDialog_Load(object sender, System.EventArgs e)
		{

		}
		#endregion
		#region "Event Handlers"

		private void mSearchBtn_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			listView1.Items.Clear();
			string s = mSearchTxtBox.Text.Trim().ToLower();

			ResourceManager rm   = (ResourceManager)ComponentToolbox.GetComponent("ResourceManager");
			listView1.SmallImageList =  new ImageList();
			listView1.SmallImageList.Images.Add(rm.LoadImage("mc_markers_16_geolocation.bmp"));
			listView1.SmallImageList.Images.Add(rm.LoadImage("mc_markers_16_marina.bmp"));
			listView1.SmallImageList.Images.Add(rm.LoadImage("mc_markers_16_photo.bmp"));

			// An empty result gets a red placeholder row, which the list handler recognises by its
			// text prefix and ignores.
			if (listView1.Items.Count == 0)
			{
				listView1.Items.Add("No Locations Found...").ForeColor = Color.Red;
			}
			this.Cursor = Cursors.Default;
		}// end of mSearchBtn_Click

		private void mRadCoord_CheckedChanged(object sender, System.EventArgs e)
		{
			// Toggling works only because CheckedChanged fires on both checking and unchecking
			// mRadCoord. From the start state (box off, search and list on), choosing Coordinate
			// gives box on, search and list off, and choosing Location flips them back.
			this.mCoordinateUpDown.Enabled = !this.mCoordinateUpDown.Enabled;
			this.mSearchBtn.Enabled = !this.mSearchBtn.Enabled;
			this.listView1.Enabled = !this.listView1.Enabled;

			// Switching modes drops any earlier search text and results.
			mSearchTxtBox.Clear();
			this.listView1.Items.Clear();

		}// end of mRadCoord_CheckedChanged

		private void mSearchTxtBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				mSearchBtn_Click(sender, EventArgs.Empty);
			}
		}// end of mSearchTxtBox_KeyDown

		protected virtual void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				listView1_DoubleClick_1(sender, EventArgs.Empty);
			}
		}// end of listView1_KeyDown

		/// <summary>
		/// Column 1 is read as latitude and column 2 as longitude. Double.Parse throws if either
		/// cell is not a number in the current culture.
		/// </summary>
		protected virtual void listView1_DoubleClick_1(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedItems.Count == 0)
				return;

			if (listView1.SelectedItems[0].Text.StartsWith("No Locations Found") == true)
				return;

			string Name = this.listView1.SelectedItems[0].SubItems[0].Text;
			string Lat = this.listView1.SelectedItems[0].SubItems[1].Text;
			string Long = this.listView1.SelectedItems[0].SubItems[2].Text;
			
			Marker m = new Marker();
			m.Name = Name;
			m.Coordinate = new Coordinate(Double.Parse(Lat), Double.Parse(Long));
			
			MapManager mgr = AlreRo.Application.Actions.ActionHelpers.MapManager;

			this.Close();

			ViewManager vm = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
			vm.GoToLocation((IMapView)Primary, m);
			Primary.ViewState.Redraw(true);

			// If the view is not already in multiple-chart mode, it is switched into that mode at
			// its current scale and centre.
			if (!Primary.InMultipleChartMode)
			{
				mgr.SetMultipleChartMode((IMapView)Primary, Primary.ViewState.MetersPerPixel, (ICoordinate)Primary.ViewState.CenterCoordinate);
			}
			Primary.ViewState.InvokeModified();

			if (m != null)
			{
				Coordinate coordinate = new Coordinate(m.Coordinate);
				Primary.ViewState.Zoom(coordinate);
			}
		}// end of listView1_DoubleClick
		

		/// <summary>
		/// If Coordinate was checked, this unchecks it and fires mRadCoord_CheckedChanged, which
		/// also clears this text box.
		/// </summary>
		private void mSearchTxtBox_Click(object sender, EventArgs e)
		{
			mRadLoc.Checked = true;
		}// end of mSearchTxtBox_Click

		private void mPlaceMarker_CheckedChanged(object sender, EventArgs e)
		{
		}
		#endregion
	}// End of GoToDialog
	
}// End of AlreRo.Common.Interactive.Dialogs
