/*
 * Keeps the catalogue of .nsl layout files and the set of open layout windows. The constructor
 * first deletes layout files that are no longer wanted, then subscribes to the static
 * LayoutController Loaded, Closed and Activated events. Those handlers keep mControllers and
 * mActive current and publish the form list to ApplicationManager. OnLoad restores the layout list
 * from ProgramState and calls UpdateList, which rebuilds mList from the default layouts plus the
 * current profile's directory and reopens the active layout. Creating, importing and restoring
 * layouts copy files into the profile or layouts directory, then refresh the list and every
 * window's tabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Xenocode.Client.Attributes;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Utility.Modules;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Application.Layouts.Items;


using AlreRo.Application.Layouts.Cells;
using AlreRo.Application.Profiles;
using AlreRo.ChartUpdaterLibrary.Controls;
namespace AlreRo.Application.Layouts
{
	[RenameSymbol(false)]
	public class LayoutManager : ILayoutManager
	{
		#region Members
		/// <summary>
		/// Fallback used by OnLoad when ProgramState has no "DefaultLayout" entry; it is lowercased
		/// along with any stored name.
		/// </summary>
		private const string DEFAULT_LAYOUT = "Planning";
		
		/// <summary>
		/// LayoutElement entries, one per known layout file. OnLoad replaces it with the list
		/// stored in ProgramState, and UpdateList rebuilds it. Lookups match entries by file name
		/// without extension, ignoring case.
		/// </summary>
		private ArrayList mList = new ArrayList();
		
		/// <summary>
		/// Open LayoutController windows. Entries are added only in LayoutController_Loaded and
		/// removed only in LayoutController_Closed. The controller at index 0 owns the toolbar
		/// state that ToolbarVisible reads and writes.
		/// </summary>
		private ArrayList mControllers = new ArrayList();
		
		/// <summary>
		/// Stored toolbar state. It is pushed into the first controller on every Loaded event and
		/// read back from that controller when it closes.
		/// </summary>
		private bool mToolbarVisible = true;

		/// <summary>
		/// NewWindow refuses to create a controller once mControllers.Count reaches this value.
		/// </summary>
		private int mMaxNumberOfWindows = 3;

		/// <summary>
		/// Lowercased layout name chosen in OnLoad, either from ProgramState or from
		/// DEFAULT_LAYOUT.
		/// </summary>
		private string mDefaultLayout;

		/// <summary>
		/// Static, so it is shared by every instance. It is assigned only through the
		/// ActiveLayoutManager property.
		/// </summary>
		private static LayoutManager mActiveLayoutManager;
		
		/// <summary>
		/// Backing delegates for the events below. Form_KeyDown, Form_KeyUp and
		/// controller_FormMaximized forward into them, and mExit is raised when the last controller
		/// closes.
		/// </summary>
		private EventHandler      mExit;
		private EventHandler      mFormMaximized;
		private KeyEventHandler   mKeyDown;
		private KeyEventHandler   mKeyUp; 
		#endregion
		#region Events
		public event EventHandler Exit
		{
			// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
			// calls serialize on it.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add    { mExit += value; }
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { mExit -= value; }
		}
		
		public event EventHandler FormMaximized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add    { mFormMaximized += value; }
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { mFormMaximized -= value; }
		}

		public event KeyEventHandler KeyDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add    { mKeyDown += value; }
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { mKeyDown -= value; }
		}
		
		public event KeyEventHandler KeyUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add    { mKeyUp += value; }
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { mKeyUp -= value; }
		}
		#endregion


	   /////////// Static method(s)
			public static LayoutManager ActiveLayoutManager
				{
				
					get { return mActiveLayoutManager;}

					set { mActiveLayoutManager = value;}

				

				
				}//end ActiveLayoutManager



		#region Construction/Destruction
		/// <summary>
		/// Allows three windows, the same as the field initializer.
		/// </summary>
		public LayoutManager() 
			: this( 3 )
		{
		}//end LayoutManager

		/// <summary>
		/// Obsolete layout files are deleted before anything reads the layout directories. The
		/// controller events are static, so the load, close and activation of every
		/// LayoutController reaches this manager.
		/// </summary>
		public LayoutManager( int maxWindows )
		{
			DeleteOldChartUpdaterLayout();
			DeleteOldNoaaTidesAndCurrentLayout();
			DeleteDefaultLayoutsFromProfilesDirectory();

			mMaxNumberOfWindows = maxWindows;

			LayoutController.Loaded    += new LayoutController.LayoutDelegate(LayoutController_Loaded);
			LayoutController.Closed    += new LayoutController.LayoutDelegate(LayoutController_Closed);
			LayoutController.Activated += new LayoutController.LayoutDelegate(LayoutController_Activated);
		}//end LayoutManager

		/// <summary>
		/// Searches every .nsl under ProfilesPath, including subdirectories, and deletes those
		/// whose base name matches a file in the default layouts directory. Example: if
		/// DefaultLayoutsPath holds Planning.nsl, then Profiles\Night\Planning.nsl is deleted.
		/// Names are compared with ArrayList.Contains, which is case-sensitive. Each deletion has
		/// its own try block, so one failure is logged and the loop continues. The outer catch
		/// covers a failing directory scan.
		/// </summary>
		private void DeleteDefaultLayoutsFromProfilesDirectory()
		{
			try
			{
				string profilesDir = ProductInfo.ProfilesPath;
				// A null or empty profiles path is logged and nothing is deleted.
				if (profilesDir != null && profilesDir.Length > 0)
				{
					string[] allProfiles = Directory.GetFiles(profilesDir, "*.nsl", SearchOption.AllDirectories);

					ArrayList defaultLayoutNames = GetDefaultLayoutNames();

					foreach (string enumFilePath in allProfiles)
					{
						string fileName = Path.GetFileNameWithoutExtension(enumFilePath);
						if (defaultLayoutNames.Contains(fileName))
						{
							try
							{
								if (File.Exists(enumFilePath))
								{
									File.Delete(enumFilePath);
								}
							}
							catch (Exception e)
							{
								ErrorLog.Add(e, "LayoutManager.DeleteDefaultLayoutsFromProfilesDirectory() (1)");
							}
						}
					}
				}
				else
				{
					ErrorLog.Add("LayoutManager.DeleteDefaultLayoutsFromProfilesDirectory(): ProductInfo.ProfilesPath unexpectedly returned an empty or null string.");
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "LayoutManager.DeleteDefaultLayoutsFromProfilesDirectory() (2)");
			}
		}

		/// <summary>
		/// Deletes one fixed, obsolete layout file from both the per-user layouts path and the
		/// install Layouts folder. The two separate try blocks mean a failure on the first path
		/// still lets the second be attempted.
		/// </summary>
		private void DeleteOldNoaaTidesAndCurrentLayout()
		{
			try
			{
				string layoutPath = Path.Combine(ProductInfo.LayoutsPath, "NOAA Tides and Currents.nsl");

				if (File.Exists(layoutPath))
				{
					File.Delete(layoutPath);
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "LayoutManager.DeleteOldNoaaTidesAndCurrentLayout() (Error deleting from local-app-data path)");
			}
			try
			{
				string installLayoutPath = Path.Combine(ProductInfo.InstallPath, @"Layouts\NOAA Tides and Currents.nsl");

				if (File.Exists(installLayoutPath))
				{
					File.Delete(installLayoutPath);
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "LayoutManager.DeleteOldNoaaTidesAndCurrentLayout() (Error deleting from install path)");
			}
		}

		/// <summary>
		/// Same two-location deletion as above, for a different fixed file name.
		/// </summary>
		private void DeleteOldChartUpdaterLayout()
		{
			try
			{
				string layoutPath = Path.Combine(ProductInfo.LayoutsPath, "AlreRo Chart Updater 2.nsl");

				if (File.Exists(layoutPath))
				{
					File.Delete(layoutPath);
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "LayoutManager.DeleteOldChartUpdaterLayout() (Error deleting from local-app-data path)");
			}
			try
			{
				string installLayoutPath = Path.Combine(ProductInfo.InstallPath, @"Layouts\AlreRo Chart Updater 2.nsl");

				if (File.Exists(installLayoutPath))
				{
					File.Delete(installLayoutPath);
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "LayoutManager.DeleteOldChartUpdaterLayout() (Error deleting from install path)");
			}
		}
		/// <summary>
		/// Unsubscribes with new delegate instances; this works because delegate removal matches on
		/// target and method. The ColorModeChanged handler removed here is the one OnLoad adds.
		/// Removing a handler that was never added has no effect.
		/// </summary>
		~LayoutManager()
		{
			LayoutController.Loaded    -= new LayoutController.LayoutDelegate(LayoutController_Loaded);
			LayoutController.Closed    -= new LayoutController.LayoutDelegate(LayoutController_Closed);
			LayoutController.Activated -= new LayoutController.LayoutDelegate(LayoutController_Activated);

			
			Option options = (Option)ComponentToolbox.GetComponent("GeneralOptions");
			options.ColorModeChanged -= new EventHandler(Option_ColorModeChanged);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Reflects only the first controller. With no controllers the getter returns false and the
		/// setter does nothing. The setter never updates mToolbarVisible.
		/// </summary>
		public bool ToolbarVisible
		{
			get
			{
				if (mControllers != null)
				{
					if (mControllers.Count > 0)
					{
						LayoutController controller = mControllers[0] as LayoutController;
						if(controller != null)
						{
							return controller.ToolbarVisible;
						}
						else
						{
							return false;
						}
					}
				}
				return false;
			}
			set
			{
				if (mControllers != null && mControllers.Count > 0)
				{
					LayoutController controller = mControllers[0] as LayoutController;
					if(controller != null)
					{
						controller.ToolbarVisible = value;
					}
				}
			}
		}
		#endregion
		#region Misc
		/// <summary>
		/// Base names, without directory or extension, of the .nsl files FileFinder returns for
		/// DefaultLayoutsPath. Null entries are skipped. DeleteDefaultLayoutsFromProfilesDirectory
		/// uses this list.
		/// </summary>
		public static ArrayList GetDefaultLayoutNames()
		{
			ArrayList nameArray = new ArrayList();
			foreach (string enumFilePath in FileFinder.FindFiles(ProductInfo.DefaultLayoutsPath, "nsl", false))
			{
				if(enumFilePath != null)
				{
					string fileName = Path.GetFileNameWithoutExtension(enumFilePath);
					if(fileName != null)
					{
						nameArray.Add(fileName);
					}
				}
			}
			return nameArray;
		}
		/// <summary>
		/// Full paths of the same files, added without null filtering. UpdateList uses these to put
		/// the default layouts at the front of mList.
		/// </summary>
		public static ArrayList GetDefaultLayoutPaths()
		{
			ArrayList pathArray = new ArrayList();
			foreach (string enumFilePath in FileFinder.FindFiles(ProductInfo.DefaultLayoutsPath, "nsl", false))
			{
				pathArray.Add(enumFilePath);
			}
			return pathArray;
		}
		#region Event Handlers
		/// <summary>
		/// NewWindow attaches this and the next two handlers to each controller, so subscribers to
		/// this manager receive keys and maximize notices from every window. The sender passed on
		/// is the original form or controller.
		/// </summary>
		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			if(this.mKeyDown != null)
			{
				this.mKeyDown(sender, e);
			}
		}
		
		private void Form_KeyUp(object sender, KeyEventArgs e)
		{
			if(this.mKeyUp != null)
			{
				this.mKeyUp(sender, e);
			}
		}
		
		private void controller_FormMaximized(object sender, EventArgs e)
		{
			if(this.mFormMaximized != null)
			{
				this.mFormMaximized(sender, e);
			}
		}
		#endregion
		#endregion
		#region Open/Save support
		/// <summary>
		/// Stores the mList reference itself, the active layout's name (only if a window is active)
		/// and the toolbar flag. mToolbarVisible holds the value last captured when the first
		/// controller closed, or the value loaded from state.
		/// </summary>
		public void OnClose(ProgramState ps)
		{
			ps["LayoutList"] = mList;
			LayoutController activeController = this.Active;
			if (activeController != null)
			{
				ps["DefaultLayout"] = activeController.LayoutName;
			}
			ps["Toolbar.Visible"] = mToolbarVisible;
		}
		
		/// <summary>
		/// The stored list replaces mList only when it is an ArrayList. Otherwise the current list
		/// is kept.
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			ArrayList list = ps["LayoutList"] as ArrayList;
			if (list != null)
			{
				mList = list;
			}
			//Ensure no invalid layout is opened
			for(int i = 0; i < mList.Count; i++)
			{
				LayoutManager.LayoutElement currentElement = mList[i] as LayoutManager.LayoutElement;
				if(currentElement != null)
				{
					// Only the first entry whose name ends with this file name is removed. The
					// loop stops there, so the index shift caused by RemoveAt never skips an
					// element.
					if(currentElement.Name.EndsWith("NOAA Tides and Currents.nsl",StringComparison.CurrentCultureIgnoreCase))
					{
						mList.RemoveAt(i);
						break;
					}
				}
			}

			UpdateList( false );

			// Called once directly so the selector bitmap is loaded and colors are applied before
			// any color-mode change arrives.
			Option_ColorModeChanged( null, EventArgs.Empty );
			Option options = (Option)ComponentToolbox.GetComponent("GeneralOptions");
			options.ColorModeChanged += new EventHandler(Option_ColorModeChanged);

			// The default layout name is read from the global ProgramState component, not from the
			// ps argument. Example: "Planning" is stored as "planning".
			ProgramState programState = (ProgramState)ComponentToolbox.GetComponent("ProgramState");
			string layoutName = programState["DefaultLayout"] as string;
			if (layoutName == null)
			{
				layoutName = DEFAULT_LAYOUT;
			}
			layoutName = layoutName.ToLower();
			mDefaultLayout = layoutName;

			// The Contains check avoids unboxing a missing value. Without the key, the initializer
			// value true remains.
			if (ps.Contains("Toolbar.Visible"))
			{
				mToolbarVisible = (bool)ps["Toolbar.Visible"];
			}
		}

		public string DefaultLayout
		{
			get { return mDefaultLayout; }
		}

		public int MaxNumberOfWindows 
		{ 
			get { return mMaxNumberOfWindows; } 
		}

		/// <summary>
		/// No error display, no toolbar, not maximized, shown immediately.
		/// </summary>
		public LayoutController NewWindow() 
		{ 
			return NewWindow( false, false, false, true ); 
		}

		

		/// <summary>
		/// Returns null when the window limit is reached or construction throws; the exception is
		/// logged. The active layout is saved before the new controller is constructed. The
		/// controller is not added to mControllers here; that happens only when it raises Loaded,
		/// so the count check depends on earlier windows having loaded.
		/// </summary>
		public LayoutController NewWindow( bool displayErrors, bool showToolbar, bool maximizeForm, bool show )
		{
			try
			{
				if ( mControllers.Count < mMaxNumberOfWindows )
				{
                    if (this.Active != null)
                    {
                        this.Active.SaveLayout();
                    }

					LayoutController controller = new LayoutController(
						this, 
						displayErrors, 
						showToolbar,
						maximizeForm);

					Form form = controller.Form;

					// Routes the new form's key events through this manager's KeyDown and KeyUp
					// events.
					form.KeyDown += new KeyEventHandler(this.Form_KeyDown);
					form.KeyUp   += new KeyEventHandler(this.Form_KeyUp);

					controller.FormMaximized += new EventHandler(this.controller_FormMaximized);

					if(show)
					{
						controller.Form.Show();
					}
					return controller;
				}
			}
			catch (Exception error)
			{
				ErrorLog.Add(error, "LayoutManager.NewWindow");
			}
			return null;
		}
		#endregion
		#region Items
		private ArrayList mAllItems = null;

		/// <summary>
		/// Parses LayoutParser.NewLayoutXML the first time it is called and caches the result for
		/// the manager's lifetime. The parent argument only matters on that first call. Items
		/// follow Hashtable enumeration order, not file order. Values that are not Item are
		/// dropped.
		/// </summary>
		public ArrayList GetItems( System.Windows.Forms.Control parent )
		{
			if ( mAllItems == null )
			{
				mAllItems = new ArrayList();
                Stream s = File.OpenRead(LayoutParser.NewLayoutXML);

				// A throwaway master layout named "new", used only to receive the parsed items.
				Layout master = new Layout(parent, "new", null);
				Hashtable items = new Hashtable();

				Color defaultPrintForeground;
				Color defaultPrintBackground;

				// Read the new layout file; only the items hashtable is used here.
				CellBase cell = LayoutParser.Read( s, master, false, items, out defaultPrintForeground, out defaultPrintBackground );
				
				// Build the allItems array from the items hashtable. It is only calculated once per run.
				foreach ( DictionaryEntry item in items )
				{
					Item current = item.Value as Item;
					if( current != null )
					{
						mAllItems.Add( current );
					}
				}
				s.Close();
			}
			return mAllItems;
		}
		#endregion
		#region Layout Veiwer/Importer support
		
		/// <summary>
		/// Gets a stream for the new, empty, layout file that is to be written
		/// </summary>
		/// <returns>A FileStream or null if there were not allowable paths or insufficient priveleges on all paths</returns>
		public FileStream GetNewLayoutFile()
		{
			// Tries NewLayout1.nsl up to NewLayout99.nsl in the profile directory, or in
			// LayoutsPath when there is no profile name, and opens the first free one with
			// CreateNew. Example: if NewLayout1 and NewLayout2 exist, the stream is for
			// NewLayout3.nsl. The method returns null when all 99 names are taken. The caller owns
			// the stream and must close it.
			string targetFileName = null;
			FileStream layoutStream = null;

			//Try numbered file names so that no existing file is overwritten during creation.
			for (int i = 1; i < 100; i++)
			{
				try
				{
					//Grab directory to store file in
					ProfileManager profileManager = 
						ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;
					
					// A non-empty profile name selects ProfilesPath\name; otherwise LayoutsPath is
					// used. HasSavedLayout and ImportLayout use the same rule.
					string path = (profileManager != null && profileManager.Name != null && !profileManager.Name.Equals(String.Empty)) 
						? Path.Combine( ProductInfo.ProfilesPath, profileManager.Name )
						: ProductInfo.LayoutsPath;

					targetFileName = Path.Combine( 
						path,
						"NewLayout" + i + ".nsl");

					// Skips names that already exist. An IOException from CreateNew, for example
					// after a concurrent create, also moves on to the next number.
					if (File.Exists(targetFileName))
						continue;
                    layoutStream = new FileStream(
                        targetFileName, FileMode.CreateNew);
				}
				catch (System.Security.SecurityException)
				{
				}
				catch (IOException)
				{
					//If file already exists. Go around the loop again.
					continue;
				}
				// Reached after a successful create, or after a SecurityException. In the second
				// case the loop stops and layoutStream is still null.
				break;
			}
			return layoutStream;
		}

		/// <summary>
		/// Copies the NewLayoutXML template into fs one byte at a time. A null stream or a missing
		/// template leaves the new file empty. fs is not closed here; GenerateNewLayoutFile closes
		/// it.
		/// </summary>
		private void WriteNewLayoutData(FileStream fs)
		{
			if(fs == null)
			{
				return;
			}
            string srcFile = LayoutParser.NewLayoutXML;
			if(!File.Exists(srcFile))
			{
				return;
			}

			Stream width4NewLayoutXML = File.OpenRead(srcFile);

			int newByte = -1;
			while ((newByte = width4NewLayoutXML.ReadByte()) != -1)
			{
				fs.WriteByte((byte)newByte);
			}

			width4NewLayoutXML.Close();
		}

		/// <summary>
		/// Returns the full path of the created file, taken from FileStream.Name before the stream
		/// is closed. Returns null when no file could be created.
		/// </summary>
		private string GenerateNewLayoutFile()
		{
			FileStream tmpStream = GetNewLayoutFile();

			if (tmpStream == null)
				return null;

			WriteNewLayoutData(tmpStream);

			string tmpName = tmpStream.Name;

			tmpStream.Close();

			return tmpName;
		}

		/// <summary>
		/// The list and tabs are refreshed even when no file was created, in which case null is
		/// returned. The alarm dialog pop-up toggle is enabled on every call.
		/// </summary>
		public string NewLayout()
		{
			string newLayoutFileName = GenerateNewLayoutFile();

			//Updates the list of layouts
			UpdateList(false);
			//Updates view tab names
			UpdateTabs();

			AlarmManager alarmManager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");
			alarmManager.AllowAlarmDialogPopUpToggle = true;
			
			return newLayoutFileName;
		}
		#endregion
		#region Layout Access & Statistics
		/// <summary>
		/// Maps any spelling of a layout to its stored full path. Example: "planning" can return
		/// the entry named "...\Planning.nsl", because matching ignores directory, extension and
		/// case.
		/// </summary>
		public string GetLayoutName( string name )
		{
			LayoutElement element = GetLayoutElement( name );

			if ( element == null )
			{
				return null;
			}
			return element.Name;
		}
		
		/// <summary>
		/// IndexOf compares through LayoutElement.Equals, which matches on base file name only.
		/// Returns -1 when there is no match.
		/// </summary>
		public int GetLayoutIndex( string name )
		{
			return mList.IndexOf( new LayoutElement( name ) );
		}
		
		public LayoutElement GetLayoutElement( string name )
		{
			int index = GetLayoutIndex( name );
			if ( index < 0 )
			{
				return null;
			}
			return mList[ index ] as LayoutElement;
		}

		/// <summary>
		/// Returns a new array on each call, so callers may iterate while mList changes.
		/// </summary>
		public LayoutElement[] AvailableLayouts
		{
			get { return (LayoutElement[])mList.ToArray( typeof( LayoutElement ) ); }
		}
		
		/// <summary>
		/// Returns a copy, so handlers that change mControllers during a loop, such as
		/// LayoutController_Closed, do not invalidate the iteration.
		/// </summary>
		public LayoutController[] GetAll()
		{
			return (LayoutController[])mControllers.ToArray( typeof( LayoutController ) );
		}
		
		/// <summary>
		/// Set only by LayoutController_Activated for a registered controller. When the active
		/// window closes and others remain, the first remaining controller becomes active.
		/// </summary>
		private LayoutController mActive = null;
		
		public int WindowCount { get { return mControllers.Count; } }

		public LayoutController Active 
		{ 
			get 
			{
				return mActive;
			}
		}
		#endregion
		#region Controller Support

		// Method hides all layouts
		public void HideAll()
		{
			LayoutController[] controllers = GetAll();

			foreach( LayoutController controller in controllers )
			{
				controller.Form.Visible = false;
			}
		}

		// Determines if layout is open or not
		public bool ContainsLayout(Layout layout)
		{
			LayoutController[] controllers = GetAll();

			foreach( LayoutController controller in controllers )
			{
				if (object.ReferenceEquals( controller.Layout, layout ))
					return true;
			}

			return false;
		}

		// Method shows all layouts
		public void ShowAll()
		{
			LayoutController[] controllers = GetAll();

			foreach( LayoutController controller in controllers )
			{
				controller.Form.Visible = true;
			}
		}

		/// <summary>
		/// Every non-active window is closed first and the active one last.
		/// </summary>
		public void CloseAll()
		{
			LayoutController[] controllers = GetAll();

			foreach ( LayoutController controller in controllers )
			{
				if ( controller != mActive )
				{
					controller.Form.Close();
				}
			}

			if ( mActive != null )
			{
				mActive.Form.Close();
			}
		}
		
		public void UpdateColors()
		{
			LayoutController[] controllers = GetAll();
			foreach ( LayoutController controller in controllers )
			{
				controller.UpdateColors();
			}
		}

		public void ReloadAll( bool saveFirst )
		{
			LayoutController[] controllers = GetAll();
			foreach ( LayoutController controller in controllers )
			{
				controller.ReloadLayout( saveFirst );
			}
		}

		public void ReloadAll( bool saveFirst, string layoutName)
		{
			LayoutController[] controllers = GetAll();
			foreach ( LayoutController controller in controllers )
			{
				controller.ReloadLayout( saveFirst, layoutName );
			}
		}

		public void UpdateCaption( ShipStaticAndVoyageRelatedData info )
		{
			if (mActive != null)
			{
				mActive.UpdateCaption( );
			}
		}

		private delegate bool OpenLayoutDelegate(string layout);

		/// <summary>
		/// A file that cannot be opened is logged and reported as false. Otherwise
		/// LayoutParser.Verify decides, and the finally block closes the stream even if Verify
		/// throws.
		/// </summary>
		public bool VerifyLayout( string name )
		{
			Stream input = null;
			
			try
			{
				input = File.OpenRead( name );
			}
			catch (Exception e)
			{
				ErrorLog.Add( e, "LayoutManager.VerifyLayout" );
			}
			
			if ( input == null )
			{
				return false;
			}
			
			try
			{
				return LayoutParser.Verify( input, false, false );
			}
			finally
			{
				input.Close();
			}
		}
		#endregion
		#region Layout Internals
		/// <summary>
		/// Renaming needs a listed, unlocked layout that exists in the saved directory and has no
		/// default of the same name. Example: a profile copy of Planning.nsl still cannot be
		/// renamed while DefaultLayoutsPath holds Planning.nsl.
		/// </summary>
		public bool CanRename( string name )
		{
			LayoutElement element = GetLayoutElement( name );
			if ( element != null && !element.Locked )
			{
				return !HasDefaultLayout( name ) && HasSavedLayout( name );
			}
			return false;
		}
		
		public bool HasLayout( string name )
		{
			return HasDefaultLayout( name ) || HasSavedLayout( name );
		}
		
		/// <summary>
		/// Any directory in name is dropped and ".nsl" is appended when it is missing. Example:
		/// "C:\temp\Night" checks dir\Night.nsl.
		/// </summary>
		private bool HasLayout( string name, string dir )
		{
			string tmpName = Path.GetFileName(name);
			string path = Path.Combine( dir, tmpName );
			if (!path.EndsWith(".nsl")) path += ".nsl";
			return File.Exists( path );
		}
		
		/// <summary>
		/// Uses the same profile-or-LayoutsPath directory rule as GetNewLayoutFile.
		/// </summary>
		public bool HasSavedLayout( string name )
		{
			ProfileManager profileManager = 
				ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;
			
			string path = (profileManager != null && profileManager.Name != null && !profileManager.Name.Equals(String.Empty)) 
				? Path.Combine( ProductInfo.ProfilesPath, profileManager.Name )
				: ProductInfo.LayoutsPath;
			
			return HasLayout( name, path );
		}
		
		public bool HasDefaultLayout( string name )
		{
			return HasLayout( name, ProductInfo.DefaultLayoutsPath );
		}

		//Check to see if a module default layout matches what is defined in the input name
		private bool HasModuleDefaultLayout(string name)
		{
			bool ret = false;

			//Get all the module default layouts
			string[] allLayouts = ModuleManager.GetAllLayouts();

			if(allLayouts == null || allLayouts.Length == 0)
			{
				return ret;
			}
	
			string strIn = Path.GetFileName(name);

			for(int i = 0; i < allLayouts.Length; i++)
			{
				string tmpName = Path.GetFileName(allLayouts[i]);
				if(tmpName == strIn)
				{
					ret = true;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Unknown names report unlocked.
		/// </summary>
		public bool IsLocked( string name )
		{
			LayoutElement element = GetLayoutElement( name );
			return element != null && element.Locked;
		}
		#endregion
		#region Managing Layouts
		/// <summary>
		/// Tabs are refreshed only when the visibility actually changes from true to false.
		/// </summary>
		public void HideLayout( string name )
		{
			LayoutElement element = GetLayoutElement( name );

			if (element != null)
			{
				if (element.Visible)
				{
					element.Visible = false;
					this.UpdateTabs();
				}
			}
		}
		
		
		private delegate void UpdateTabsDelegate();
		
		/// <summary>
		/// On another thread, only controller.UpdateTabs is queued with BeginInvoke, and it runs
		/// later. SaveLayout is called only when the form belongs to the current thread.
		/// </summary>
		public void UpdateTabs()
		{
			foreach ( LayoutController controller in GetAll() )
			{
				if (controller.Form.InvokeRequired)
				{
					controller.Form.BeginInvoke(new LayoutManager.UpdateTabsDelegate(controller.UpdateTabs));
				}
				else
				{
					controller.SaveLayout();
					controller.UpdateTabs();
				}
			}
		}
		
		/// <summary>
		/// Finds the source in the default directory or among module layouts, then copies it over
		/// LayoutsPath\fileName, always LayoutsPath and never the profile directory. Normal
		/// attributes clear flags such as read-only. Returns the destination path, or null when
		/// there is no source or the copy fails; failures are logged.
		/// </summary>
		public string RestoreDefaultLayout( string layout )
		{
			try
			{
				string fileName = Path.GetFileName(layout);
				string srcPath  = this.DefaultLayoutPath( layout );
				if ( srcPath != null )
				{
					
					string path   = Path.Combine( ProductInfo.LayoutsPath, fileName );
					File.Copy( srcPath, path, true );
					File.SetAttributes( path, FileAttributes.Normal );
					return path;
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e);
			}
			return null;
		}
		
		/// <summary>
		/// DefaultLayoutsPath is checked first. If the file is not there, the first module layout
		/// with the exact same file name is used. Returns null when neither matches.
		/// </summary>
		private string DefaultLayoutPath( string layout )
		{
			string fileName = Path.GetFileName( layout );
			string path = Path.Combine( ProductInfo.DefaultLayoutsPath, fileName );
			if ( !File.Exists( path ) )
			{
				string[] allLayouts = ModuleManager.GetAllLayouts();
				if ( allLayouts != null )
				{
					for ( int i = 0 ; i < allLayouts.Length ; i++ )
					{
						string name = Path.GetFileName( allLayouts[ i ] );
						if ( name == fileName )
						{
							return allLayouts[ i ];
						}
					}
				}
				return null;
			}
			return path;
		}
		
		/// <summary>
		/// mList is cleared and refilled only with defaults found in DefaultLayoutsPath that were
		/// copied successfully. Module layouts are not included here. New entries start visible,
		/// unlocked, with Index -1.
		/// </summary>
		public void RestoreEmbeddedLayouts()
		{
			string extension = "nsl";
			IList paths = FileFinder.FindFiles( ProductInfo.DefaultLayoutsPath, extension, false );
			mList.Clear();

			foreach ( string path in paths )
			{
				string file = this.RestoreDefaultLayout( path );
				if ( file != null )
				{
					mList.Add( new LayoutElement( file ) );
				}
			}
		}


		/// <summary>
		/// Copies into LayoutsPath each default or module layout whose file name is not already
		/// there, and leaves existing files untouched. It returns early when DefaultLayoutsPath has
		/// no layouts, even if modules provide some. File names are matched by exact-case Hashtable
		/// keys.
		/// </summary>
		public void EnsureDefaultLayouts()
		{
			string extension = "nsl";
			ArrayList defaultPaths = FileFinder.FindFiles( ProductInfo.DefaultLayoutsPath, extension, false );

			if ( defaultPaths == null || defaultPaths.Count == 0 ) return;

			// add any default layouts from modules not included with the standard install			
			string[] modulePaths = ModuleManager.GetAllLayouts();
			if (modulePaths != null && modulePaths.Length > 0)
			{
				defaultPaths.AddRange( modulePaths );
			}
            
            ArrayList layoutPaths = FileFinder.FindFiles( ProductInfo.LayoutsPath, extension, false );
			Hashtable layoutHash = new Hashtable();

			foreach ( string path in layoutPaths )
			{
				layoutHash.Add( Path.GetFileName( path ), path );
			}

			foreach ( string path in defaultPaths )
			{
				string file = Path.GetFileName( path );
				if ( !layoutHash.Contains( file ) )
				{
					RestoreDefaultLayout( path );
				}
			}
		}
		
		/// <summary>
		/// First takes a snapshot of the flags on entries that belong to the current mode. It then
		/// copies in missing defaults. When a profile name is set, it rebuilds mList from the
		/// defaults plus the profile directory, copies the flags back and reopens the layout that
		/// was active. Without a profile name, mList keeps its old entries.
		/// </summary>
		public void UpdateList( bool displayErrors )
		{
			// Save current layout list/selection
			ProfileManager profileManager =
				ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;
			// Sized to the old count. Entries skipped below leave trailing null slots, which the
			// restore loop ignores.
			LayoutElement[] prevElements = new LayoutElement[mList.Count];
			if (mList.Count > 0)
			{
				int index = 0;
				foreach ( LayoutElement element in this.AvailableLayouts )
				{
                    // Last folder of the layout's path. Example: "...\Profiles\Night\Foo.nsl"
                    // gives "Night", which is kept only when the profile name is "night" in any
                    // case. Entries directly under a "layouts" folder are always kept.
                    string layoutSubDir = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(element.Name));
                    if (layoutSubDir == null)
                    {
                        continue;
                    }

                    // Skip layouts that aren't appropriate for current mode
                    string lowerCaseSubDir = layoutSubDir.ToLower();
                    if (lowerCaseSubDir.CompareTo("layouts") != 0)
                    {
                        if (profileManager.Name == null)
                        {
                            continue;
                        }
                        else if (lowerCaseSubDir.CompareTo(profileManager.Name.ToLower()) != 0)
                        {
                            continue;
                        }
                    }

					prevElements[index] = new LayoutElement( element.Name );
					prevElements[index].Locked = element.Locked;
					prevElements[index].Visible = element.Visible;
					prevElements[index].Index = element.Index;

					index++;
				}
			}


			// Make sure default layouts are present
			EnsureDefaultLayouts();



			// Get current list of layouts
			string extension = "nsl";
			
			string directory;
			if (profileManager != null && profileManager.Name != null && !profileManager.Name.Equals(String.Empty))
			{
				string profileDirectory = null;
				try
				{
					profileDirectory = Path.Combine( ProductInfo.ProfilesPath, profileManager.Name);
				}
				catch(Exception e1)
				{
					// If building the profile path throws, the default profile's directory is used
					// instead and the original exception is logged.
					profileDirectory = Path.Combine( ProductInfo.ProfilesPath, profileManager.DEFAULT_PROFILE_NAME);

					Exception e2 = e1;
					string msg2 = "LayoutManager.UpdateList: "
						+ "Reverting to " + profileDirectory + " for layouts. " 
						+ "(pMan.Name was " + profileManager.Name + ")";

					ErrorLog.Add(e2,msg2);

				}
					
				directory = profileDirectory;
				// Default paths come first, so default layouts come first in the rebuilt mList.
				// They are taken from DefaultLayoutsPath itself, not from the copies in
				// LayoutsPath.
				ArrayList defaultLayoutPaths = GetDefaultLayoutPaths();
				ArrayList profileLayoutPaths = FileFinder.FindFiles(directory, extension, false);
				defaultLayoutPaths.AddRange(profileLayoutPaths);
				mList.Clear();
				foreach (object item in defaultLayoutPaths)
				{
					LayoutElement element = new LayoutElement(item as string);
					mList.Add(element);
				}
			
				// If the active layout is not found below, the first layout in the rebuilt list is
				// reopened.
				LayoutElement currentLayout = this.AvailableLayouts[0];
				bool foundActiveLayout = false;
				
				// Update state of open layouts
				foreach ( LayoutElement prevElement in prevElements )
				{
					if (prevElement != null)
					{
						foreach ( LayoutElement element in this.AvailableLayouts )
						{
							
							// Check if layout is open and find current layout and save it
							if (element != null && Active != null)
							{
								if (Active.Layout != null)
								{
									if (!foundActiveLayout)
									{
										// The active layout is matched by lowercased base name
										// only, because its stored name may lack the directory.
										string openLayoutName =
											Path.GetFileNameWithoutExtension(
											Active.Layout.Name.ToLower());
										string thisLayoutName =
											Path.GetFileNameWithoutExtension(element.Name.ToLower());

										// If reloading same layout, layout name returned by Active
										// will be lacking proper path, so only file names are compared.
										if (openLayoutName != null)
										{
											if (openLayoutName.Equals(thisLayoutName))
											{
												foundActiveLayout = true;
												currentLayout = element;
											}
										}
									}
								}
							}
							
							
							if (element != null)
							{
								// Flags are restored only on an exact, case-sensitive full-path
								// match. This is stricter than the base-name match used for the
								// active layout.
								if (prevElement.Name.Equals( element.Name ))
								{
									element.Locked = prevElement.Locked;
									element.Visible = prevElement.Visible;
									element.Index = prevElement.Index;
									// The inner search ends once this entry's flags are copied and
									// the active layout has already been found.
									if (foundActiveLayout)
									{
										break;
									}
								}
							}
						}
					}
				}
			
				// Reload layout that was current before updating list
				if (Active != null)
					Active.OpenLayout(currentLayout.Name);
			}
		}
		#endregion
		#region Storage

		/// <summary>
		/// Imports a layout from file.
		/// </summary>
		/// <returns>true if import was successful.</returns>
		public bool ImportLayout( string srcFile , ref bool replace , ref bool applyToAll , bool open)
		{
			// Only files with the .nsl extension are accepted, in any case.
			if (
				String.Compare(".nsl",
				Path.GetExtension(srcFile),true) != 0)
			{
				return false;
			}

			string name = Path.GetFileName(srcFile);
			// If a layout with this file name exists in the default or saved directory, the user
			// is asked unless applyToAll is already true. replace and applyToAll are ref
			// parameters, so a caller importing many files carries one answer across them. A "no"
			// answer returns false before anything is copied.
			if(HasDefaultLayout(srcFile) || HasSavedLayout(srcFile))
			{
				if(!applyToAll)
				{
					replace = AlreRo.Common.Interactive.Managers.ProjectedShapeImporter.CheckForReplace("Layout", name, true, ref applyToAll, (ProjectedShape)null, (ProjectedShape)null);
				}
				if(!replace)
				{
					return false;
				}
			}
			
			ProfileManager profileManager = 
				ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;
			
			string path = ProductInfo.LayoutsPath;

			if(profileManager != null && profileManager.Name != null && !profileManager.Name.Equals(String.Empty))
			{
				path = Path.Combine( ProductInfo.ProfilesPath, profileManager.Name );
			}

			
			// The file is overwritten at the destination and its attributes reset to Normal. If
			// the layout is already listed, it is made visible.
			path = Path.Combine(path, Path.GetFileName(srcFile));

			try
			{
					
					File.Copy( srcFile, path, true );
					File.SetAttributes( path, FileAttributes.Normal );

					LayoutElement ele = this.GetLayoutElement(path);

					if(ele != null)
					{
						if(!ele.Visible)
						{
							ele.Visible = true;
						}
					}


				// Refreshes the list, the active window's layout order and every window's tabs.
				// Any exception in this block returns false, even after the file has been copied.
				this.UpdateList(false);
				this.Active.UpdateLayoutOrder();
				this.UpdateTabs();

				if(open)
				{
					// OpenLayout runs later on the active form's UI thread, so true is returned
					// before the layout is opened.
					this.Active.Form.BeginInvoke(
						new LayoutManager.OpenLayoutDelegate(this.Active.OpenLayout),
						new object[]{path});
				}
				return true;
			}

			catch
			{
				return false;
			}
		}
		#endregion
		#region Option Setting/Getting
		private Bitmap mSelectorHelpBitmap;
		
		/// <summary>
		/// Reloads the selector help bitmap, makes its top-left pixel color transparent and
		/// recolors every window. OnLoad also calls this directly, passing a null sender.
		/// </summary>
		private void Option_ColorModeChanged( object sender, EventArgs e )
		{
			mSelectorHelpBitmap = ((ResourceManager)
				ComponentToolbox.GetComponent("ResourceManager"))
				.LoadBitmap( "selectorbar_instructions.bmp" );
			if (mSelectorHelpBitmap != null)
				mSelectorHelpBitmap.MakeTransparent(SelectorHelpBitmap.GetPixel(0, 0));
			
			UpdateColors();
		}
		
		public Bitmap SelectorHelpBitmap
		{
			get { return mSelectorHelpBitmap; }
		}
		#endregion
		#region Event Support
		/// <summary>
		/// A controller is registered only once. The stored toolbar state is applied to the first
		/// controller, which need not be the one that just loaded.
		/// </summary>
		private void LayoutController_Loaded( LayoutController controller )
		{
			if ( !mControllers.Contains( controller ) )
			{
				mControllers.Add( controller );
			}
			this.ToolbarVisible = mToolbarVisible;
			UpdateFormList();
		}
		
		/// <summary>
		/// If the first controller is closing, its toolbar state is captured before it is removed.
		/// When no controllers remain, Exit is raised and mActive is left unchanged. Otherwise,
		/// losing the active controller makes the first remaining controller active. The form list
		/// is republished in every case.
		/// </summary>
		private void LayoutController_Closed( LayoutController controller )
		{
			if ( mControllers.Contains( controller ) )
			{
				int index = mControllers.IndexOf( controller );
				if ( index == 0 )
				{
					mToolbarVisible = controller.ToolbarVisible;
				}
				mControllers.Remove( controller );
			}
			
			if ( mControllers.Count == 0 )
			{
				if ( this.mExit != null )
				{
					this.mExit( this, EventArgs.Empty );
				}
			}
			else if ( controller == mActive )
			{
				mActive = mControllers[ 0 ] as LayoutController;
			}
			UpdateFormList();
		}

		/// <summary>
		/// Publishes the forms in mControllers order, as a new array each time.
		/// </summary>
		private void UpdateFormList()
		{
			LayoutController[] controllers   = this.GetAll();
			Form[]             forms = new Form[ controllers.Length ];
			for ( int i = 0 ; i < controllers.Length ; i++ )
			{
				forms[ i ] = controllers[ i ].Form;
			}
			ApplicationManager.Forms = forms;
		}
		
		/// <summary>
		/// Only registered controllers become active. ApplicationManager.ActiveForm is then set
		/// from mActive, so an unregistered controller leaves the previous active form in place.
		/// </summary>
		private void LayoutController_Activated( LayoutController controller )
		{
			if (mControllers == null) { return; }
			if (controller == null) { return; }

			if ( mControllers.Contains( controller ) )
			{
				mActive = controller;
			}
			if (mActive != null)
			{
				ApplicationManager.ActiveForm = mActive.Form;
			}
		}
		#endregion
		#region Profile Support
		/// <summary>
		/// One layout file entry with its UI flags. It is serializable because OnClose stores mList
		/// in ProgramState. Identity is the base file name compared without case:
		/// "C:\A\Planning.nsl" equals "D:\B\planning".
		/// </summary>
		[Serializable]
		[RenameSymbol(false)]
		public class LayoutElement : IComparable
		{
			[RenameSymbol(false)]
			private string mName;
			[RenameSymbol(false)]
			private bool mLocked;
			[RenameSymbol(false)]
            private bool mShowChartBoundaries;
			[RenameSymbol(false)]
			private bool mVisible = true;
			/// <summary>
			/// -1 means no stored position. LoadLayouts and new elements use this value.
			/// </summary>
			private int mIndex = -1;

			public LayoutElement( string name )
			{
				this.Name = name;
			}

			/// <summary>
			/// Two nulls are equal and a single null is unequal. Otherwise the base file names are
			/// compared, ignoring case.
			/// </summary>
			public static bool operator ==( LayoutElement e1, LayoutElement e2 )
			{
				if ( object.ReferenceEquals( e1, null ) || object.ReferenceEquals( e2, null ) )
				{
					return object.ReferenceEquals( e1, e2 );
				}
				return String.Compare( Path.GetFileNameWithoutExtension( e1.mName ), Path.GetFileNameWithoutExtension( e2.mName ), true ) == 0;
			}
			
			public static bool operator !=( LayoutElement e1, LayoutElement e2 )
			{
                return !((LayoutElement)e1 == e2);

			}
			
			/// <summary>
			/// Delegates to CompareTo, so any object that is not a LayoutElement, including null,
			/// is unequal.
			/// </summary>
			public override bool Equals( object obj )
			{
				return CompareTo( obj ) == 0;
			}
			
			public override int GetHashCode()
			{
				return mName.GetHashCode();
			}
			
			public override string ToString()
			{
				return mName;
			}
			
			/// <summary>
			/// Orders elements by base file name, ignoring case. A non-element argument returns 1.
			/// </summary>
			public int CompareTo( object obj )
			{
				LayoutElement element = obj as LayoutElement;
				if ( element != null )
				{
					return String.Compare( Path.GetFileNameWithoutExtension( mName ), Path.GetFileNameWithoutExtension( element.mName ), true );
				}
				return 1;
			}
			
			public string Name
			{
				get { return mName; }
				set { mName = value; }
			}

			public bool Visible
			{
				get { return mVisible; }
				set
				{
					if ( value != mVisible )
					{
						mVisible = value;
					}
				}
			}

            public bool Locked
            {
                get { return mLocked; }
                set
                {
                    if (value != mLocked)
                    {
                        mLocked = value;
                    }
                }
            }

            public bool ShowChartBoundaries
            {
                get { return mShowChartBoundaries; }
                set { mShowChartBoundaries = value; }
            }

            /// <summary>
            /// Layout index
            /// UI only - Not used for layout file
            /// </summary>
            public int Index
            {
                get { return mIndex; }
                set { mIndex = value; }
            }
		}
		
		
		/// <summary>
		/// For each listed layout, the row keyed by (profile name, element name) supplies Locked,
		/// Visibility and Index. Rows.Contains with a key array needs the table to have a
		/// two-column primary key. foundProfile reflects only the last element. Example: with
		/// elements A and B and a row only for A, B leaves it false, so both Index values become
		/// -1.
		/// </summary>
		internal void LoadLayouts(DataTable mLayoutState)
		{
			ProfileManager profileManager =
					ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

			// build a layout element for each layout object that we know about
			if (profileManager != null && profileManager.Name != null && !profileManager.Name.Equals(String.Empty))
			{
				bool foundProfile = false;
				foreach (LayoutManager.LayoutElement element in this.AvailableLayouts)
				{
					object[] l;
					l = new object[] { profileManager.Name, element.Name };

					// get the row corresponding to this layout within our profile.
					if (mLayoutState.Rows.Contains(l))
					{
						DataRow r = mLayoutState.Rows.Find(l);

						element.Locked = Convert.ToBoolean(r["Locked"]);
						element.Visible = Convert.ToBoolean(r["Visibility"]);
						element.Index = Convert.ToInt32(r["Index"]);

						foundProfile = true;
					}
					else
					{
						foundProfile = false;
					}
				}
				// if we didn't find a non-default layout in our table to load (probably because
				// they are the same as the defaults), null out our indexes for the profile.
				// they will be refreshed later.
				if (!foundProfile)
				{
					foreach (LayoutManager.LayoutElement element in this.AvailableLayouts)
					{
						element.Index = -1;
					}
				}
			}


			// The row keyed by the chart updater control's name stores a chart source name in its
			// "Visibility" column. "RNC", "Army" and "CHS" select those sources; any other value
			// keeps ChartUpdater.
			if (ProductInfo.ChartUpdaterModuleAssociated)
			{
				// load our chart updater
				ChartUpdaterMainControl mainControl = (ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");
				object[] key = new object[] { profileManager.Name, mainControl.Name };
				if (mLayoutState.Rows.Contains(key))
				{
					DataRow chart = mLayoutState.Rows.Find(key);

					ChartSource type = ChartSource.ChartUpdater;
					switch (chart["Visibility"].ToString())
					{
						case "RNC":
							type = ChartSource.RNC;
							break;
						case "Army":
							type = ChartSource.Army;
							break;
						case "CHS":
							type = ChartSource.CHS;
							break;
					}
					mainControl.SetCurrentChartSource(type);
				}
			}
		}

		#endregion
	}
}
