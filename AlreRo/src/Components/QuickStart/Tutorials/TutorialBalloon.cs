using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Tutorials
{
	/// <summary>
	/// Raised by a balloon whose Cancel button was pressed.
	/// </summary>
	public delegate void CancelEvent(object sender);

	/// <summary>
	/// The balloon a tutorial step or the QuickStart shows: an icon, a bold title (Text), the
	/// message (Content) and, when ShowCancelButton, a button that cancels the tutorial. It only
	/// closes when AllowClose is set, or by itself after 10 seconds when Timeout is set; while it
	/// shows, the focus stays with FocusedControl.
	/// </summary>
	public class TutorialBalloon : Balloon
	{
		#region Data Area
		public event CancelEvent Cancelled;

		private PictureBox mIconBox;
		private Label mTitleLabel;
		private Label mContentLabel;
		private Button mCancelButton;
		private Timer mTimer;
		private Control mFocusedControl;
		private bool mAllowClose;
		private bool mTimeout;
		#endregion

		#region Constructor
		public TutorialBalloon()
		{
			mIconBox = new PictureBox();
			mIconBox.Size = new Size(32, 32);
			mIconBox.Dock = DockStyle.Left;

			mTitleLabel = new Label();
			mTitleLabel.Font = new Font("Arial", 10, FontStyle.Bold);
			mTitleLabel.Dock = DockStyle.Top;
			mTitleLabel.Height = 20;

			mContentLabel = new Label();
			mContentLabel.Dock = DockStyle.Fill;

			mCancelButton = new Button();
			mCancelButton.Text = "Cancel Tutorial";
			mCancelButton.Dock = DockStyle.Bottom;
			mCancelButton.Click += new EventHandler(mCancelButton_Click);

			mTimer = new Timer();
			mTimer.Interval = 10000;
			mTimer.Tick += new EventHandler(mTimer_Tick);

			ClientSize = new Size(280, 140);
			Controls.Add(mContentLabel);
			Controls.Add(mCancelButton);
			Controls.Add(mTitleLabel);
			Controls.Add(mIconBox);
		}
		#endregion

		#region Properties
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				if (mTitleLabel != null)
					mTitleLabel.Text = value;
			}
		}

		/// <summary>
		/// The message under the title.
		/// </summary>
		public string Content
		{
			get { return mContentLabel.Text; }
			set { mContentLabel.Text = value; }
		}

		public new Icon Icon
		{
			get { return base.Icon; }
			set
			{
				base.Icon = value;
				mIconBox.Image = value != null ? value.ToBitmap() : null;
			}
		}

		public bool ShowCancelButton
		{
			get { return mCancelButton.Visible; }
			set { mCancelButton.Visible = value; }
		}

		/// <summary>
		/// Whether the balloon closes by itself 10 seconds after it is shown.
		/// </summary>
		public bool Timeout
		{
			get { return mTimeout; }
			set { mTimeout = value; }
		}

		/// <summary>
		/// Whether Close closes the balloon; until then it stays up (Hide still ends it).
		/// </summary>
		public bool AllowClose
		{
			get { return mAllowClose; }
			set { mAllowClose = value; }
		}

		/// <summary>
		/// The control that keeps the focus while the balloon shows.
		/// </summary>
		public Control FocusedControl
		{
			get { return mFocusedControl; }
			set { mFocusedControl = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Tutorial steps close their balloon from other threads; the close runs on the balloon's.
		/// </summary>
		public new void Close()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(Close));
				return;
			}
			base.Close();
		}

		public new void Hide()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(Hide));
				return;
			}
			base.Hide();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (mTimeout)
				mTimer.Start();
			if (mFocusedControl != null && !mFocusedControl.IsDisposed)
				mFocusedControl.BeginInvoke(new MethodInvoker(delegate { mFocusedControl.Focus(); }));
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = !mAllowClose;
			base.OnClosing(e);
		}

		private void mTimer_Tick(object sender, EventArgs e)
		{
			mTimer.Stop();
			mAllowClose = true;
			Close();
		}

		private void mCancelButton_Click(object sender, EventArgs e)
		{
			if (Cancelled != null)
				Cancelled(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				mTimer.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
