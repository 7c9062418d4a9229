/*
 * Provides a search panel that finds objects across the application's searchable managers and
 * shows the hits in the folder view. The constructor collects the managers that exist and fills
 * the look-in combo with "ALL" plus one entry per manager and sub-manager, each with its icon.
 * Changing the look-in choice rebuilds the advanced filter controls through UpdateGroupFilter. The
 * Search button, or Enter in either input, combines those advanced filters with a text filter per
 * manager. SearchManager then applies this filter recursively and adds every matching object to
 * the shared SearchBin, which becomes the folder view's list.
 */
using System;
using AlreRo.Application.Actions;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Objects.SearchBin;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Collections.Filters;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Modules.DockingAddOn;
using AlreRo.Components.Dialogs.NavManager;
using AlreRo.Products.MapCruiser.Dialogs;

namespace AlreRo.Application.Dialogs.NavManager
{
	public class SearchControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox mSearchForTextBox;
		private AlreRo.Common.Fundamental.Components.ImageComboBox mLookInComboBox;
		private AlreRo.Components.Dialogs.NavManager.GroupFilter mGroupFilter;
		/// <summary>
		/// Holds only the managers that were found. Their order sets the order of the combo
		/// entries, and entry 0 is the base for the "ALL" filter intersection.
		/// </summary>
		private AlreRo.Common.Interactive.Managers.ISearchableManager[] mSearchableManagers;
		private AlreRo.Common.Fundamental.Components.PushButton mSearchButton;
		/// <summary>
		/// Cleared at the start of each search and then handed to the folder view, so it holds only
		/// the latest results.
		/// </summary>
		private AlreRo.Common.Interactive.Objects.SearchBin.SearchBin mSearchBin;
		private FolderView mFolderView;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SearchControl(FolderView folderView)
		{
			mLookInComboBox = new ImageComboBox();
			mLookInComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			mLookInComboBox.Location = new System.Drawing.Point(72, 16);
			mLookInComboBox.Name = "mLookInComboBox";
			mLookInComboBox.Size = new System.Drawing.Size(168, 21);
			mLookInComboBox.TabIndex = 1;
			mLookInComboBox.SelectedText = "ALL";
			mLookInComboBox.SelectedIndexChanged += new System.EventHandler(mLookInComboBox_SelectedIndexChanged);
			mLookInComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			InitializeComponent();

			this.Controls.Add(mLookInComboBox);

			mFolderView = folderView;

			// The bin is tied to the view manager of the view that has focus when this control is
			// built.
			mSearchBin = new SearchBin(ActionHelpers.FocusedView.ViewManager);
			mGroupFilter = new GroupFilter();
			// The DockManager is registered only with the docking module: a manager not
			// registered is left out.
			mSearchableManagers = Array.FindAll(new ISearchableManager[] 
			{
				ActionHelpers.MapManager,
				(RouteManager)ComponentToolbox.GetComponent("RouteManager"),
				(MarkerManager)ComponentToolbox.GetComponent("MarkerManager"),
				(ZoneManager)ComponentToolbox.GetComponent("ZoneManager"),
				(CorridorManager)ComponentToolbox.GetComponent("CorridorManager"),
				(LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager"),
				(CircleAnnotationManager)ComponentToolbox.GetComponent("CircleAnnotationManager"),
				(TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager"),
				(DockManager)ComponentToolbox.GetComponent("DockManager"),
				StraightLineDistanceManager.Instance,
				RangeCircleManager.Instance,
				ParallelIndexLineManager.Instance,
				(TrackManager)ComponentToolbox.GetComponent("TrackManager")
			}, delegate(ISearchableManager manager) { return manager != null; });

			groupBox1.Controls.Add(mGroupFilter);
			mGroupFilter.AutoScroll = true;

			mLookInComboBox.Items.Add("ALL");

			// Images and combo items are built in step. Each item takes the current image count as
			// its index before its own image is added. "ALL" uses -1, so it has no image, the
			// first manager gets image 0 and that manager's first sub-manager gets image 1.
			System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
			System.Collections.ArrayList items = new System.Collections.ArrayList();

			// Must be set before any images are added.
			imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;

			items.Add(new ImageComboItem("ALL", -1));

			foreach (ISearchableManager manager in mSearchableManagers)
			{
				items.Add(new ImageComboItem(manager.PluralName, imageList.Images.Count));
				int icon = ViewableTreeNode.GetSmallIcon(manager, (IconManager)ComponentToolbox.GetComponent("IconManager"));
				imageList.Images.Add(((IconManager)ComponentToolbox.GetComponent("IconManager")).SmallIconList.Images[icon]);

				if (manager.SubManagers != null)
				{
					foreach (ISearchableManager subManager in manager.SubManagers)
					{
						// Sub-manager names are indented with four spaces. The selection handlers
						// call Trim so these names still compare equal to PluralName.
						items.Add(new ImageComboItem("    " + subManager.PluralName, imageList.Images.Count));
						icon = ViewableTreeNode.GetSmallIcon(subManager, (IconManager)ComponentToolbox.GetComponent("IconManager"));
						imageList.Images.Add(((IconManager)ComponentToolbox.GetComponent("IconManager")).SmallIconList.Images[icon]);
					}
				}
			}

			mLookInComboBox.InitItems((ImageComboItem[])items.ToArray(typeof(ImageComboItem)), imageList);
			mLookInComboBox.SelectedItem = mLookInComboBox.Items[0];

			// Enter in either the combo or the text box runs the same search as the button.
			mLookInComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyDownEnter);
			mSearchForTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyDownEnter);
		}

