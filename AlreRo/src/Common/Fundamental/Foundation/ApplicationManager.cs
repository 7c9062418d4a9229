using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Utility;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// The program's state as a whole: starting up or shutting down, its windows, the data
	/// source of each chart view, and the dialogs bound by [DialogBinder] names.
	/// </summary>
	public sealed class ApplicationManager
	{
		#region Delegates and events
		public delegate void DataSourceHandler(string source);

		/// <summary>
		/// Raised with the new source when the primary view changes its chart data source.
		/// </summary>
		public static event DataSourceHandler PrimaryDataSourceChanged;

		/// <summary>
		/// Raised with the new source when the secondary view changes its chart data source.
		/// </summary>
		public static event DataSourceHandler SecondaryDataSourceChanged;
		#endregion

		#region Fields
		private const string NAV_MANAGER_DIALOG = "Binder.Dialogs.NavManager";

		private static bool mStartingUp;
		private static bool mShuttingDown;
		private static string mPrimaryDataSource = "Default";
		private static string mSecondaryDataSource = "Default";
		private static Form[] mForms = new Form[0];
		private static Form mActiveForm;
		private static Form mNavManagerForm;
		private static ProgramState mProgramState;
		#endregion

		private ApplicationManager()
		{
		}

		#region Properties
		public static bool StartingUp
		{
			get { return mStartingUp; }
			set { mStartingUp = value; }
		}

		public static bool ShuttingDown
		{
			get { return mShuttingDown; }
			set { mShuttingDown = value; }
		}

		/// <summary>
		/// The chart data source of the primary view ("Default" or "ZenriTixMax").
		/// </summary>
		public static string PrimaryDataSource
		{
			get { return mPrimaryDataSource; }
			set
			{
				if (mPrimaryDataSource == value)
					return;
				mPrimaryDataSource = value;
				if (mProgramState != null)
					mProgramState["PrimaryDataSource"] = value;
				if (PrimaryDataSourceChanged != null)
					PrimaryDataSourceChanged(value);
			}
		}

		/// <summary>
		/// The chart data source of the secondary view.
		/// </summary>
		public static string SecondaryDataSource
		{
			get { return mSecondaryDataSource; }
			set
			{
				if (mSecondaryDataSource == value)
					return;
				mSecondaryDataSource = value;
				if (mProgramState != null)
					mProgramState["SecondaryDataSource"] = value;
				if (SecondaryDataSourceChanged != null)
					SecondaryDataSourceChanged(value);
			}
		}

		/// <summary>
		/// The windows of the open layouts, the main window first.
		/// </summary>
		public static Form[] Forms
		{
			get { return mForms; }
			set { mForms = value == null ? new Form[0] : value; }
		}

		/// <summary>
		/// The main window: the first layout window.
		/// </summary>
		public static Form MainForm
		{
			get { return mForms.Length > 0 ? mForms[0] : null; }
		}

		/// <summary>
		/// The layout window last activated; the main window until one is.
		/// </summary>
		public static Form ActiveForm
		{
			get { return mActiveForm != null && !mActiveForm.IsDisposed ? mActiveForm : MainForm; }
			set { mActiveForm = value; }
		}
		#endregion

		/// <summary>
		/// Restores the views' data sources saved in the program state; later changes are
		/// written back to it.
		/// </summary>
		public static void OnLoad(ProgramState ps)
		{
			if (ps.Contains("PrimaryDataSource"))
				mPrimaryDataSource = (string)ps["PrimaryDataSource"];
			if (ps.Contains("SecondaryDataSource"))
				mSecondaryDataSource = (string)ps["SecondaryDataSource"];
			mProgramState = ps;
		}

		#region Dialogs
		/// <summary>
		/// Opens the program's help file.
		/// </summary>
		public static void ShowHelp()
		{
			Help.ShowHelp(ActiveForm, ProductInfo.HelpFile);
		}

		/// <summary>
		/// Shows the dialog bound to the name: its Control member gives the dialog, its Data
		/// member receives data, and the value of its Result member is returned (a modal window
		/// without one returns its DialogResult). A control that is no window is shown in a
		/// window of the binder's default size.
		/// </summary>
		public static object ShowDialog(string name, object data)
		{
			DialogBinderAttribute binder = Binder.GetBinder(name) as DialogBinderAttribute;
			if (binder == null)
			{
				ErrorLog.Add("ApplicationManager.ShowDialog", "No dialog is bound to " + name);
				return null;
			}

			object dialog = binder.Control != null ? GetMember(binder.Type, null, binder.Control) : Activator.CreateInstance(binder.Type, true);
			if (binder.Data != null)
				SetMember(dialog, binder.Data, data);

			if (!(dialog is Control))
				return ShowWindow(dialog, binder);

			Form form = ToForm(dialog as Control, binder);
			if (form == null)
				return null;
			if (binder.Modal)
			{
				DialogResult result = form.ShowDialog(ActiveForm);
				return binder.Result != null ? GetMember(binder.Type, dialog, binder.Result) : result;
			}
			form.Show(ActiveForm);
			return binder.Result != null ? GetMember(binder.Type, dialog, binder.Result) : null;
		}

		/// <summary>
		/// Shows a dialog that is a WPF window; kept apart so that WinForms dialogs open where
		/// WPF can't be loaded.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static object ShowWindow(object dialog, DialogBinderAttribute binder)
		{
			System.Windows.Window window = dialog as System.Windows.Window;
			if (window == null)
				return null;
			if (binder.Modal)
				window.ShowDialog();
			else
				window.Show();
			return binder.Result != null ? GetMember(binder.Type, dialog, binder.Result) : null;
		}

		/// <summary>
		/// Shows the navigation-object manager in its own window, or brings that window forward.
		/// </summary>
		public static void ShowNavManager()
		{
			if (mNavManagerForm != null && !mNavManagerForm.IsDisposed && mNavManagerForm.Visible)
			{
				mNavManagerForm.BringToFront();
				return;
			}
			DialogBinderAttribute binder = Binder.GetBinder(NAV_MANAGER_DIALOG) as DialogBinderAttribute;
			if (binder == null)
			{
				ErrorLog.Add("ApplicationManager.ShowNavManager", "No dialog is bound to " + NAV_MANAGER_DIALOG);
				return;
			}
			mNavManagerForm = ToForm(GetMember(binder.Type, null, binder.Control) as Control, binder);
			if (mNavManagerForm == null)
				return;
			mNavManagerForm.FormClosing += new FormClosingEventHandler(NavManagerForm_FormClosing);
			if (binder.Modal)
				mNavManagerForm.ShowDialog(ActiveForm);
			else
				mNavManagerForm.Show(ActiveForm);
		}

		/// <summary>
		/// Closes the navigation-object manager's window when it is open.
		/// </summary>
		public static void CloseNavManager()
		{
			if (mNavManagerForm != null && !mNavManagerForm.IsDisposed)
				mNavManagerForm.Close();
		}

		/// <summary>
		/// The manager is one instance for the program's life: its window lets go of it on
		/// closing so that the next window can hold it.
		/// </summary>
		private static void NavManagerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			Form form = (Form)sender;
			form.Controls.Clear();
			if (form == mNavManagerForm)
				mNavManagerForm = null;
		}

		private static Form ToForm(Control control, DialogBinderAttribute binder)
		{
			if (control == null)
				return null;
			Form form = control as Form;
			if (form != null)
				return form;

			form = new Form();
			form.Text = control.Text;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ShowInTaskbar = false;
			if (binder.DefaultWidth > 0 && binder.DefaultHeight > 0)
				form.ClientSize = new Size(binder.DefaultWidth, binder.DefaultHeight);
			control.Dock = DockStyle.Fill;
			form.Controls.Add(control);
			return form;
		}

		private static object GetMember(Type type, object target, string name)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			PropertyInfo property = type.GetProperty(name, flags);
			if (property != null)
				return property.GetValue(target, null);
			MethodInfo method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (method != null)
				return method.Invoke(target, null);
			throw new MissingMemberException(type.FullName, name);
		}

		private static void SetMember(object target, string name, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (property == null)
				throw new MissingMemberException(target.GetType().FullName, name);
			property.SetValue(target, value, null);
		}
		#endregion
	}
}
