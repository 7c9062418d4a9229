/*
 * A borderless rounded form that lists wizards in one tab and tutorials in another. Callers fill
 * it through Add, show it, and then read SelectedTask and ShowOnStartup. Clicking a list entry
 * copies that entry's Tag into mSelectedTask and closes the form. Closing with the Close button or
 * Escape leaves mSelectedTask unchanged. OnPaint draws the form's lower outline, a blue inner
 * rounded rectangle built in the constructor and a static icon that the nested Introduction label
 * also draws.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Components.Widgets;
using AlreRo.Components.QuickStart.Tutorials;
using System.Drawing.Drawing2D;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart
{
	public class QuickStartMenu : RoundedWhiteForm
	{
		/// <summary>
		/// The settings key name for the show-on-startup flag; nothing in this class reads it.
		/// </summary>
		public const string SHOWONSTARTUP_KEY = "ShowQuickStartOnStartup";

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The icon is loaded once per type and shared by every menu and every Introduction label.
		/// </summary>
		private static Bitmap mQuickStartIcon = ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).LoadImage("quickstart.quickstart.bmp");
		#region class members
		private CheckBox mShowOnStartupCheckbox;
		private Button mMoreButton;
		private Label mTopLabel;
		private Panel mLogo = new Panel();
		private Button mCloseButton;
		private Label mQuickStartLabel;
		private ArrayList mTaskList;
		private Task mSelectedTask;
		private IXLATORTabControl mTabs;
		private MenuListBox mTutorials;
		private MenuListBox mWizards;
		/// <summary>
		/// Only mMoreButton_Click reads or flips this flag, and the only thing it changes is that
		/// button's caption.
		/// </summary>
		private bool mShowOnlyRecent = false;
		private Introduction mIntroduction;
		/// <summary>
		/// The inner rounded rectangle is built once in the constructor, filled on every paint and
		/// disposed in Dispose.
		/// </summary>
		private GraphicsPath mBabyRoundRectPath;
		#endregion

		#region construction

		public QuickStartMenu()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			string crlf = Environment.NewLine;

			mTopLabel.Text = "Welcome to ";

			FormBorderStyle = FormBorderStyle.None;
			
			// Double buffering with user painting keeps the path fills in OnPaint from flickering.
			this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true );
			mTaskList = new ArrayList();			
			
			float cornerSize = 10;
			// ClientRectangle is already 520 by 550 here because InitializeComponent ran first.
			// After the -2 inflate the rectangle is (2, 2, 516, 546).
			RectangleF bigRect = ClientRectangle;
			bigRect.Inflate(-2,-2);
			// A 10-pixel corner radius gives 20 by 20 arc boxes.
			float cornerDia = cornerSize * 2;
			SizeF cornerSizeF = new SizeF(cornerDia, cornerDia);
			RectangleF curveRect = new RectangleF(bigRect.Location, cornerSizeF);

			// (2, 2, 516, 546) shrinks to (11, 102, 498, 346). The inner rectangle therefore spans
			// x 11 to 509 and y 102 to 448, behind the introduction text and the tabs.
			bigRect.Inflate(-9,-100);
			curveRect = new RectangleF(bigRect.Location, cornerSizeF);
			mBabyRoundRectPath = new GraphicsPath();

			// The arcs run clockwise: top-left from 180°, top-right from 270°, bottom-right from
			// 0° and bottom-left from 90°. Each arc box is moved to its corner before the arc is
			// added.
			mBabyRoundRectPath.AddArc( curveRect, 180, 90 );
			curveRect.X = bigRect.Right - cornerDia;
			mBabyRoundRectPath.AddArc( curveRect, 270, 90 );
			curveRect.Y = bigRect.Bottom - cornerDia;
			mBabyRoundRectPath.AddArc( curveRect, 0, 90 );
			curveRect.X = bigRect.Left;
			mBabyRoundRectPath.AddArc( curveRect, 90, 90 );
			mBabyRoundRectPath.CloseFigure();

			// The logo sits directly under the top label; a label at (24, 8) with height 23 puts
			// the logo at (24, 31).
			Point logoStart = mTopLabel.Location;
			logoStart.Y += mTopLabel.Height;
			mLogo.Location = logoStart;
			Image i = null;
			i = ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).LoadBitmap("quickstart_caption.bmp",true);
			// If the caption bitmap fails to load, the panel stays blank at a fixed 345 by 30 so
			// later positions still work.
			if( i != null)
			{
				mLogo.BackgroundImage = i;
				mLogo.Size = i.Size;
			}
			else
			{
				mLogo.Size = new Size(345, 30);
			}

			Controls.Add(mLogo);

			mQuickStartLabel = new Label();
			mQuickStartLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			// The label is placed 8 pixels below the logo's bottom edge.
			mQuickStartLabel.Location = new Point(60, mLogo.Bottom + 8);
			mQuickStartLabel.Name = "mQuickStartLabel";
			mQuickStartLabel.Size = new Size(352, 23);
			mQuickStartLabel.TabIndex = 4;
			mQuickStartLabel.Text = "QuickStart Menu";
			mQuickStartLabel.TextAlign = ContentAlignment.BottomLeft;
			this.Controls.Add(mQuickStartLabel);

			// This goes through the ForeColor override, which also recolors the checkbox
			// background and the close button text.
			ForeColor = ProjectAppearance.AdjustColor(Color.FromArgb(147, 147, 147), true);

			// This goes through the BackColor override, which pins the close button's color and
			// recolors the checkbox and tabs.
			BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;

			// Each new menu repeats this step on the shared static bitmap, using its top-left
			// pixel as the transparent color.
			mQuickStartIcon.MakeTransparent(mQuickStartIcon.GetPixel(0,0));
		}

		/// <summary>
		/// initializes the components of the form
		/// </summary>
		private void InitializeComponent()
		{
			this.mShowOnStartupCheckbox = new System.Windows.Forms.CheckBox();
			this.mMoreButton = new System.Windows.Forms.Button();
			this.mTopLabel = new System.Windows.Forms.Label();
			this.mCloseButton = new System.Windows.Forms.Button();
			this.mTabs = new IXLATORTabControl(false, false);
			this.mTutorials = new MenuListBox(new Size(376,296));
			this.mWizards = new MenuListBox(new Size(376,296));
			this.mIntroduction = new Introduction();
			this.SuspendLayout();

			this.mShowOnStartupCheckbox.Location = new System.Drawing.Point(30, 510);
			this.mShowOnStartupCheckbox.Name = "mShowOnStartupCheckbox";
			this.mShowOnStartupCheckbox.Size = new System.Drawing.Size(120, 24);
			this.mShowOnStartupCheckbox.TabIndex = 3;
			this.mShowOnStartupCheckbox.Text = "Show on startup";
			this.mMoreButton.Location = new System.Drawing.Point(296, 400);
			this.mMoreButton.Name = "mMoreButton";
			this.mMoreButton.Size = new System.Drawing.Size(104, 23);
			this.mMoreButton.TabIndex = 5;
			this.mMoreButton.TabStop = false;
			this.mMoreButton.Text = "Show All";
			this.mMoreButton.Visible = false;
			this.mMoreButton.Click += new System.EventHandler(this.mMoreButton_Click);

			this.mTopLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mTopLabel.Location = new System.Drawing.Point(24, 8);
			this.mTopLabel.Name = "mTopLabel";
			this.mTopLabel.Size = new System.Drawing.Size(352, 23);
			this.mTopLabel.TabIndex = 4;
			this.mTopLabel.Text = "Tutorials and Wizards";
			this.mTopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.mCloseButton.Location = new System.Drawing.Point(420, 510);
			this.mCloseButton.Name = "mCloseButton";
			this.mCloseButton.TabIndex = 1;
			this.mCloseButton.Text = "Close";
			this.mCloseButton.Click += new System.EventHandler(this.mCloseButton_Click);

			this.mTutorials.BackColor = System.Drawing.SystemColors.Window;
			this.mTutorials.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mTutorials.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.mTutorials.Location = new System.Drawing.Point(0, 0);
			this.mTutorials.Name = "mTutorials";
			this.mTutorials.Size = new System.Drawing.Size(376, 296);
			this.mTutorials.TabIndex = 7;
			this.mTutorials.Click += new System.EventHandler(this.mTutorials_Click);
			this.mTutorials.Dock = DockStyle.Fill;

			this.mWizards.BackColor = System.Drawing.SystemColors.Window;
			this.mWizards.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mWizards.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.mWizards.Location = new System.Drawing.Point(0, 0);
			this.mWizards.Name = "mWizards";
			this.mWizards.Size = new System.Drawing.Size(376, 296);
			this.mWizards.TabIndex = 8;
			this.mWizards.Click += new System.EventHandler(this.mWizards_Click);
			this.mWizards.Dock = DockStyle.Fill;

			this.mTabs.Location = new System.Drawing.Point(11, 200);
			this.mTabs.Size = new System.Drawing.Size(499, 300);

			this.mTabs.TabIndex = 2;
			IXLATORTabPage tutorialPage = new IXLATORTabPage("Tutorials");
			IXLATORTabPage wizardPage = new IXLATORTabPage("Wizards");
			tutorialPage.Controls.Add( this.mTutorials );
			wizardPage.Controls.Add( this.mWizards );
			int wizIndex = this.mTabs.TabPages.Add(wizardPage);
			this.mTabs.TabPages.Add(tutorialPage);
			
			this.mIntroduction.Location = new System.Drawing.Point(15, 110);
			this.mIntroduction.Name = "mIntroduction";
			this.mIntroduction.Size = new System.Drawing.Size(485, 100);
			this.mIntroduction.TabIndex = 6;
			this.mIntroduction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = Color.Magenta;
			this.ClientSize = new System.Drawing.Size(520, 550);
            this.ControlBox = false;
            this.Controls.Add(this.mTopLabel);
			this.Controls.Add(this.mTabs);
			this.Controls.Add(this.mIntroduction);
			this.Controls.Add(this.mCloseButton);
			this.Controls.Add(this.mMoreButton);
			this.Controls.Add(this.mShowOnStartupCheckbox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuickStartMenu";
			this.ShowInTaskbar = false;
            this.Text = "Wizards";
            this.Load += new System.EventHandler(this.QuickStartMenu_Load);
			this.ResumeLayout(false);

			KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(QuickStartMenu_KeyPress);
		}

		#endregion

		/// <summary>
		/// Gets or sets whether the menu shows widh startup
		/// </summary>
		public bool ShowOnStartup
		{
			get
			{
				return mShowOnStartupCheckbox.Checked;
			}
			set
			{
				mShowOnStartupCheckbox.Checked = value;
			}
		}

		/// <summary>
		/// Gets the tutorial or wizard that the user selected from the menu.
		/// Possible return types can be one of:
		/// Tutorials.Tutorial
		/// Wizards.Wizard
		/// </summary>
		public Task SelectedTask
		{
			get
			{
				// The value stays null until a list entry is clicked.
				return mSelectedTask;
			}
		}

		/// <summary>
		/// Method for adding tutorials and wizards to the menu
		/// If the task is a Wizards.Wizard, then AddWizard is called.
		/// If the task is a Tutorials.Tutorial, then AddTutorial is called.
		/// </summary>
		/// <param name="task"></param>
		public void Add(Task task)
		{
			// A task that is neither a Wizard nor a Tutorial is ignored without error.
			if (task is AlreRo.Components.QuickStart.Wizards.Wizard)
			{
				AddWizard(task);
			}
			else if ( task is AlreRo.Components.QuickStart.Tutorials.Tutorial)
			{
				AddTutorial(task);
			}

		}
		/// <summary>
		/// Method for adding tutorials to the menu.
		/// </summary>
		/// <param name="task"></param>
		public void AddTutorial(Task task)
		{
			// The true flag tells the MenuItemControl that the entry is a tutorial.
			AddToMenu(task, mTutorials, true);
		}
		/// <summary>
		/// Method for adding wizards to the menu
		/// </summary>
		/// <param name="task"></param>
		public void AddWizard(Task task)
		{
			AddToMenu(task, mWizards, false);
		}
		/// <summary>
		/// Property for the Foreground color of the controls.
		/// This also effects the border color.
		/// </summary>
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// The null checks let this setter run before InitializeComponent has created the
				// controls.
				if (mShowOnStartupCheckbox != null)
				{
					// The checkbox background takes the form's foreground color, the reverse of
					// the BackColor setter.
					mShowOnStartupCheckbox.BackColor = value;
				}				
				 base.ForeColor = value;
				if (mCloseButton != null)
				{
					// The close button's text color always comes from ProgramColors, whatever
					// value is passed.
					mCloseButton.ForeColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextForeColor;
				}
			}
		}

		/// <summary>
		/// Property for the background color of the controls.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// The close button's current color is read before the form color changes and then
				// assigned back. Setting it explicitly pins the button, so it no longer follows
				// the form's new background.
				Color old = Color.Empty;
				if (mCloseButton != null)
				{
					old= mCloseButton.BackColor;
				}
				if (mShowOnStartupCheckbox != null)
				{
					mShowOnStartupCheckbox.ForeColor = value;
				}
				base.BackColor = value;
				if (mCloseButton != null)
				{
					mCloseButton.BackColor = old;
				}
				if (mTabs != null)
				{
					// The tabs always get the fixed adjusted blue, regardless of value.
					mTabs.BackColor = ProjectAppearance.AdjustColor(Color.FromArgb(49, 83, 157), true);
				}

			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// The caller's smoothing mode is saved here and restored before the icon is drawn.
			SmoothingMode smooth = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			Region old = e.Graphics.Clip;

			// The clip keeps only the lower 60% of the form. At a height of 550 it starts at y 220
			// with height 330, so the outline fill and border appear only there.
			e.Graphics.Clip = new Region( new RectangleF(new PointF(0, Height*0.4f), new SizeF(Width, Height*0.6f)));
			
			using( SolidBrush foreBrush = new SolidBrush(ForeColor))
			{
				// ClientPath is filled in ForeColor and then outlined with a 5-pixel pen in
				// BackColor.
				e.Graphics.FillPath( foreBrush, ClientPath);
			}

			using( SolidBrush backBrush = new SolidBrush( BackColor) )
			{
				using( Pen backPen = new Pen( backBrush, 5))
				{
					e.Graphics.DrawPath(backPen, ClientPath);
				}
			}
			
			// The original clip is restored so the inner rectangle and the icon are drawn without
			// the lower-60% limit.
			e.Graphics.Clip = old;
			using( SolidBrush babyRoundBrush = new SolidBrush(ProjectAppearance.AdjustColor(Color.FromArgb(49, 83, 157), true)))
			{
				e.Graphics.FillPath(babyRoundBrush, mBabyRoundRectPath);
			}

			e.Graphics.SmoothingMode = smooth;

			Point loc = mLogo.Location;
			loc.Y += mLogo.Height;
			// The icon is drawn just below the logo, at the logo's left edge.
			e.Graphics.DrawImageUnscaled( mQuickStartIcon, loc);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// The path is disposed whether or not disposing is true.
			if (mBabyRoundRectPath != null)
			{
				mBabyRoundRectPath.Dispose();
			}
			base.Dispose (disposing);
		}

		private void AddToMenu(Task task, MenuListBox menu, bool isTutorial)
		{

			// The top-left pixel's color is made transparent on the bitmap that task.Bitmap
			// returns.
			Bitmap taskBitmap = task.Bitmap;
			taskBitmap.MakeTransparent(taskBitmap.GetPixel(0,0));

			// Invalid tasks are still listed, with the system error icon in place of their own
			// bitmap.
			if (task.IsValid == false)
			{
				taskBitmap = SystemIcons.Error.ToBitmap();
			}
			MenuItemControl taskItem = new MenuItemControl(taskBitmap,
				task.Name, task.Description, isTutorial);
			taskItem.IsValid = task.IsValid;
			taskItem.Parent = menu;
			// The Tag holds the task so the click handlers can return it as SelectedTask.
			taskItem.Tag = task;
			int index = menu.Items.Add(taskItem);
		}

		#region callbacks

		/// <summary>
		/// event callback for clicking on an item in the list control.	
		/// </summary>
		private void mTutorials_Click(object sender, EventArgs e)
		{
			// Clicks with no single selection, such as on empty space, are ignored.
			if (mTutorials.SelectedItems.Count != 1)
			{
				return;
			}
			
			int index = mTutorials.SelectedIndex;
			// The index is read first, then the selection is cleared to -1 before the form closes.
			mTutorials.SelectedIndex = -1;

			mSelectedTask = ((MenuItemControl)(mTutorials.Items[index])).Tag as Task;
			Close();
		}
		/// <summary>
		/// event callback for clicking on an item in the list control.	
		/// </summary>
		private void mWizards_Click(object sender, EventArgs e)
		{
			if (mWizards.SelectedItems.Count != 1)
			{
				return;
			}
			
			int index = mWizards.SelectedIndex;
			mWizards.SelectedIndex = -1;

			mSelectedTask = ((MenuItemControl)(mWizards.Items[index])).Tag as Task;
			Close();
		}
		/// <summary>
		/// event callback for pressing an ESC key during the quickstart menu.
		/// </summary>
		private void QuickStartMenu_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Escape closes the form without setting a selected task.
			if ((int)e.KeyChar == (int)Keys.Escape)
			{
				Close();
			}
		}
		/// <summary>
		/// event callback for toggleing between showing all tutorials and just recent tutorials
		/// </summary>
		private void mMoreButton_Click(object sender, EventArgs e)
		{
			// The new caption depends on the flag's value before it is flipped.
			if (mShowOnlyRecent)
			{
				mMoreButton.Text = "Show Recent";
			}
			else
			{
				mMoreButton.Text = "Show All";
			}
			mShowOnlyRecent = !mShowOnlyRecent;
		}
		/// <summary>
		/// event callback for close button
		/// </summary>
		private void mCloseButton_Click(object sender, EventArgs e)
		{
            Close();
		}

		#endregion

		private void QuickStartMenu_Load(object sender, EventArgs e)
		{
		
		}

		/// <summary>
		/// A transparent label holding the introduction text. It draws the shared icon into the
		/// blank space its last line leaves for it.
		/// </summary>
		private class Introduction : Label
		{
			public Introduction() : base()
			{
				this.SetStyle( ControlStyles.Opaque, false);
				this.BackColor = Color.Transparent;
				
				// The text color is the program's text background color.
				this.ForeColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;
				
				string crlf = Environment.NewLine;
                this.Text = "  • Wizards perform tasks for you (ex: Importing charts from your computer)" +
                    crlf + "  • Tutorials show you how various features work (ex: AIS)" +
                    crlf + crlf + "    You can access the Quick Start Menu anytime by clicking on              in top      menu bar.";
				this.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular, GraphicsUnit.Point, 0);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint (e);
				// The icon is drawn at (385, 50), inside the gap in the last line of text.
				e.Graphics.DrawImageUnscaled( mQuickStartIcon, 385, 50 );
			}
		}
	
	}
}
