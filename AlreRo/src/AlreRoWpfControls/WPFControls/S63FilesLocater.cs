/*
 * Holds three strings (permit path, products path, user permit) in fields separate from the text
 * boxes. The constructor copies them from the component registered under ComponentName, LoadData
 * copies them into the boxes, and only OK_Click copies the box text back and registers this window
 * as the component. A caller must call LoadData before showing the window, since the constructor
 * leaves the boxes empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The S-63 permit file's and products file's locations and the user permit: made with the
	/// last ones set (the registered "S63FileLocater"'s, which the profile keeps); its window asks
	/// for them, and left with OK it becomes the registered locater.
	/// </summary>
	public class S63FilesLocater : Window
	{
		#region Data Area
		/// <summary>
		/// The same key is used to read the current locater and to register a new one, so both uses
		/// must stay identical.
		/// </summary>
		public const string ComponentName = "S63FileLocater";
		private TextBox mPermit = new TextBox();
		private TextBox mProducts = new TextBox();
		private TextBox mUserPermit = new TextBox();
		/// <summary>
		/// The properties read these fields, not the boxes, so text typed into the window is not
		/// visible through them until OK is pressed.
		/// </summary>
		private string mPermitAddress;
		private string mProductsAddress;
		private string mUserPermitText;
		#endregion

		#region Constructors
		public S63FilesLocater()
		{
			Title = "S-63 Permits";
			Width = 460;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			StackPanel panel = new StackPanel();
			panel.Margin = new Thickness(8);
			AddRow(panel, "Permit file (PERMIT.TXT):", mPermit, "Permit files|PERMIT.TXT|All files|*.*");
			AddRow(panel, "Products file (PRODUCTS.TXT):", mProducts, "Products files|PRODUCTS.TXT|All files|*.*");
			AddRow(panel, "User permit:", mUserPermit, null);

			panel.Children.Add(EnterTextControl.MakeOkCancelButtons(new RoutedEventHandler(OK_Click)));
			Content = panel;

			// When nothing is registered, or the registered object is not an S63FilesLocater, the
			// cast gives null and all three fields stay null.
			S63FilesLocater current = ComponentToolbox.GetComponent(ComponentName) as S63FilesLocater;
			if (current != null)
			{
				mPermitAddress = current.PermitAddress;
				mProductsAddress = current.ProductsAddress;
				mUserPermitText = current.UserPermit;
			}
		}
		#endregion

		#region Properties
		public string PermitAddress
		{
			get { return mPermitAddress; }
			set { mPermitAddress = value; }
		}

		public string ProductsAddress
		{
			get { return mProductsAddress; }
			set { mProductsAddress = value; }
		}

		public string UserPermit
		{
			get { return mUserPermitText; }
			set { mUserPermitText = value; }
		}
		#endregion

		#region Methods
		/// <summary>Puts the locations into the window's fields.</summary>
		public void LoadData()
		{
			mPermit.Text = mPermitAddress;
			mProducts.Text = mProductsAddress;
			mUserPermit.Text = mUserPermitText;
		}

		/// <summary>
		/// A null filter adds no browse button; the user-permit row is built this way and can only
		/// be typed into.
		/// </summary>
		private static void AddRow(Panel panel, string label, TextBox box, string filter)
		{
			TextBlock text = new TextBlock();
			text.Text = label;
			text.Margin = new Thickness(0, 4, 0, 2);
			panel.Children.Add(text);

			DockPanel row = new DockPanel();
			// The browse button is docked right and added before the box, so the box, as the last
			// child, stretches over the rest of the row.
			if (filter != null)
			{
				Button browse = new Button();
				browse.Content = "...";
				browse.Width = 30;
				browse.Margin = new Thickness(4, 0, 0, 0);
				browse.Click += delegate
				{
					OpenFileDialog dialog = new OpenFileDialog();
					dialog.Filter = filter;
					// The box text is replaced only when a file is actually chosen; a cancelled
					// dialog leaves it unchanged.
					if (dialog.ShowDialog() == true)
						box.Text = dialog.FileName;
				};
				DockPanel.SetDock(browse, Dock.Right);
				row.Children.Add(browse);
			}
			row.Children.Add(box);
			panel.Children.Add(row);
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			mPermitAddress = mPermit.Text;
			mProductsAddress = mProducts.Text;
			mUserPermitText = mUserPermit.Text;
			// This window instance itself becomes the registered component, so the next
			// S63FilesLocater constructed starts from these values.
			ComponentToolbox.RegisterComponent(ComponentName, this);
			DialogResult = true;
		}
		#endregion
	}
}
