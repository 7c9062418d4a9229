/*
 * A layout cell that hosts one item's control inside its panel. A text item gets a TextPanel, a
 * custom item gets a control fetched through its binder, and a live cell with no bound item gets a
 * picture box placeholder. OnLayout runs the one-time Initialize first, then derives padding from
 * pixel-plus-percent values, adds or removes a selector bar along the top, and sizes the hosted
 * control into the rest. Items move between cells by drag and drop through DragItem and SwapItems,
 * which clear both cells, exchange items and rebuild them. ParentChanged handlers queue
 * RefreshItem, which runs ClearItem then SetupItem, through BeginInvoke, and flags record which
 * handlers were attached so the finalizer can detach them.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;

using AlreRo.Common.Modeling.Orienteering.Alarms;

using AlreRo.Components.Widgets;

using AlreRo.Application.Layouts.Panels;
using AlreRo.Application.Layouts.Events;
using AlreRo.Application.Layouts.Items;
using AlreRo.Common.Fundamental.Foundation;
using PropertyEventArgs = AlreRo.Application.Layouts.Events.PropertyEventArgs;

namespace AlreRo.Application.Layouts.Cells {
	public class Cell : CellBase {
		#region Fields
		/// <summary>
		/// Created by OnLayout while ShowSelector is on and the layout is unlocked; OnLayout and
		/// ClearItem dispose it and set it to null.
		/// </summary>
		SelectorBar mSelectorBar;
		bool mShowSelector;
		Item mItem;
		/// <summary>
		/// The control shown for the current item: a TextPanel, a binder-supplied control, a
		/// placeholder button or a PictureBox. It is null after ClearItem.
		/// </summary>
		Control mControl;
		/// <summary>
		/// True when this cell holds the bound custom control itself, so ClearItem may run the
		/// binder's destroy action on it. False while the cell shows the placeholder button
		/// instead.
		/// </summary>
		bool mTargetControlParentChanged;

		/// <summary>
		/// Accessor that OnTextUpdate reads the displayed value through; while it is null,
		/// OnTextUpdate does nothing.
		/// </summary>
		AlreRo.Common.Fundamental.Binders.Accessor mAccessor;
		/// <summary>
		/// Lets Initialize run its setup only once, however often OnLayout is called.
		/// </summary>
		bool mInitialized = false;
		/// <summary>
		/// These flags record which handlers SetupItem and Initialize attached, so the finalizer
		/// detaches only what was hooked.
		/// </summary>
		bool mParentControlChanged1Added = false;
		bool mParentControlChanged2Added = false;
		bool mBtnClickHandlerAdded = false;
		bool mTextHandlersAdded = false;
		bool mPictureBoxHandlersAdded = false;
		#endregion

		#region Construction
		/// <summary>
		/// Only stores the item; no control is built until the first OnLayout calls Initialize.
		/// </summary>
		public Cell(Layout layout, CellCollection parent, bool preview, string name, Item item, Color back, Color fore)
			: base(layout, parent, preview, name, back, fore) {
			mItem = item;
		}
		
		/// <summary>
		/// Preview cells hooked their panel's drag events in Initialize. Live cells hooked handlers
		/// on mControl according to the flags checked below.
		/// </summary>
		~Cell() {
            /* Unhook Event Delegates before Disposing Cell */
			if (Preview) {
				Panel.DragEnter -= new DragEventHandler(DragEnter);
                Panel.DragDrop -= new DragEventHandler(DragDrop);
				Panel.ItemDrag -= new DefaultHandler(ItemDrag);
		    }

            if (mParentControlChanged1Added) {
                mControl.ParentChanged -= new EventHandler(mControl_ParentChanged);
            }
            if (mParentControlChanged2Added) {
                mControl.ParentChanged -= new EventHandler(mControl_ParentChanged2);
            }
            if (mBtnClickHandlerAdded && mControl is Button) {
                Button btn = mControl as Button;
                btn.Click -= new EventHandler(btn_Click);
            }
            else {
                // Text handlers are detached only when this cell has child controls and mControl
                // is a TextPanel. The picture box handler is tried only if that did not happen.
                bool textHandlersRemoved = false;
                if (mTextHandlersAdded) {
                    if (this.Controls.Count > 0) {
                        if (mControl is TextPanel) {
                            TextPanel textPanel = mControl as TextPanel;
                            textPanel.ItemDrag -= new DefaultHandler(ItemDrag); 
                            mControl.Validating -= new System.ComponentModel.CancelEventHandler(mTextBox_Validating);
                            mControl.DragEnter -= new DragEventHandler(DragEnter);
                            mControl.DragDrop -= new DragEventHandler(DragDrop);
                            textHandlersRemoved = true;
                        }
                    }
                }
                if (!textHandlersRemoved && mPictureBoxHandlersAdded) {
                    if (mControl is PictureBox) {
                        PictureBox pb = mControl as PictureBox;
                        pb.SizeChanged -= new EventHandler(pb_SizeChanged);
                    }
                }
            }
        }
        #endregion

		#region Properties
		public Item Item {
			get { return mItem; }
			// Assigning an item does not rebuild the control; SwapItems calls SetupItem
			// afterwards. A shown selector bar is synced to the new item.
			set { 
                mItem = value;
				if(mSelectorBar != null) {
					if(ShowSelector) {
						mSelectorBar.SetSelectedItem(value);
					}
				}
			}
		}

		[System.ComponentModel.Category("Colors"),System.ComponentModel.Description("The foreground color of the cell."), Xenocode.Client.Attributes.RenameSymbol(false)]
		public Color ItemForeColor {
			// Falls back to the cell's own ForeColor when there is no item or the item's color is
			// empty.
			get { return ((mItem == null || mItem.ForeColor.IsEmpty) ? ForeColor : mItem.ForeColor); }
			set {
				if(mItem != null) {
					// A value equal to the cell color is stored as Color.Empty, so the item keeps
					// following the cell. With cell ForeColor Black, setting Black stores Empty,
					// and the getter still returns Black.
					Color fore = ((value == ForeColor) ? Color.Empty : value);
					// Skips UpdateColors when nothing changed. With no item, the setter does
					// nothing.
					if(fore != mItem.ForeColor) {
						mItem.ForeColor = fore;
						this.UpdateColors(false);
					}
				}
			}
		}

		[System.ComponentModel.Category("Colors"),System.ComponentModel.Description("The background color of the cell."), Xenocode.Client.Attributes.RenameSymbol(false)]
		public Color ItemBackColor {
			get { return ((mItem == null || mItem.BackColor.IsEmpty) ? BackColor : mItem.BackColor); }
			set {
				if(mItem != null) {
					// Same rule as ItemForeColor: matching the cell's BackColor stores
					// Color.Empty.
					Color back = ((value == BackColor) ? Color.Empty : value);
					if(back != mItem.BackColor) {
						mItem.BackColor = back;
						this.UpdateColors(false);
					}
				}
			}
		}

		/// <summary>
		/// Item color entries appear only while an item is assigned, and they default to the cell
		/// colors. Show Selector is always listed.
		/// </summary>
		protected override void FillPropertyBag(PropertyBag bag) {
			base.FillPropertyBag(bag);
			IPropertySpec spec;
			if(Item != null) {
			    spec = new PropertyInfoSpec(this, "ItemForeColor", "Item ForeColor");
				spec.DefaultValue = ForeColor;
				bag.Add(spec);
				
		        spec = new PropertyInfoSpec(this, "ItemBackColor", "Item BackColor");
				spec.DefaultValue = BackColor;
				bag.Add(spec);
			}
            spec = new PropertyInfoSpec(this, "ShowSelector", "Show Selector");
			spec.DefaultValue = false;
			bag.Add(spec);
		}
        /// <summary>
        /// Matches on the item's binder name and returns whatever mControl currently is, which may
        /// be the placeholder button or null.
        /// </summary>
        public override Control FindControl(string binder) {
			if(mItem != null) {
				if(mItem.BinderName == binder) {
					return mControl;
                }
			}
            return null;
		}

        public override Item FindItem(string name) {
            if (mItem != null) {
                if (mItem.Name == name) {
                    return mItem;
                }
            }
            return null;
        }
	    #endregion

		#region Overrides
		/// <summary>
		/// Initialize must run before layout so that the hosted control exists before it is
		/// positioned.
		/// </summary>
		internal override void OnLayout() {
            Initialize();
            // Declared outside the try so the catch block can log the padding values computed
            // before the failure.
            int leftPadding_ = 0;
            int rightPadding_ = 0;
            int topPadding_ = 0;
            int bottomPadding_ = 0;
			try {
				// Pixels plus a truncated percent of the panel size. PadLeft of 4 px and 10% on a
				// 300 px wide panel gives 4 + 30 = 34.
				int leftPadding = leftPadding_ = PadLeft.Pixels       + (int)(PadLeft.Percent       * Panel.Width / 100f);
				int rightPadding = rightPadding_ = PadRight.Pixels    + (int)(PadRight.Percent      * Panel.Width / 100f);
				int topPadding = topPadding_ = PadTop.Pixels          + (int)(PadTop.Percent        * Panel.Height / 100f);
				int bottomPadding = bottomPadding_ = PadBottom.Pixels + (int)(PadBottom.Percent    * Panel.Height / 100f);

                Panel.DockPadding.Left = leftPadding;
                Panel.DockPadding.Right = rightPadding;
                Panel.DockPadding.Top = topPadding;
                Panel.DockPadding.Bottom = bottomPadding;
                
                int top;
				// A locked layout never shows the selector, even when ShowSelector is set.
				if (ShowSelector && !this.Layout.Locked) {
					if(mSelectorBar == null) {
						mSelectorBar = new SelectorBar(this);
						mSelectorBar.Anchor = AnchorStyles.None;
	                    mSelectorBar.Dock = DockStyle.None;
						this.Controls.Add(mSelectorBar);
					}
					// The bar spans the panel's full width at the top, and the hosted control
					// starts below its height.
					mSelectorBar.Bounds = new Rectangle(0, 0, Panel.Width, 50);
					top = mSelectorBar.Height;
				}
				else {
					if(mSelectorBar != null) {
						this.Controls.Remove(mSelectorBar);
						// The removed bar is disposed only when its handle exists and it is not
						// already disposed; either way the reference is dropped.
						if(mSelectorBar.IsHandleCreated) { 
						    if (!mSelectorBar.IsDisposed) {
							    mSelectorBar.Dispose();
							}
						}
						mSelectorBar = null;
					}
					top = 0;
				}

				if(mControl != null) {
                    // A picture box placeholder pins the bar to the top left; any other control
                    // leaves it unanchored.
                    if (mControl is PictureBox && mSelectorBar != null) {
                        mSelectorBar.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                    }
                    else if (mSelectorBar != null) {
                        mSelectorBar.Anchor = AnchorStyles.None;
                    }
					// On a 300x200 panel with padding 34 left, 6 right, 0 top and bottom and a 50
					// px bar, the bounds are (34, 50, 260, 150).
					mControl.Bounds = new Rectangle(leftPadding, top + topPadding, Panel.Width - (rightPadding + leftPadding), Panel.Height - (top + topPadding + bottomPadding));
				}
				if(mSelectorBar != null) {
					mSelectorBar.UpdateButtons();
				}
			}
			catch(Exception ex) {
                ErrorLog.Add(ex, "Cell.OnLayout" + Environment.NewLine +
                    "leftPadding = " + leftPadding_.ToString() + ", rightPadding = " + rightPadding_.ToString() + ", topPadding = " + topPadding_.ToString() + ", bottomPadding = " + bottomPadding_.ToString());
			}
		}
		/// <summary>
		/// Preview cells only accept drops and take colors. Live cells build their item control
		/// through SetupItem.
		/// </summary>
		void Initialize() {
			if (mInitialized) return;
            
			mInitialized = true;
			if(Preview) {
				Panel.DragEnter += new DragEventHandler(DragEnter);
				Panel.DragDrop += new DragEventHandler(DragDrop);
				Panel.ItemDrag += new DefaultHandler(ItemDrag);
                Panel.AllowDrop = true;
				UpdateColors(false);
			}
			else {
				SetupItem();
			}
		}
		/// <summary>
		/// Releases the item's control before the base class clears the rest.
		/// </summary>
		public override void Clear() {
			ClearItem();
			base.Clear();
		}
		#endregion

		#region Switching Stuff
		/// <summary>
		/// Drag payload carrying the dragged item and the cell it came from; DragEnter and DragDrop
		/// look it up by this type.
		/// </summary>
		public struct DragItem {
			public readonly Item Item;
			public readonly Cell Source;

			public DragItem(Item item, Cell source) {
				Item = item;
				Source = source;
			}
		}
		/// <summary>
		/// Ignored on a locked layout. Both cells are cleared before their items change, so each
		/// old control is released while mItem still names its item. Property events report old and
		/// new values before each assignment. The source cell receives this cell's old item, then
		/// both are rebuilt, refreshed and repainted.
		/// </summary>
		public void SwapItems(DragItem dragItem) {
			if(Layout.Locked) return;
			if(mItem != null) {
				// The AlarmList toggle is set back to true before its cell is cleared; SetupItem
				// sets it to false while the list is hosted.
				if(mItem.Name.Equals("AlarmList")) {
					((AlarmManager)ComponentToolbox.GetComponent("AlarmManager")).AllowAlarmDialogPopUpToggle = true;
				}
			}
            Cell source = dragItem.Source;
			Item si = dragItem.Item;
			ClearItem();
			// Without a source cell only this cell changes.
			if(source != null) {
				source.ClearItem();
			}

			if(source != null) {
				PropertyEventArgs spea = new PropertyEventArgs("Item", source.mItem, this.mItem);
				base.OnPropertyChanged(source.Panel, spea);
				source.Item = this.mItem;
			}

			PropertyEventArgs ea = new PropertyEventArgs("Item", this.mItem, si);
			base.OnPropertyChanged(Panel, ea);
			Item = si;

			SetupItem();
			if(source != null) {
				source.SetupItem();
			}

			OnTextUpdate();
			Panel.Invalidate();
			if(source != null) {
				source.OnTextUpdate();
				source.Panel.Invalidate();
			}
		}
		#endregion
	
		#region Color
		/// <summary>
		/// A CellPanel control updates its own colors. Any other control takes the program-wide
		/// colors, set through BeginInvoke when called off its UI thread.
		/// </summary>
		public override void UpdateColors(bool updateChildren) {
			base.UpdateColors (updateChildren);

            CellPanel cellPanel = mControl as CellPanel;
            if (cellPanel != null)
            {
				cellPanel.UpdateColors();
			}
            else if (mControl != null) {
				if(mControl.InvokeRequired) {
					mControl.BeginInvoke((MethodInvoker)delegate {
						mControl.BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).BackColor;
						mControl.ForeColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).ForeColor;
						mControl.Invalidate();
					});
				}
				else {
					mControl.BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).BackColor;
					mControl.ForeColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).ForeColor;
					mControl.Invalidate();
				}
			}
		}
		#endregion
	
		#region Setup
		/// <summary>
		/// Starts at the control's parent, not the control itself, and returns the nearest
		/// CellPanel ancestor, or null.
		/// </summary>
		CellPanel GetParentPanel(Control c) {
            if (c == null) return null;
			for(Control p = c.Parent; p != null; p = p.Parent) {
				CellPanel cp = p as CellPanel;
				if(cp != null) return cp;
			}
			return null;
		}
		
		void SetupItem() {
			SetupItem(false);
		}
        public LayoutManager Manager { 
            get { return Layout.Controller.Manager; }
        }
		/// <summary>
		/// Only live cells with an item and binder build a control. itemSetup becomes true even
		/// when building throws or yields no control, so no placeholder picture box replaces a
		/// failed item.
		/// </summary>
		void SetupItem(bool force) {
			bool itemSetup = false;
			if(!Preview) {
				if(mItem != null && mItem.Binder != null) {
					try {
						if(mItem is CustomItem) {
							if(mItem != null) {
								if(mItem.Name.Equals("AlarmList")) {
									((AlarmManager)ComponentToolbox.GetComponent("AlarmManager")).AllowAlarmDialogPopUpToggle = false;
								}
							}
							CustomItem ci = (CustomItem)mItem;
						    Accessor accessor = null;
						    try {
						        // A failing GetCreateAccessor is logged and leaves the accessor
						        // null, so mControl stays null.
						        accessor = ci.Binder.GetCreateAccessor(mItem.Type);
						    }
						    catch (Exception x) {
						        ErrorLog.Add(x, "Cell.SetupItem - Binder.GetCreateAccessorFailed");
						    }
							mControl = null;
							try {
                                if (accessor != null) {
                                    mControl = accessor.InvokeGet() as Control;
                                }
							}
							catch (Exception x) {
								ErrorLog.Add(x, "Cell.SetupItem - CustomBinder missing");
							}
							bool looking4alarm = false;
							if(mControl != null) {
								// A control that already has a parent may be held by another cell.
								// With force set, as after a button click, this check is skipped
								// and the control is taken over.
								if(mControl.Parent != null) {
									CellPanel parentPanel = GetParentPanel(mControl);
									if ((force == false) && (parentPanel != null)) {
										// Within the same layout, a holder Cell that has a
										// selector bar gives up the item. Failing that, this cell
										// drops the control if it has a bar itself; otherwise the
										// control moves here.
										if (parentPanel.Cell.Layout == this.Layout) {
											Cell cell = parentPanel.Cell as Cell;
											if (cell != null && cell.mSelectorBar != null) {
												cell.mSelectorBar.ResetIndex();
												cell.Item = null;
											} else if (mSelectorBar != null) {
												mControl = null;
												mSelectorBar.ResetIndex();
											}
										}
										else if (Manager.ContainsLayout(parentPanel.Cell.Layout)) {
											mControl.ParentChanged += new EventHandler(mControl_ParentChanged2);
											mParentControlChanged2Added = true;
											looking4alarm = true;

											Button btn = new Button();
											btn.Text = ci.Name + " is used. Click to Move.";
											btn.Click += new EventHandler(btn_Click);
											mBtnClickHandlerAdded = true;
											btn.FlatStyle = FlatStyle.Flat;
											mControl = btn;
										}
									}
								}
							}
							// While the button is shown, the cell does not own the control, so
							// ClearItem must not destroy it.
							if (looking4alarm) {
								mTargetControlParentChanged = false;
							} else {
								mTargetControlParentChanged = true;
							}
							if(mControl != null) {
								// Anchor and dock are cleared because OnLayout sets the bounds
								// directly.
								if(mControl.Anchor != AnchorStyles.None) {
									mControl.Anchor = AnchorStyles.None;
								}
								if(mControl.Dock != DockStyle.None) {
									mControl.Dock = DockStyle.None;
								}
								// Reparenting raises ParentChanged on the control, which the
								// previous holder's handler reacts to.
								if(mControl.Parent != Panel) {
									mControl.Parent = Panel;
								}
								// Hooked after reparenting, so this cell's own move does not
								// trigger its own refresh; ClearItem detaches it.
								mControl.ParentChanged += new EventHandler(mControl_ParentChanged);
								mParentControlChanged1Added = true;
							}
						}
						else if(mItem is TextItem) {
							TextItem textItem = (TextItem)mItem;
							// Text items get a fresh TextPanel in this cell's Controls. It
							// forwards drags, and validation refreshes the text.
							TextPanel textPanel = new TextPanel(this);
							mControl = textPanel;
							mControl.Anchor = AnchorStyles.None;
							mControl.Dock = DockStyle.None;
							Controls.Add(mControl);
							textPanel.ItemDrag += new DefaultHandler(ItemDrag);
							mControl.Validating += new System.ComponentModel.CancelEventHandler(mTextBox_Validating);
							mControl.DragEnter += new DragEventHandler(DragEnter);
							mControl.DragDrop += new DragEventHandler(DragDrop);
							mTextHandlersAdded = true;

							mAccessor = null;
					        try {
							    // A failed lookup leaves mAccessor null, which makes OnTextUpdate
							    // a no-op and resets the selector below.
							    mAccessor = textItem.Binder.GetAccessor(mItem.Type);
					        }
					        catch (Exception x) {
					            ErrorLog.Add(x, "Cell.SetupItem - Binder.GetAccessor Failed");
					        }

                            Trigger[] triggers = null;
                            try {
                                triggers = textItem.Binder.GetTriggers(mItem.Type);
                            }
                            catch (Exception x) {
                                ErrorLog.Add(x, "Cell.SetupItem = Binder.GetTriggers failed");
                            }
                            if(triggers != null) {
								for(int i = 0; i < triggers.Length; i++) {
									Trigger trigger = triggers[i];
									if(trigger != null) {
										// Each trigger calls OnTextUpdate when it fires; ClearItem
										// removes these subscriptions.
										trigger.Add(new TextUpdate(OnTextUpdate));
									}
								}
							}
							if(mAccessor == null && mSelectorBar != null) {
								mSelectorBar.ResetIndex();
							}
						}
					}
					catch(Exception ex) {
						// Any failure leaves the cell with no control and no accessor.
						ErrorLog.Add(ex, "Cell.SetupItem");
						mControl = null;
						mAccessor = null;
						if(mSelectorBar != null) {
							mSelectorBar.ResetIndex();
						}
					}
					itemSetup = true;
                }
			}
            // Live cells with no bound item get a centered picture box; its size handler shows the
            // help bitmap when it fits.
            if (!Preview && !itemSetup) {
                PictureBox pictureBox = new PictureBox();
                pictureBox.SizeChanged += new EventHandler(pb_SizeChanged);
                mPictureBoxHandlersAdded = true;
                pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
                pictureBox.Dock = DockStyle.None;
                mControl = pictureBox;
                Controls.Add(mControl);
            }

			// Applies colors and the current text to whichever control was installed.
			UpdateColors(false);
			OnTextUpdate();
		}
		void ClearItem() {
			// Preview cells host no item control; a live cell without a control has nothing to
			// release.
			if(Preview) return;
			if(mControl == null) {
				return;
			}
			// Detached first, so removing the control below does not queue another refresh.
			mControl.ParentChanged -= mControl_ParentChanged;
		    mParentControlChanged1Added = false;
			if(mItem != null) {
				if(mItem.Name.Equals("AlarmList")) {
					((AlarmManager)ComponentToolbox.GetComponent("AlarmManager")).AllowAlarmDialogPopUpToggle = true;
				}
			}
			if(mItem != null && mItem.Binder != null) {
				try {
					if(mItem is CustomItem) {
						// The destroy action runs only when this cell owns the bound control, not
						// while it shows the placeholder button.
						if (mTargetControlParentChanged) {
							CustomItem ci = (CustomItem)mItem;
							BinderAction destroy = ci.Binder.GetDestroyAction(mItem.Type);
							if (!(destroy is null)) {
								destroy.Invoke(mControl);
							}
						}
					}
					else if(mItem is TextItem) {
						TextItem textItem = (TextItem)mItem;
						// Unsubscribes OnTextUpdate from the triggers SetupItem subscribed it to,
						// then disposes the TextPanel.
						Trigger[] triggers = textItem.Binder.GetTriggers(mItem.Type);
						if(triggers != null) {
							for(int i = 0; i < triggers.Length; i++) {
								Trigger trigger = triggers[i];
								if(trigger != null) {
									trigger.Remove(new TextUpdate(OnTextUpdate));
								}
							}
						}
						mControl.Dispose();
					}
				}
				catch(Exception ex) {
					ErrorLog.Add(ex, "Cell.ClearItem");
				}
			}
		    try {
                // The control is removed only if it sits in this cell's Controls.
                if (this.Controls.Contains(mControl)) {    
				    this.Controls.Remove(mControl);
			    }
            }
            catch (Exception ex) {
                ErrorLog.Add(ex, "Cell.ClearItems");
            }
			mControl = null;
			mAccessor = null;
			// The selector bar goes too; OnLayout recreates it while ShowSelector is on.
			if(mSelectorBar != null) {
				try {
					this.Controls.Remove(mSelectorBar);
					if(!mSelectorBar.IsDisposed) {
						mSelectorBar.Dispose();
					}
				}
				catch (Exception ex) {
					ErrorLog.Add(ex, "Error disposing cell selector bar");
				}
				mSelectorBar = null;
			}
		}
		/// <summary>
		/// Runs only for a live TextItem shown in a TextPanel with an accessor. A failed read
		/// leaves the value null, and a failed format leaves the text as "N/A". Both failures are
		/// logged.
		/// </summary>
		protected void OnTextUpdate() {
			if(mAccessor == null) return;
			if(Preview) return;
			TextItem textItem = mItem as TextItem;
			TextPanel textPanel = mControl as TextPanel;
			if(textItem == null || textPanel == null) return;
			bool textUnits = ((Option)ComponentToolbox.GetComponent("GeneralOptions")).ShowTextCellUnits;
			string title = textItem.Title;
			string s = "N/A";
			object value = null;
			try {
				value = mAccessor.InvokeGet();
			} 
			catch (Exception x) {
				ErrorLog.Add(x, "Cell.OnTextUpdate");
			}
			try {
				s = ((UnitSystem)ComponentToolbox.GetComponent("UnitSystem")).FormatObject(value, textItem.Format, textUnits);
			} 
			catch (Exception x) {
				ErrorLog.Add(x, "Cell.OnTextUpdate");
			}
			textPanel.TextString = s;
            textPanel.ShortTitle = UpdateShortTitle(title, value, textUnits);
            textPanel.LongTitle = title;
			textPanel.Invalidate();
		}
        /// <summary>
        /// With units shown, the full title is used as is. Otherwise a Measure value adds its
        /// optimal unit abbreviation: a title Depth whose optimal measure abbreviates as m gives
        /// "Depth m". An angle with ShowTMinTitle also appends its NorthString.
        /// </summary>
        private string UpdateShortTitle(string title, object obj, bool showUnits) {
            // show units and use the long titles for both the short and long title 
            if (showUnits == true) {
                return title;
            }

            // if not show the optimal units and use the short title
            Measure measure = obj as Measure;
            if (!(measure is null)) {
                Measure useMeasure = null;
                try {
                    string shortTitle = string.Empty;

                    useMeasure = measure.GetOptimal();
                    shortTitle = title + " " + useMeasure.Abbreviation;

                    Angle angle = measure as Angle;
                    if (!(angle is null) && ((AngleMeasure)angle).ShowTMinTitle) {
                        shortTitle = shortTitle + " " + ((AngleMeasure)angle).NorthString; // is TMin or is M affects the display
                    }
                    return shortTitle;
                }
                catch (Exception x) {
                    ErrorLog.Add(x, "Cell.UpdateShortTitle");
                    return title;
                }
            }
            return title;
        }
		#endregion
		
		#region properties
		public string ItemName {
			get { return mItem != null ? mItem.Name : null; }
		}
        public string TagName {
			// Returns "empty" rather than null when no item is assigned.
			get { return mItem != null ? mItem.TagName : "empty"; }
		}
		#endregion
		
		#region
		[System.ComponentModel.Category("Properties"),System.ComponentModel.Description("Show the Selector and Splitter Header on this Cell."), Xenocode.Client.Attributes.RenameSymbol(false)]
		public bool ShowSelector {
			get { return mShowSelector; }
			set { 
				if(value != mShowSelector) {
					PropertyEventArgs ea = new PropertyEventArgs("ShowSelector", mShowSelector, value);
					mShowSelector = value;
					OnPropertyChanged(Panel, ea);
				}
			}
		}
		#endregion
		
		#region event handlers
		void mTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			OnTextUpdate();
		}
		
		/// <summary>
		/// A move is offered only when the dragged item differs from this cell's item, so a cell
		/// refuses its own item.
		/// </summary>
		void DragEnter(object sender, DragEventArgs e) {
			e.Effect = DragDropEffects.None;
			if(e.Data.GetDataPresent(typeof(DragItem))) {
				object o = e.Data.GetData(typeof(DragItem));
				if(((DragItem)o).Item != mItem) {
					e.Effect = DragDropEffects.Move;
				}
			}
		}
		/// <summary>
		/// Data that is not a DragItem is ignored.
		/// </summary>
		void DragDrop(object sender, DragEventArgs e) {
			object o = e.Data.GetData(typeof(DragItem));
            if (o is DragItem) {
				DragItem di = (DragItem)o;
			    SwapItems(di);
            }
        }
        /// <summary>
        /// Starts the drag with this cell as the source; the panel argument is not used.
        /// </summary>
        void ItemDrag(CellPanel panel) {
            Panel.DoDragDrop(new DragItem(mItem, this), DragDropEffects.Move);
        }
		/// <summary>
		/// The help bitmap shows only on an unlocked layout when the box is at least as large as
		/// the bitmap in both sides. The reference check skips reassigning the same image.
		/// </summary>
		void pb_SizeChanged(object sender, EventArgs e) {
		   PictureBox pb = sender as PictureBox;
		   if (pb != null) {
                if (this.Manager.SelectorHelpBitmap != null) {
                    Bitmap toImage = (this.Layout.Locked || (pb.Width < this.Manager.SelectorHelpBitmap.Width || pb.Height < this.Manager.SelectorHelpBitmap.Height))
                        ? null
                        : this.Manager.SelectorHelpBitmap;

                    // only refresh the placeholder if the toImage is not the same image
                    if (!object.ReferenceEquals(pb.Image, toImage)) {
                        pb.Image = toImage;
                    }
                }
			}
		}
		/// <summary>
		/// The queued forced refresh skips the holder check in SetupItem and pulls the bound
		/// control into this cell's panel.
		/// </summary>
		void btn_Click(object sender, EventArgs e) {
			InvokeRefreshItem(true);
            // The cell still holds the placeholder button; the queued forced refresh marks it as
            // owner once it takes the bound control over.
            mTargetControlParentChanged = false;
		}
        
        public bool TargetControlParentChanged {
            get { return mTargetControlParentChanged; }
        }
        
        /// <summary>
        /// When the hosted control lands in a cell of another layout while this layout is still
        /// managed, a refresh is queued so this cell rebuilds and shows the placeholder button.
        /// </summary>
        void mControl_ParentChanged(object sender, EventArgs e) {
            if (Manager.ContainsLayout(this.Layout)) {
                CellPanel cp = GetParentPanel(sender as Control);
                if (cp != null) {
                    if (cp.Cell.Layout != this.Layout) {
                        InvokeRefreshItem(false);
                    }	
                }
            }
        }
		/// <summary>
		/// When the watched control loses its parent, the handler detaches itself and queues a
		/// refresh to take the control over.
		/// </summary>
		void mControl_ParentChanged2(object sender, EventArgs e) {
			Control c = sender as Control;
			if(c.Parent == null) {
                c.ParentChanged -= new EventHandler(mControl_ParentChanged2);
                mParentControlChanged2Added = false;
				InvokeRefreshItem(false);
			}
		}
		/// <summary>
		/// BeginInvoke defers the rebuild until the current event has finished, so controls are not
		/// cleared midway through a reparent.
		/// </summary>
		void InvokeRefreshItem(bool force) {
			Panel.BeginInvoke(new RefreshDelegate(RefreshItem), new object[] { force });
		}
		delegate void RefreshDelegate(bool force);
		/// <summary>
		/// Clearing must come first, so the old control's handlers and triggers are released before
		/// SetupItem builds the new one.
		/// </summary>
		void RefreshItem(bool force) {
			ClearItem();
			SetupItem(force);
		}
		#endregion
	}
}
