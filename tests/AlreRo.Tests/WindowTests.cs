using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Application.Profiles;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using AlreRo.Common.Fundamental.Actions;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Products.MapCruiser.Application;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The main window on its layouts, in a profile of its own (as the profile the start opened;
	/// the profile dialogs and the layout list window are WPF, so tabs are only added here).
	/// </summary>
	[Collection("Profiles")]
	public class WindowTests : StartFixture
	{
		// A field initializer runs before the start (the base constructor) reads the folder.
		private readonly string mAside = MoveProfilesAside();
		// The shipped layouts open, not the copies an earlier run saved.
		private readonly string mLayoutsAside = MoveAside(ProductInfo.LayoutsPath);
		private readonly string mProfile = "Test";

		public WindowTests()
		{
			ProfileManager profiles = (ProfileManager)ComponentToolbox.GetComponent("ProfileManager");
			typeof(ProfileManager).GetProperty("ProfileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(profiles, mProfile);
			Directory.CreateDirectory(ProfileFolder);
		}

		private string ProfileFolder
		{
			get { return Path.Combine(ProductInfo.ProfilesPath, mProfile); }
		}

		public override void Dispose()
		{
			base.Dispose();
			// The alarm list no cell shows at the end is not disposed with the window: a later test's gets made anew.
			AlarmListDisplay.Create.Dispose();
			RestoreProfiles(mAside);
			string layouts = ProductInfo.LayoutsPath;   // (the property makes the folder again)
			Directory.Delete(layouts, true);
			Directory.Move(mLayoutsAside, layouts);
		}

		private static string MoveAside(string folder)
		{
			Directory.Move(folder, folder + ".test-aside");
			return folder + ".test-aside";
		}

		/// <summary>The start's window, activated as the user's first click makes it.</summary>
		private LayoutController OpenWindow()
		{
			LayoutController window = mLayouts.NewWindow(true, true, false, true);
			typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { EventArgs.Empty });
			return window;
		}

		/// <summary>
		/// Start: the window opens on the default layout with its menu, toolbar and status bar (the
		/// layout's toolbar item is the main toolbar, shown on the window's strip, and its alarm list); a layout cloned
		/// into the profile is switched away from (saved first) and back (to its saved copy), and renamed; a layout file is imported
		/// into the profile; Ctrl+N opens a second window.
		/// </summary>
		[Fact]
		public void MainWindow_OpensOnTheDefaultLayout_ClonesSwitchesAndImportsLayouts()
		{
			LayoutController window = OpenWindow();

			Assert.Equal("Planning", Path.GetFileNameWithoutExtension(window.Layout.Name));
			Assert.Equal("&Layouts", window.Form.Menu.MenuItems[6].Text);
			Assert.IsType<WPFToolbarWrapper>(window.Form.Controls[window.Form.Controls.Count - 1]);
			Assert.Equal(window.Form.ClientSize.Height, window.Form.Controls[1].Bottom);
			Assert.NotEmpty(window.Form.Controls[0].Controls);
			BCToolbar toolbar = BCToolbar.MainToolbar;
			Assert.Same(toolbar, window.FindControl("Custom.Toolbar"));
			Assert.Same(window.Form.Controls[window.Form.Controls.Count - 1], toolbar.Parent);
			Assert.IsType<AlarmListDisplay>(window.FindControl("Custom.Panels.AlarmList"));

			Assert.True(window.CloneLayout("Planning"));
			string copy = window.Layout.Name;
			Assert.Equal(Path.GetFullPath(ProfileFolder), Path.GetFullPath(Path.GetDirectoryName(copy)));
			Assert.Equal(new[] { 0, 1 }, Array.ConvertAll(mLayouts.AvailableLayouts, e => e.Index));   // tab order
			Assert.False(window.RenameLayout("Planning", "Other"));   // a shipped layout keeps its name
			// Planning as the user saved it, without its alarm list: back on it, alarms may pop up.
			string planning = Path.Combine(ProductInfo.LayoutsPath, "Planning.nsl");
			File.WriteAllLines(planning, Array.FindAll(File.ReadAllLines(planning), l => !l.Contains("item=\"AlarmList\"")));
			Assert.True(window.NextLayout());
			Assert.Equal("Planning", Path.GetFileNameWithoutExtension(window.Layout.Name));
			Assert.True(ComponentToolbox.Lookup<AlreRo.Common.Modeling.Orienteering.Alarms.AlarmManager>().AllowAlarmDialogPopUpToggle);
			Assert.True(File.Exists(copy));
			System.Windows.Forms.Application.DoEvents();
			Assert.Same(window.Form.Controls[window.Form.Controls.Count - 1], toolbar.Parent);
			// The tab not on screen is renamed; the window keeps its layout.
			Assert.True(window.RenameLayout(Path.GetFileNameWithoutExtension(copy), "Renamed"));
			Assert.Equal("Planning", Path.GetFileNameWithoutExtension(window.Layout.Name));
			Assert.True(File.Exists(Path.Combine(ProfileFolder, "Renamed.nsl")));
			Assert.True(mLayouts.HasLayout("Renamed"));

			string file = Path.Combine(mDir, "Two.nsl");
			File.Copy(Path.Combine(ProductInfo.DefaultLayoutsPath, "Planning.nsl"), file);
			bool replace = false, applyToAll = false;
			Assert.True(mLayouts.ImportLayout(file, ref replace, ref applyToAll, false));
			Assert.True(File.Exists(Path.Combine(ProfileFolder, "Two.nsl")));
			Assert.True(mLayouts.HasLayout("Two"));
			Assert.Equal(3, mLayouts.AvailableLayouts.Length);

			// The layouts' state is saved per profile in LayoutsState.xml and read back.
			BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
			ProfileManager profiles = (ProfileManager)ComponentToolbox.GetComponent("ProfileManager");
			mLayouts.GetLayoutElement("Two").Locked = true;
			typeof(ProfileManager).GetMethod("SaveLayouts", hidden).Invoke(profiles, null);
			mLayouts.GetLayoutElement("Two").Locked = false;
			new ProfileManager();                                       // the next start reads the file
			typeof(ProfileManager).GetMethod("LoadLayouts", hidden).Invoke(profiles, null);
			Assert.True(mLayouts.IsLocked("Two"));
			Assert.False(mLayouts.IsLocked("Planning"));

			Assert.True(Binder.GetAction("Action.NEWWINDOW").Execute(null, ActionEventArgs.Empty));
			Assert.Equal(2, mLayouts.WindowCount);
		}
	}
}
