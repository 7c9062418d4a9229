/*
 * Builds menu items, status-bar buttons and a toolbar the way the application does, each bound to
 * an action by name, and checks that running an action changes the shared options and the checked
 * or enabled state of every control bound to its group. The constructor sets up databases in a
 * temporary folder, loads the general options with the normal colour mode, registers them and adds
 * the binders of the actions assembly; Dispose closes the databases and deletes the folder. Names
 * that no action has are used to show that their controls end up disabled and that the toolbar
 * drops them.
 */
using System;
using System.IO;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using AlreRo.Application;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Components.Buttons;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;
using Xunit;
using Action = AlreRo.Common.Fundamental.Actions.Action;
using FormatterBinder = AlreRo.Common.Fundamental.Database.Formatter.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The main window's menu, toolbar and status-bar buttons: each finds its action by name and
	/// runs it; enabled and checked states follow the action.
	/// </summary>
	public class MenuTests : IDisposable
	{
		private readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly DatabaseManager mDatabases;
		private readonly Option mOptions;

		public MenuTests()
		{
			// As StartupManager: state, GeneralOptions registered, the program's binders read.
			FormatterBinder.Product = "Argus";
			FormatterBinder.Version = new Version(3, 3, 0, 758);
			FormatterBinder.AddAssembly(typeof(ProgramState).Assembly);
			mDatabases = new DatabaseManager(Path.Combine(mDir, "Argus.nsd"), Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			mDatabases.Open();
			mOptions = Option.Load(ProgramState.Initialize(mDatabases.Primary));
			// Each test starts in the normal mode, which is why Day is the checked mode at first.
			mOptions.ApplicationColorMode = ApplicationColorMode.Normal;
			// The tests read the colour mode back from this same instance after running actions.
			ComponentToolbox.RegisterComponent("GeneralOptions", mOptions);
			Binder.AddBinders(new[] { typeof(Action).Assembly });
		}

		public void Dispose()
		{
			mDatabases.Close();
			Directory.Delete(mDir, true);
		}

		[Fact]
		public void MainMenuItems_RunTheirActionByName_AndFollowItsState()
		{
			// As IXLATORMenu builds View > Color Mode and Edit > Undo.
			IXLATORToggleMenuItem day = new IXLATORToggleMenuItem(Binder.GetAction("Action.Day"), "Day", true);
			IXLATORToggleMenuItem night = new IXLATORToggleMenuItem(Binder.GetAction("Action.Night"), "Night", true);
			IXLATORTextMenuItem undo = new IXLATORTextMenuItem(Binder.GetAction("Action.Undo"), "&Undo");
			// A name no action has; the item is built anyway and stays disabled.
			IXLATORMenuItem unbound = new IXLATORMenuItem(Binder.GetAction("Action.NoSuchAction"), "None");
			Assert.True(day.Checked);

			night.PerformClick();

			// The Night menu item sets Night_2, whereas Dusk on the status bar sets Night.
			Assert.Equal(ApplicationColorMode.Night_2, mOptions.ApplicationColorMode);
			Assert.True(night.Checked);
			// Turning Night on clears Day, so toggles of one group follow each other.
			Assert.False(day.Checked);
			Assert.Equal("&Undo", undo.Text);
			// Undo is disabled when nothing has been done.
			Assert.False(undo.Enabled);
			Assert.False(unbound.Enabled);
		}

		[Fact]
		public void StatusBarButtons_RunTheirActionByName_AndShowWhichModeIsOn()
		{
			ToggleButton day = new ToggleButton();
			ToggleButton dusk = new ToggleButton();
			// The ToggleButtonAction objects are not kept, yet the buttons follow the action
			// afterwards, as the checks after Execute show.
			new ToggleButtonAction("Action.Day", day);
			new ToggleButtonAction("Action.Dusk", dusk);
			Assert.True(day.IsOn);

			// Execute is given the dusk button as sender and reports true.
			Assert.True(Binder.GetAction("Action.Dusk").Execute(dusk, ActionEventArgs.Empty));

			Assert.Equal(ApplicationColorMode.Night, mOptions.ApplicationColorMode);
			Assert.True(dusk.IsOn);
			Assert.False(day.IsOn);
			// An unbound name leaves its button disabled.
			BitmapButton unbound = new BitmapButton();
			new PushButtonAction("Action.NoSuchAction", unbound);
			Assert.False(unbound.Enabled);
		}

		[Fact]
		public void Toolbar_TakesTheProfilesOrder_AndKeepsOnlyKnownButtons()
		{
			ComponentToolbox.RegisterComponent("MainToolbar", new BCToolbar());
			BCToolbar toolbar = WPFToolbarWrapper.ToolBarInstance;

			// As ProfileManager loads the profile's ToolbarOrder.
			toolbar.CustomizeString = "Action.Print;-;Action.DisplayCategory.Base;Action.NoSuchAction";
			toolbar.ReorderCustomize();

			Assert.Equal(3, toolbar.Items.Length);
			Assert.Equal("Action.Print", toolbar.Items[0].CurrentButton.ActionName);
			Assert.IsType<Separator>(toolbar.Items[1].CurrentButton);
			MultiToolbarItem categories = Assert.IsType<MultiToolbarItem>(toolbar.Items[2]);
			// The display-category entry becomes a group of five buttons with Base as the current
			// one.
			Assert.Equal(5, categories.Buttons.Length);
			Assert.Equal("Action.DisplayCategory.Base", categories.CurrentButton.ActionName);
			Assert.Equal("Action.Print;-;Action.DisplayCategory.Base", toolbar.CustomizeString);
			// Looking a button up by action name gives back the base button of the first item.
			Assert.Same(toolbar.Items[0].CurrentButton.BaseButton, toolbar.GetToolbarButtonByAction("Action.Print"));

			// The group's button sets the S-57 display category, and the check follows.
			PLOptions presentation = new PLOptions();
			// Registered before the click, since the click sets the category on this registered
			// instance.
			ComponentToolbox.RegisterComponent("PLOptions", presentation);
			categories.CurrentButton.ToolbarItem_Click(null, ActionEventArgs.Empty);
			Assert.Equal(PresentationLibrary.DisplayCategory.Base, presentation.DisplayCategory);
			Assert.True(categories.CurrentButton.IsChecked);
			// Only the clicked category is checked; the group's first button stays unchecked.
			Assert.False(categories.Buttons[0].IsChecked);
		}
	}
}
