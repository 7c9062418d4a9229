/*
 * A Windows Forms dialog where the user picks a map coordinate, can drop a named marker there, and
 * moves the focused map view to it. The constructor adds a coordinate up-down control to the group
 * box and fills it with the focused view's center. It also hooks the group box layout so that
 * control is placed and stretched. Pressing Goto or Enter reads the coordinate, adds a marker if
 * the checkbox is checked, closes the form, then pans and redraws the focused view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Components.Widgets.UpDown;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Dialogs.Inputs
{
	public class GotoCoordinate : System.Windows.Forms.Form
	{
		public GotoCoordinate()
		{
			InitializeComponent();
			mCoordinateUpDown = new CoordinateUpDown();
			mCoordinateUpDown.TabIndex = 1;
			groupBox1.Controls.Add(mCoordinateUpDown);
			// PerformLayout runs groupBox1_Layout at once, so the up-down control has its position
			// and width before the form is first shown.
			groupBox1.Layout += new LayoutEventHandler (this.groupBox1_Layout);
			groupBox1.PerformLayout();
			// The focused view comes from a named binder action, and the cast requires that action
			// to return a MapView.
			MapView mv = (MapView)Binder.ExecuteAction("Action.GetFocusedView");
			mCoordinateUpDown.Value = (ICoordinate)mv.ViewState.CenterCoordinate;
			mPlaceMarker.Enabled = true;
			mCoordinateUpDown.BackColor = Color.FromArgb(138,169,203);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			ProjectAppearance.FormatForm(this);
		}

		private void FormatDialog()
		{
			Name = "GotoCoordinateDialog";
			this.Text = "Goto Coordinate";
			mGotoButton.Text = "Goto";
			mGotoButton.Left = 60;
			mGotoButton.Width = 100;
			mPlaceMarker.Visible = true;
			mPlaceMarker.Text = "Go To Location";
			mPlaceMarker.Location = new Point(62,158);
			mPlaceMarker.Width = 100;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mPlaceMarker = new System.Windows.Forms.CheckBox();
			this.mGotoButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.mNameBox = new System.Windows.Forms.TextBox();
			this.mNameLabel = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mPlaceMarker
			// 
			this.mPlaceMarker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mPlaceMarker.Checked = true;
			this.mPlaceMarker.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mPlaceMarker.Location = new System.Drawing.Point(8, 48);
			this.mPlaceMarker.Name = "mPlaceMarker";
			this.mPlaceMarker.Size = new System.Drawing.Size(90, 24);
			this.mPlaceMarker.TabIndex = 22;
			this.mPlaceMarker.Text = "Place Marker";
			this.mPlaceMarker.CheckedChanged += new System.EventHandler(this.mPlaceMarker_CheckedChanged);
			// 
			// mGotoButton
			// 
			this.mGotoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mGotoButton.BackColor = System.Drawing.SystemColors.Control;
			this.mGotoButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mGotoButton.Location = new System.Drawing.Point(136, 128);
			this.mGotoButton.Name = "mGotoButton";
			this.mGotoButton.Size = new System.Drawing.Size(80, 24);
			this.mGotoButton.TabIndex = 24;
			this.mGotoButton.Text = "Goto";
			this.mGotoButton.Click += new System.EventHandler(this.button1_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.mNameBox);
			this.groupBox1.Controls.Add(this.mNameLabel);
			this.groupBox1.Controls.Add(this.mPlaceMarker);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(208, 112);
			this.groupBox1.TabIndex = 23;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Destination";
			// 
			// mNameBox
			// 
			this.mNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mNameBox.Location = new System.Drawing.Point(48, 80);
			this.mNameBox.Name = "mNameBox";
			this.mNameBox.Size = new System.Drawing.Size(144, 20);
			this.mNameBox.TabIndex = 2;
			this.mNameBox.Text = "";
			// 
			// mNameLabel
			// 
			this.mNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mNameLabel.Location = new System.Drawing.Point(8, 80);
			this.mNameLabel.Name = "mNameLabel";
			this.mNameLabel.Size = new System.Drawing.Size(40, 23);
			this.mNameLabel.TabIndex = 1;
			this.mNameLabel.Text = "Name:";
			// 
			// GotoCoordinate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(206)), ((System.Byte)(221)));
			this.ClientSize = new System.Drawing.Size(224, 166);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.mGotoButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GotoCoordinate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Goto Coordinate";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void groupBox1_Layout (object sender, LayoutEventArgs e)
		{
			mCoordinateUpDown.Location = new Point(10,20);
			// The 20 pixels leave a 10-pixel margin on each side, matching the x offset of 10.
			// With the designer width of 208, the control is 188 wide.
			mCoordinateUpDown.Width = groupBox1.Width - 20;
		}
	


		Font mGroupBoxFont = new Font("Microsoft Sans Serif", 7.25F, FontStyle.Regular, GraphicsUnit.Point, System.Byte.MinValue);
		Font mLabelFont = new Font("Microsoft Sans Serif", 7.25F, FontStyle.Regular, GraphicsUnit.Point, System.Byte.MinValue);
		Font mBoxFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, System.Byte.MinValue);
		protected CheckBox mPlaceMarker;
		private System.ComponentModel.Container components;
		private GroupBox groupBox1;
		private Label mNameLabel;
		private TextBox mNameBox;
		protected Button mGotoButton;
		CoordinateUpDown mCoordinateUpDown;

		public void SetCoord (Coordinate c)
		{
			mCoordinateUpDown.Value = c as ICoordinate;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Focus goes to the coordinate control so that keyboard input lands there as soon as
			// the dialog opens.
			bool success = mCoordinateUpDown.Focus();
			base.OnLoad (e);
		}

		//Overrides to accomodate Enter as shortcut key for OK
		protected override bool ProcessDialogKey (Keys keyData)
		{
			// Base handling runs first and its result is returned unchanged; Enter runs the Goto
			// logic here unless base handling already clicked a focused button, and Escape closes
			// the form.
			bool b = base.ProcessDialogKey(keyData);
			if (!b && (keyData == Keys.Enter || keyData == Keys.Return))
			{
				this.button1_Click(this, EventArgs.Empty);
			}
			if (keyData == Keys.Escape)
			{
				this.Close();
			}
			return b;
		}


		protected virtual void button1_Click (object sender, System.EventArgs e)
		{
			Coordinate c = (Coordinate)mCoordinateUpDown.Value.GetCoordinate();
			Marker l = new Marker();
			l.BitmapName = "mc_markers_16_star red";
			// An empty name box gives the marker a default label instead of a blank name.
			if (mNameBox.Text == "")
			{
				l.Name = "'Goto' Location";
			}
			else
			{
				l.Name = mNameBox.Text;
			}
			l.Coordinate = c;
			// The marker is always built, but it reaches the marker manager only when the checkbox
			// is checked.
			if (mPlaceMarker.Checked == true)
				((MarkerManager)ComponentToolbox.GetComponent("MarkerManager")).Add((object)l);
			// The form closes before navigation, and the focused view is then looked up again to
			// pan and redraw it.
			Close();
			MapView mv = (MapView)Binder.ExecuteAction("Action.GetFocusedView");
			((ViewManager)ComponentToolbox.GetComponent("ViewManager")).GoToLocation(mv, (ICoordinate)c);
			mv.ViewState.Redraw(true);
		}

		private void mPlaceMarker_CheckedChanged(object sender, System.EventArgs e)
		{
			// Clearing the box on every toggle means a name typed earlier never carries over. The
			// box is disabled whenever no marker will be placed.
			mNameBox.Clear();
			mNameBox.Enabled = mPlaceMarker.Checked;
		}
	}
}