		/// <summary>
		/// Labels are resized to fit their text. Example: if "Search For" grows so label4.Right is
		/// 90, which is past the text box's left edge of 72, both inputs move to x = 95. If the
		/// combo then runs past the control's width, both inputs are given the width this.Right
		/// minus the combo's left edge.
		/// </summary>
		protected override void OnLayout(System.Windows.Forms.LayoutEventArgs levent)
		{
            ControlTools.Resize(label2);
            ControlTools.Resize(label4);

			int labelLocation = label4.Right;
			if (labelLocation > mSearchForTextBox.Left)
			{
				mLookInComboBox.Location = new System.Drawing.Point(labelLocation + 5, mLookInComboBox.Location.Y);
				mSearchForTextBox.Location = new System.Drawing.Point(labelLocation + 5, mSearchForTextBox.Location.Y);

				if (mLookInComboBox.Right > this.Width)
				{
					int width = this.Right - mLookInComboBox.Left;
					mLookInComboBox.Size = new System.Drawing.Size(width, mLookInComboBox.Height);
					mSearchForTextBox.Size = new System.Drawing.Size(width, mSearchForTextBox.Height);
				}
			}
			mLookInComboBox.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);

			base.OnLayout(levent);
		}

		#region Search Processing

		/// <summary>
		/// Looks for a top-level manager whose PluralName matches the look-in text, ignoring case.
		/// On a match it shows that manager's filters and stops. Otherwise, for "ALL" it shows only
		/// the filters shared by every manager, and for other text it checks each manager's
		/// sub-managers.
		/// </summary>
		private void mLookInComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			foreach (ISearchableManager manager in mSearchableManagers)
			{
				string selectedString = mLookInComboBox.Text.Trim();

				//update the Groupfilter based on Managers
				if (string.Compare(selectedString, manager.PluralName, true) == 0)
				{
					UpdateGroupFilter((Filter[])manager.Filters.ToArray(typeof(Filter)));
					break;
				}

				//update the Groupfilter based on ALL
				if (mLookInComboBox.Text == "ALL")
				{
					System.Collections.ArrayList filters = new System.Collections.ArrayList();
					// Keeps only filter names that appear in every manager. Example: if manager 0
					// has A, B and C, manager 1 has A and C, and manager 2 has A, only A is left.
					// The walk runs backwards so that Remove does not shift entries that have not
					// been checked yet.
					filters.AddRange(mSearchableManagers[0].Filters);
					for (int i = filters.Count - 1; i >= 0; i--)
					{
						Filter managerFilter = filters[i] as Filter;
						for (int j = 1; j < mSearchableManagers.Length; j++)
						{
							bool match = false;
							foreach (Filter otherFilter in mSearchableManagers[j].Filters)
							{
								if (otherFilter.Name == managerFilter.Name)
								{
									match = true;
									break;
								}
							}
							if (!match)
							{
								filters.Remove(managerFilter);
								break;
							}
						}
					}
					UpdateGroupFilter((Filter[])filters.ToArray(typeof(Filter)));
				}

				//update the Groupfilter based on sub managers (eg TrackLabels)
				else if (manager.SubManagers != null)
				{
					foreach (ISearchableManager subManager in manager.SubManagers)
					{
						selectedString = mLookInComboBox.Text.Trim();
						if (string.Compare(selectedString, subManager.PluralName, true) == 0)
						{
							UpdateGroupFilter((Filter[])subManager.Filters.ToArray(typeof(Filter)));
							break;
						}
					}
				}
			}
            // Applies the project's appearance again so the newly created filter controls match
            // the rest of the panel.
            AlreRo.Common.Fundamental.Resources.ProjectAppearance.FormatControl(this);
		}

		private void mSearchButton_Click(object sender, System.EventArgs e)
		{
			// The cursor in use is saved so it can be put back once the wait cursor is no longer
			// needed.
			System.Windows.Forms.Cursor cursor = this.Cursor;
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			mSearchBin.Clear();

			foreach (ISearchableManager manager in mSearchableManagers)
			{
				// Each manager gets its own AND of the advanced filters, so only its own text
				// filter is added to it.
				AndFilter searchFilter = mGroupFilter.Filter;
				// An empty search text adds no text filter, so only the advanced filters decide
				// the matches.
				if (mSearchForTextBox.Text != null)
				{
					if (mSearchForTextBox.Text != "")
					{
						// Every RegularExpressionFilter of the manager receives the typed text,
						// and they are joined with OR. An object matches if any one of its text
						// fields matches.
						OrFilter textFilter = new OrFilter();
						foreach (object filterObject in manager.Filters)
						{
							RegularExpressionFilter regularExpressionFilter = filterObject as RegularExpressionFilter;
							if (regularExpressionFilter != null)
							{
								regularExpressionFilter.SearchString = mSearchForTextBox.Text;
								textFilter.AddFilter(regularExpressionFilter);
							}
						}
						searchFilter.AddFilter(textFilter);
					}
				}

				SearchManager(manager, searchFilter);
			}
			mFolderView.FolderViewList = mSearchBin;
			this.Cursor = cursor;
		}

		/// <summary>
		/// The filter is applied only when the look-in text names this manager or is "ALL".
		/// Sub-managers are always visited with the same filter, so choosing a sub-manager searches
		/// it even when its parent is skipped.
		/// </summary>
		private void SearchManager(ISearchableManager manager, Filter filter)
		{
			string selectedString = mLookInComboBox.Text.Trim();
			//generic search
			if (string.Compare(selectedString, manager.PluralName, true) == 0 || mLookInComboBox.Text == "ALL")
			{
				filter.Enabled = true;
				// UpdateFilters is called before the filter is assigned, and FilterList is then
				// read as the filtered result.
				manager.UpdateFilters();
				manager.Filter = filter;
				foreach (object obj in manager.FilterList)
				{
					INavManagerObject navObject = obj as INavManagerObject;
					if (navObject != null)
					{
						// A Path may list several locations separated by ';'. The object is added
						// once per non-empty part, so "A;B" gives two entries and "A;" gives one.
						string[] paths = navObject.Path.Split(';');
						foreach (string path in paths)
						{
							if (path != "")
							{
								mSearchBin.Add(navObject, path, manager);
							}
						}
					}
				}
			}

			//do sub managers
			if (manager.SubManagers != null)
			{
				foreach (ISearchableManager subManager in manager.SubManagers )
				{
					SearchManager(subManager, filter);
				}
			}
		}

		private void KeyDownEnter(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Enter triggers a search. Other keys go on to the control as usual.
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				mSearchButton_Click(sender, new System.EventArgs());
			}
		}

		#endregion

		private void UpdateGroupFilter(Filter[] filters)
		{
			if (mGroupFilter != null)
			{
				if (mGroupFilter.Controls != null)
				{
					// Disposing a child control removes it from its parent's Controls. Index 0 is
					// therefore taken again and again until the collection is empty.
					while (mGroupFilter.Controls.Count > 0)
					{
						mGroupFilter.Controls[0].Dispose();
					}
				}
			}
			mGroupFilter.Clear();

			foreach ( Filter filter in filters )
			{
				// ImageDomainFilter is tested before DomainFilter, so a filter that is both gets a
				// list view rather than a combo with check boxes.
				if (filter is ImageDomainFilter)
				{
					mGroupFilter.AddFilter( new ListViewFilter((ImageDomainFilter)filter));
				}
				else if (filter is DomainFilter)
				{
					mGroupFilter.AddFilter( new ComboxCheckBoxFilter(filter as DomainFilter));
				}
					//don't add string filters, that would get crazy
				else if (!(filter is RegularExpressionFilter))
				{
					// Any other filter becomes a plain check box.
					mGroupFilter.AddFilter( new CheckBoxFilter(filter));
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label2 = new System.Windows.Forms.Label();
			this.mSearchForTextBox = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.mSearchButton = new AlreRo.Common.Fundamental.Components.PushButton();
			this.SuspendLayout();

			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 23);
			this.label2.TabIndex = 1;
			this.label2.Text = "Find";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mSearchForTextBox
			// 
			this.mSearchForTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mSearchForTextBox.Location = new System.Drawing.Point(72, 64);
			this.mSearchForTextBox.Name = "mSearchForTextBox";
			this.mSearchForTextBox.Size = new System.Drawing.Size(168, 20);
			this.mSearchForTextBox.TabIndex = 2;
			this.mSearchForTextBox.Text = "";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox1.Location = new System.Drawing.Point(8, 128);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(232, 200);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Advanced";

			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 23);
			this.label4.TabIndex = 8;
			this.label4.Text = "Search For";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mSearchButton
			// 
			this.mSearchButton.AlwaysDrawBorder = false;
			this.mSearchButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.mSearchButton.BorderColor = System.Drawing.Color.Black;
			this.mSearchButton.Caption = "Search";
			this.mSearchButton.CenterImage = false;
			this.mSearchButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mSearchButton.DrawBorderOnHover = false;
			this.mSearchButton.ImageSize = new System.Drawing.Size(-1, -1);
			this.mSearchButton.Location = new System.Drawing.Point(96, 344);
			this.mSearchButton.Name = "mSearchButton";
			this.mSearchButton.Size = new System.Drawing.Size(50, 30);
			this.mSearchButton.State = AlreRo.Common.Fundamental.Components.BitmapButton.ButtonState.Normal;
			this.mSearchButton.TabIndex = 10;
			this.mSearchButton.Text = "Search";
			this.mSearchButton.Click += new System.EventHandler(this.mSearchButton_Click);

			this.Controls.Add(this.mSearchButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.mSearchForTextBox);
			this.Controls.Add(this.label2);
            this.Name = "SearchControl";
			this.Size = new System.Drawing.Size(248, 384);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
