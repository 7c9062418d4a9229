/*
 * Shows a toolbar customization dialog when the "Action.CustomizeToolbar" action runs, and also
 * defines a WinForms control that lets the user rebuild the main toolbar. The control reads the
 * current items of the "MainToolbar" component into an ordered toolbar strip and puts every other
 * known button into a second, optional strip. The Add, Remove, Insert Spacer and Move buttons
 * shift ButtonSelection entries between and within the two strips. On OK, the toolbar strip is
 * turned back into a ToolbarItem array and assigned to the toolbar; the five display-category
 * buttons are grouped into one multi-button item. ButtonSelectionCollection keeps its list, its
 * child controls and a single selected entry in step.
 */
using System;
using System.Drawing;

using Xenocode.Client.Attributes.AssemblyLevel;
using Xenocode.Client.Attributes;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;

using AlreRo.AlreRoWpfControls.WPFControls.Toolbar;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Customize Toolbar action
	/// </summary>
	[UsesType(typeof(ActionBinderAttribute))]
	[UsesType(typeof(CommonIcon))]
	[UsesType(typeof(CustomizeToolbar.CustomizeToolbarControl))]
	[ActionBinder("Action.CustomizeToolbar")]
	public class CustomizeToolbar : Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// Initializes a new instance of this control
		/// </summary>
		public CustomizeToolbar()
			: base("Action.CustomizeToolbar")
		{
        }
        
        /// <summary>
        /// Executes this action
        /// </summary>
        /// <param name="sender">Sender of the action</param>
        /// <param name="e">Action event arguments</param>
        /// <returns>True if successful, false otherwise</returns>
        public override bool Execute( object sender, ActionEventArgs e )
        {
            // The WPF toolbar dialog is built anew on each execution; the nested WinForms control
            // below is not involved here.
            AlreRo.AlreRoWpfControls.WPFControls.Toolbar.CustomizeToolbar toolbarSettings = new AlreRo.AlreRoWpfControls.WPFControls.Toolbar.CustomizeToolbar();
            bool? result = toolbarSettings.ShowDialog();
            toolbarSettings = null;

            return true;
        }        

		/// <summary>
		/// CustomizeToolbarControl - creates toolbar customizing dialog
		/// diplay in toolbar group
		/// </summary>
		[DialogBinder("Binder.Toolbar.Customize", Control = "Create", Modal=true ,DefaultWidth = 800, DefaultHeight = 300)]
		[RenameSymbol(false)]
        public class CustomizeToolbarControl : System.Windows.Forms.UserControl
		{
            /// <summary>
            /// Every button the toolbar can host; those not already on the toolbar fill the
            /// optional strip.
            /// </summary>
            private Products.MapCruiser.Application.ToolbarPanel.ToolbarButton [] mButtons;

            /// <summary>
            /// Left-to-right order of this strip is the order written back to the toolbar on OK.
            /// </summary>
            private ButtonSelectionCollection mToolbarButtons;
            /// <summary>
            /// Holds buttons that are not on the toolbar; spacers never land here, because Remove
            /// discards them instead of moving them.
            /// </summary>
            private ButtonSelectionCollection mOptionalButtons;
            
            private System.Windows.Forms.Button mMoveLeft;
            private System.Windows.Forms.Button mMoveRight;
            private System.Windows.Forms.Button mAdd;
            private System.Windows.Forms.Button mRemove;
            private System.Windows.Forms.Button mAddSpacer;
            private System.Windows.Forms.Button mOk;
            private System.Windows.Forms.Button mCancel;

            private System.Windows.Forms.GroupBox mToolbar;
            private System.Windows.Forms.GroupBox mOptions;

            /// <summary>
            /// Creates an instance of the CustomizeToolbarControl 
            /// </summary>
            public CustomizeToolbarControl()
            {
                InitializeComponents();
            }

            /// <summary>
            /// Creates the CustomizeToolbarControl.  
            /// <RequirementTag Tag="ITAR PWS">[6.1.8.1.0050]</RequirementTag>
            /// </summary>
            [RenameSymbol(false)]
            public static CustomizeToolbarControl Create
            {
                // Each read builds a new control; the DialogBinder attribute names this property
                // as the way to obtain the control.
                get { return new CustomizeToolbarControl(); }
            }

            private void InitializeComponents()
            {                
                mButtons = Products.MapCruiser.Application.ToolbarPanel.BCToolbar.AllButtons;

                // The "MainToolbar" component must be registered as a BCToolbar before this
                // control is built, since its items and item size drive the whole layout.
                Products.MapCruiser.Application.ToolbarPanel.BCToolbar toolbar = (Products.MapCruiser.Application.ToolbarPanel.BCToolbar)ComponentToolbox.GetComponent("MainToolbar");

                Products.MapCruiser.Application.ToolbarPanel.ToolbarItem [] tbItems = toolbar.Items;

                System.Windows.Forms.Panel dockPanel = new System.Windows.Forms.Panel();
                dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;

                // Leaves a 2 px margin between this control's edge and the filling dock panel.
                DockPadding.All = 2;
                Controls.Add( dockPanel );
                
                //Create the toolbar controls group
                
                mToolbar = new System.Windows.Forms.GroupBox();
                mToolbar.Text = "Toolbar";

                System.Windows.Forms.Panel toolbarPanel = new System.Windows.Forms.Panel();
                toolbarPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                toolbarPanel.AutoScroll = true;

                mToolbar.Controls.Add( toolbarPanel );

                //Create the optional controls group
                mOptions = new System.Windows.Forms.GroupBox();
                mOptions.Text = "Optional Buttons";

                System.Windows.Forms.Panel optionsPanel = new System.Windows.Forms.Panel();
                optionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                optionsPanel.AutoScroll = true;

                mOptions.Controls.Add( optionsPanel );

                //Adjust size and add to dock panel                               
                int dockPadding = 2;

                dockPanel.Controls.Add( mToolbar );
                dockPanel.Controls.Add( mOptions );

                mToolbar.Width = dockPanel.Width - 2 * dockPadding;
                mOptions.Width = dockPanel.Width - 2 * dockPadding;

                mToolbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ;
                mOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

                // Both groups are fixed at 400 by 114 and stacked, so the options group starts at
                // y = 2 + 114 = 116.
                mToolbar.Size = new Size( 400, 114 );
                mOptions.Size = new Size( 400, 114 );

                mToolbar.Location = new Point( dockPadding, dockPadding );
                mOptions.Location = new Point( dockPadding, dockPadding + mToolbar.Height );

                //Add buttons to the components
                mToolbarButtons = new ButtonSelectionCollection();
                mOptionalButtons = new ButtonSelectionCollection();

                toolbarPanel.Controls.Add( mToolbarButtons );
                optionsPanel.Controls.Add( mOptionalButtons );                

                mToolbarButtons.Location = new Point( dockPadding, dockPadding );
                mOptionalButtons.Location = new Point( dockPadding, dockPadding );

                //Process toolbar Items
                
                int currentX = 0;
                int currentY = 0;

                // With no items the toolbar strip stays empty, and every known button ends up in
                // the optional strip.
                if( tbItems != null )
                {
                    for( int i=0; i<tbItems.Length; i++ )
                    {
                        // Only the button an item is currently showing is listed, so a
                        // multi-button item appears as a single entry.
                        Products.MapCruiser.Application.ToolbarPanel.ToolbarButton tbButton = tbItems[i].CurrentButton;
                        ButtonSelection bs = null;

                        // Separators become spacer entries, which keep their own 15 by 32 default
                        // size instead of the toolbar item size.
                        if( tbButton is Products.MapCruiser.Application.ToolbarPanel.Separator )
                        {
                            bs = new SpacerButtonSelection();
                        }
                        else
                        {
                            bs = new ButtonSelection( tbButton );

                            bs.Width = toolbar.ItemWidth;
                            bs.Height = toolbar.ItemHeight;
                        }

                        // Add lays out all entries again, so the final positions come from the
                        // collection rather than these running coordinates.
                        bs.Location = new Point( currentX, currentY );
                        currentX += bs.Width;

                        mToolbarButtons.Add( bs );
                    }
                }

                //Process remaining buttons

                currentX = currentY = 0;

                for( int i = 0; i<mButtons.Length; i++ )
                {
                    // Membership is tested by Find's match on description, up image and action
                    // name, not by reference, so a button already on the toolbar is not offered
                    // twice.
                    if( !mToolbarButtons.Contains( mButtons[i] ) )
                    {
                        ButtonSelection bs = new ButtonSelection( mButtons[i] );
                        
                        bs.Width = toolbar.ItemWidth;
                        bs.Height = toolbar.ItemHeight;
                        
                        bs.Location = new Point( currentX, currentY );
                        currentX += bs.Width;

                        mOptionalButtons.Add( bs );
                    }
                }

                //Create Buttons to process buttons
                
                mAdd = new System.Windows.Forms.Button();
                mAdd.Text = "Add";
                mAddSpacer = new System.Windows.Forms.Button();
                mAddSpacer.Text = "Insert Spacer";
                mRemove = new System.Windows.Forms.Button();
                mRemove.Text = "Remove";
                mMoveLeft = new System.Windows.Forms.Button();
                mMoveLeft.Text = "Move Left";
                mMoveRight = new System.Windows.Forms.Button();
                mMoveRight.Text = "Move Right";

                mOk = new System.Windows.Forms.Button();
                mOk.Text = "OK";
                mCancel = new System.Windows.Forms.Button();
                mCancel.Text = "Cancel";

                // All seven command buttons share one 85 by 25 size, which the position arithmetic
                // below depends on.
                Size size = new Size( 85, 25 );

                mOk.Size = size;
                mCancel.Size = size;
                mAdd.Size = size;
                mAddSpacer.Size = size;
                mRemove.Size = size;
                mMoveRight.Size = size;
                mMoveLeft.Size = size;

                mAdd.Click += new EventHandler( mAdd_Click );
                mAddSpacer.Click += new EventHandler( mAddSpacer_Click );
                mRemove.Click += new EventHandler( mRemove_Click );
                mMoveLeft.Click += new EventHandler( mMoveLeft_Click );
                mMoveRight.Click += new EventHandler( mMoveRight_Click );

                mOk.Click += new EventHandler( mOk_Click );
                mCancel.Click += new EventHandler( mCancel_Click );

                // Add sits under the optional strip; the editing buttons sit in the toolbar panel
                // just below the toolbar strip.
                optionsPanel.Controls.Add( mAdd );

                toolbarPanel.Controls.Add( mRemove );
                toolbarPanel.Controls.Add( mAddSpacer );
                toolbarPanel.Controls.Add( mMoveLeft );
                toolbarPanel.Controls.Add( mMoveRight );

                dockPanel.Controls.Add( mOk );
                dockPanel.Controls.Add( mCancel );

                //Reposition for aesthetics

                mRemove.Location = new Point( dockPadding, toolbar.ItemHeight + dockPadding );
                // Each button starts 2 px after the previous one ends: Remove at x 2, Move Left at
                // 2+85+2 = 89, Move Right at 176, Insert Spacer at 263, all one item height plus 2
                // px down.
                mMoveLeft.Location = new Point( mRemove.Location.X + mRemove.Width + dockPadding, toolbar.ItemHeight + dockPadding );
                mMoveRight.Location = new Point( dockPadding + mMoveLeft.Location.X + mMoveLeft.Width, toolbar.ItemHeight + dockPadding );
                mAddSpacer.Location = new Point( dockPadding + mMoveRight.Location.X + mMoveRight.Width, toolbar.ItemHeight + dockPadding ); 

                // The strip is one item high after ResizeCollection, so with an item height of 32
                // Add lands at y = 2 + 2 + 32 = 36.
                mAdd.Location = new Point( dockPadding, dockPadding + mOptionalButtons.Location.Y + mOptionalButtons.Height );

                // OK and Cancel sit on the bottom edge of the dock panel, Cancel at x 89, and
                // their bottom-left anchors keep them there when the dialog is resized.
                mOk.Location = new Point( dockPadding, dockPanel.Height - dockPadding - mOk.Height );
                mCancel.Location = new Point( mOk.Location.X + mOk.Width + dockPadding, mOk.Location.Y );

                mOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
                mCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;                
            }           

			/// <summary>
			/// Moves the selected optional entry to the end of the toolbar strip; with nothing
			/// selected the click does nothing.
			/// </summary>
			private void mAdd_Click( object sender, EventArgs e )
			{
                ButtonSelection bs = mOptionalButtons.SelectedItem;

                if( bs != null )
                {
                    mOptionalButtons.Remove( bs );
                    mToolbarButtons.Add( bs );
                }
			}

            /// <summary>
            /// Inserts after the selected entry; when nothing is selected or the last entry is
            /// selected, appending gives that same end position. With four entries and index 1
            /// selected, the spacer goes to index 2.
            /// </summary>
            private void mAddSpacer_Click( object sender, EventArgs e )
            {
                SpacerButtonSelection bs = new SpacerButtonSelection();
                int currentIndex = mToolbarButtons.SelectedIndex;

                if( (currentIndex >= 0) && (currentIndex < mToolbarButtons.Count - 1 ) )
                {
                    mToolbarButtons.Insert( currentIndex + 1, bs );
                }
                else
                {
                    mToolbarButtons.Add( bs );
                }
            }

			/// <summary>
			/// Moves the selected entry back to the optional strip, but a spacer is simply dropped.
			/// </summary>
			private void mRemove_Click( object sender, EventArgs e )
			{
                ButtonSelection bs = mToolbarButtons.SelectedItem;

                if( bs != null )
                {
                    mToolbarButtons.Remove( bs );

                    if( !( bs is SpacerButtonSelection ) )
                    {
                        mOptionalButtons.Add( bs );
                    }
                }
                
			}

            /// <summary>
            /// The entry object stays the same, so it remains selected after the move.
            /// </summary>
            private void mMoveLeft_Click( object sender, EventArgs e )
            {
                ButtonSelection bs = mToolbarButtons.SelectedItem;

                if( bs != null )
                {
                    mToolbarButtons.MoveLeft( bs );
                }
            }

            private void mMoveRight_Click( object sender, EventArgs e )
            {
                ButtonSelection bs = mToolbarButtons.SelectedItem;

                if( bs != null )
                {
                    mToolbarButtons.MoveRight( bs );
                }
            }

			/// <summary>
			/// Rebuilds the whole toolbar from the strip's enumeration order; nothing is changed
			/// until OK is pressed.
			/// </summary>
			private void mOk_Click( object sender, EventArgs e )
			{
                Products.MapCruiser.Application.ToolbarPanel.BCToolbar cToolbar = (Products.MapCruiser.Application.ToolbarPanel.BCToolbar)ComponentToolbox.GetComponent("MainToolbar");

                Products.MapCruiser.Application.ToolbarPanel.ToolbarItem [] newItems = new Products.MapCruiser.Application.ToolbarPanel.ToolbarItem[mToolbarButtons.Count];

                int ctr = 0;

                foreach( object o in mToolbarButtons )
                {
                    ButtonSelection bs = (ButtonSelection)o;

                    Products.MapCruiser.Application.ToolbarPanel.ToolbarButton tbb = null;
                    
                    if( bs is SpacerButtonSelection )
                    {
                        // Each spacer becomes a fresh Separator, since spacer entries hold no
                        // button of their own.
                        tbb = new Products.MapCruiser.Application.ToolbarPanel.Separator();
                    }
                    else
                    {
                        tbb = bs.Button;
                    }

                    // The null check guards the Equals calls; any of these five display-category
                    // actions is expanded into a grouped item.
                    if( ( tbb.ActionName != null )
                        && ( tbb.ActionName.Equals( "Action.DisplayCategory.Standard" ) 
                            || tbb.ActionName.Equals( "Action.DisplayCategory.All" )
                            || tbb.ActionName.Equals( "Action.DisplayCategory.Base" )
                            || tbb.ActionName.Equals("Action.DisplayCategory.Preferences")
                            || tbb.ActionName.Equals( "Action.DisplayCategory.ImoStandardDisplay" ) ) )
                    {

                        // Slot order is fixed: IMO standard, base, standard, all other,
                        // preferences. The chosen button keeps its slot and the others are created
                        // new, so the group always holds all five.
                        Products.MapCruiser.Application.ToolbarPanel.ToolbarButton [] buttons = new Products.MapCruiser.Application.ToolbarPanel.ToolbarButton[5];

                        if( tbb.ActionName == "Action.DisplayCategory.ImoStandardDisplay" )
                        {
                            buttons[0] = tbb;
                        }
                        else
                        {
                            buttons[0] = new Products.MapCruiser.Application.ToolbarPanel.PushToolbarButton( "Action.DisplayCategory.ImoStandardDisplay", "Standard Display (IMO)", "bc_toolbar.bc_toolbar_32_strict_imo_standard.png" );
                        }

                        if( tbb.ActionName == "Action.DisplayCategory.Base" )
                        {
                            buttons[1] = tbb;
                        }
                        else
                        {
                            buttons[1] = new Products.MapCruiser.Application.ToolbarPanel.PushToolbarButton( "Action.DisplayCategory.Base", "Display Base (customizable)", "bc_toolbar.bc_toolbar_32_display_base.png" );
                        }

                        if( tbb.ActionName == "Action.DisplayCategory.Standard" )
                        {
                            buttons[2] = tbb;
                        }
                        else
                        {
                            buttons[2] = new Products.MapCruiser.Application.ToolbarPanel.PushToolbarButton( "Action.DisplayCategory.Standard", "Standard Display (customizable)", "bc_toolbar.bc_toolbar_32_standard_display.png" );
                        }

                        if( tbb.ActionName == "Action.DisplayCategory.All" )
                        {
                            buttons[3] = tbb;
                        }
                        else
                        {
                            buttons[3] = new Products.MapCruiser.Application.ToolbarPanel.PushToolbarButton( "Action.DisplayCategory.All", "All Other Information (customizable)", "bc_toolbar.bc_toolbar_32_all_other.png" );
                        }
                        if( tbb.ActionName == "Action.DisplayCategory.Preferences" )
                        {
                            buttons[4] = tbb;
                        }
                        else
                        {
                            buttons[4] = new Products.MapCruiser.Application.ToolbarPanel.PushToolbarButton( "Action.DisplayCategory.Preferences", "Display Category Preferences", "bc_toolbar.bc_toolbar_32_display_category_preferences.png" );
                        }

                        Products.MapCruiser.Application.ToolbarPanel.MultiToolbarItem mtbI = new Products.MapCruiser.Application.ToolbarPanel.MultiToolbarItem( buttons );

                        // The group always opens showing slot 0. If the strip held the Base
                        // button, that button goes into slot 1 and a new IMO button becomes
                        // current.
                        mtbI.CurrentButton = buttons[0];

                        newItems[ctr++] = mtbI;
                    }
                    else
                    {
                        // Any other button, including a new Separator, gets its own single-button
                        // item.
                        newItems[ctr++] = new Products.MapCruiser.Application.ToolbarPanel.ToolbarItem( tbb );
                    }
                }

                // The new array replaces the toolbar's items wholesale, and only afterwards is the
                // toolbar asked to resize.
                cToolbar.Items = newItems;
                
                cToolbar.ResizeCollapsable();

                this.Close();

			}

            /// <summary>
            /// Method called when we want to force the host form to close
            /// </summary>
            public void Close()
            {
                // Closing only happens when the direct parent is a Form; otherwise the call does
                // nothing.
                System.Windows.Forms.Form hostForm = this.Parent as System.Windows.Forms.Form;
                if( hostForm != null )
                {
                    hostForm.Close();
                }
            }

			private void mCancel_Click( object sender, EventArgs e )
			{
				// Cancel closes without touching the toolbar, so every change made in the strips
				// is discarded.
				Close();
			}

            /// <summary>
            /// A strip control whose ArrayList order is the display order and whose child controls
            /// mirror the list's members. At most one entry is selected at a time.
            /// </summary>
            private class ButtonSelectionCollection : System.Windows.Forms.UserControl, System.Collections.IEnumerable
            {
                /// <summary>
                /// Null when nothing is selected; SelectedIndex then reports -1.
                /// </summary>
                private ButtonSelection mSelectedItem;
                private System.Collections.ArrayList mToolbarButtons;

                public ButtonSelectionCollection()
                {
                    mToolbarButtons = new System.Collections.ArrayList();
                    ResizeCollection();
                }

                /// <summary>
                /// The width counts every entry as a full item width, so five entries of width 32
                /// give a 160 by 32 strip even when some of them are narrower spacers. This runs in
                /// the constructor, so "MainToolbar" must be available before any strip is created.
                /// </summary>
                private void ResizeCollection()
                {
                    Products.MapCruiser.Application.ToolbarPanel.BCToolbar tb = (Products.MapCruiser.Application.ToolbarPanel.BCToolbar)ComponentToolbox.GetComponent("MainToolbar");

                    this.Size = new Size( mToolbarButtons.Count * tb.ItemWidth, tb.ItemHeight );
                }

                /// <summary>
                /// Clears every entry before marking the sender, which keeps the selection single.
                /// </summary>
                private void bs_Click( object sender, EventArgs e )
                {
                    foreach (ButtonSelection item in mToolbarButtons)
                    {
                        item.Selected = false;
                    }

                    mSelectedItem = sender as ButtonSelection;                    

                    mSelectedItem.Selected = true;

                    this.Refresh();
                }

                /// <summary>
                /// The index follows ArrayList.Insert, so it must lie between 0 and Count. The
                /// entry is hooked for clicks, shown, laid out and left unselected.
                /// </summary>
                public void Insert( int index, ButtonSelection bs )
                {
                    bs.Click += new EventHandler( bs_Click );

                    Controls.Add( bs );
                    
                    mToolbarButtons.Insert( index, bs );

                    RepositionControls();

                    bs.Selected = false;

                    ResizeCollection();
                }

                public void Add( ButtonSelection bs )
                {
                    bs.Click += new EventHandler( bs_Click );

                    Controls.Add( bs );
                    
                    int index = mToolbarButtons.Add( bs );

                    RepositionControls();

                    // An entry removed while selected still has Selected true, so this reset stops
                    // it from arriving highlighted in the other strip.
                    bs.Selected = false;

                    ResizeCollection();
                }

                public void Remove( ButtonSelection bs )
                {
                    // Unhooking stops clicks on a moved entry from changing this strip's selection
                    // once the entry belongs to the other strip.
                    bs.Click -= new EventHandler( bs_Click );

                    // This is captured before removal; callers always pass the selected entry, so
                    // it is that entry's own index.
                    int oldIndex = SelectedIndex;

                    Controls.Remove( bs );
                    mToolbarButtons.Remove( bs );

                    // The entry that slides into the vacated index becomes selected. For example,
                    // removing index 2 of 5 selects the old index 3, and removing the last entry
                    // selects nothing.
                    if( ( oldIndex >= 0 ) && ( mToolbarButtons.Count > 0 ) )
                    {
                        if( oldIndex < mToolbarButtons.Count )
                        {
                            ButtonSelection adjBs = mToolbarButtons[oldIndex] as ButtonSelection;

                            if( adjBs != null )
                            {
                                adjBs.Selected = true;
                                mSelectedItem = adjBs;
                            }
                        }
                    }

                    // This clears the selection only when no neighbour took it over, which happens
                    // after removing the last or only entry.
                    if( bs == mSelectedItem )
                    {
                        mSelectedItem = null;
                    }

                    ResizeCollection();

                    RepositionControls();

                }

                /// <summary>
                /// Places entries left to right by each entry's own width. A button of 32, a spacer
                /// and another button land at x 0, 32 and 47.
                /// </summary>
                private void RepositionControls()
                {
                    int currentX = 0;
                    int currentY = 0;

                    foreach( ButtonSelection bs in mToolbarButtons )
                    {
                        bs.Location = new System.Drawing.Point( currentX, currentY );
                        currentX += bs.Width;
                    }
                }

                /// <summary>
                /// The first entry, or an entry not in the list (index -1), stays put.
                /// </summary>
                public void MoveLeft( ButtonSelection bs )
                {
                    int index = mToolbarButtons.IndexOf( bs );

                    if( index > 0 )
                    {
                        mToolbarButtons.RemoveAt( index );
                        mToolbarButtons.Insert( index - 1, bs );
                        RepositionControls();
                    }
                }

                public void MoveRight( ButtonSelection bs )
                {
                    int index = mToolbarButtons.IndexOf( bs );

                    // The last entry stays put; callers pass the selected entry, which is always
                    // in the list.
                    if( index < mToolbarButtons.Count - 1 )
                    {
                        mToolbarButtons.RemoveAt( index );
                        mToolbarButtons.Insert( index + 1, bs );
                        RepositionControls();
                    }
                }

                public int Count
                {
                    get { return mToolbarButtons.Count; }
                }

                public bool Contains( Products.MapCruiser.Application.ToolbarPanel.ToolbarButton btn )
                {
                    ButtonSelection bs = Find( btn );

                    return bs != null;
                }

                /// <summary>
                /// Compares description, up image and action name. Spacer entries have no button,
                /// so they never match.
                /// </summary>
                public ButtonSelection Find( Products.MapCruiser.Application.ToolbarPanel.ToolbarButton btn )
                {
                    foreach( ButtonSelection bs in mToolbarButtons )
                    {
                        if( bs.Button != null 
                            && bs.Button.Description == btn.Description
                            && bs.Button.UpImage == btn.UpImage
                            && bs.Button.ActionName == btn.ActionName
                           )
                        {
                            return bs;
                        }
                    }

                    return null;
                }

                public int SelectedIndex
                {
                    get 
                    {
                        if( mSelectedItem != null )
                        {
                            // Computed from list position each time, so it stays right after moves
                            // and inserts.
                            return mToolbarButtons.IndexOf( mSelectedItem );
                        }

                        return -1;
                    }
                }

                public ButtonSelection SelectedItem
                {
                    get { return mSelectedItem; }
                }
            
                public System.Collections.IEnumerator GetEnumerator()
                {
                    // Enumeration follows display order, which mOk_Click relies on to order the
                    // new toolbar items.
                    return mToolbarButtons.GetEnumerator();
                }
            }

            /// <summary>
            /// A single strip entry that paints its button's up image and draws a magenta frame
            /// while selected.
            /// </summary>
            private class ButtonSelection : System.Windows.Forms.UserControl
            {
                private bool mSelected;
                private Products.MapCruiser.Application.ToolbarPanel.ToolbarButton mButton;

                protected System.Windows.Forms.ToolTip mToolTip;

                public ButtonSelection( Products.MapCruiser.Application.ToolbarPanel.ToolbarButton btn )
                {
                    mButton = btn;
                    mToolTip = new System.Windows.Forms.ToolTip();
                    
                    // The tooltip is set only when there is a button with a description; spacers
                    // set their own.
                    if( mButton != null && mButton.Description != null )
                    {
                        mToolTip.SetToolTip( this, mButton.Description );
                    }
                }

                protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
                {
                    base.OnPaint(e);
 
                    System.Drawing.Graphics g = e.Graphics;

                    AlreRo.Common.Fundamental.Components.BitmapButton bb = null;
                    
                    if( mButton != null )
                    {
                        bb = mButton.BaseButton;
                    }

                    Image im = null;

                    if( bb != null )
                    {
                        im = bb.UpImage;
                    }

                    if( im != null )
                    {
                        // The image is drawn unscaled at the top-left corner; with no base button
                        // or no image, only the frame can appear.
                        g.DrawImage( im, 0, 0 );
                    }

                    if( mSelected )
                    {
                        int bw = 2;
                        Pen p = new Pen( Color.Magenta, bw );
                        // The 2 px pen frame is shrunk by its width to stay inside the control: a
                        // 32 by 32 entry gets a rectangle of 0, 0, 30, 30.
                        g.DrawRectangle( p, 0, 0, this.Width - bw, this.Height - bw );
                        p.Dispose();
                    }
                }

                public bool Selected
                {
                    get { return mSelected; }
                    // The setter repaints at once, so selection changes show without waiting for
                    // the next paint.
                    set { mSelected = value; this.Refresh(); }
                }

                public Products.MapCruiser.Application.ToolbarPanel.ToolbarButton Button
                {
                    get { return mButton; }
                }
            
            }

            /// <summary>
            /// A strip entry without a button, filled with the program text colour and sized 15 by
            /// 32.
            /// </summary>
            private class SpacerButtonSelection : ButtonSelection
            {
                public SpacerButtonSelection() 
                    : this( null )
                {
                    // The base constructor skips the tooltip because the button is null, so the
                    // spacer sets its own tooltip here.
                    mToolTip.SetToolTip( this, "Spacer" );
                }

                private SpacerButtonSelection( Products.MapCruiser.Application.ToolbarPanel.ToolbarButton btn )
                    : base( btn )
                {
                    // Needs the "ProgramColors" component to be registered; the same colour is
                    // used for the fill in OnPaint.
                    BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextForeColor;
                }

                protected override void OnPaint( System.Windows.Forms.PaintEventArgs e )
                {
                    // The base paint has no image to draw but frames a selected entry; the fill
                    // below covers that, so the frame is drawn again afterwards.
                    base.OnPaint( e );

                    System.Drawing.Graphics g = e.Graphics;

                    using( SolidBrush sb = new SolidBrush(((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextForeColor) )
                    {
                        g.FillRectangle( sb, 0, 0, this.Width, this.Height );
                    }

                    if( Selected )
                    {
                        int bw = 2;
                        Pen p = new Pen( Color.Magenta, bw );
                        g.DrawRectangle( p, 0, 0, this.Width - bw, this.Height - bw );
                        p.Dispose();
                    }
                }

                protected override System.Drawing.Size DefaultSize
                {
                    // Spacers are never sized explicitly, so this default fixes their size at 15
                    // by 32 whatever the toolbar item size is.
                    get  { return new Size( 15, 32 ); }
                }
            }
		}	
	}
    
}
