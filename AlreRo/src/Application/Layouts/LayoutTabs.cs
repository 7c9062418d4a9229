/*
 * Builds the right-click menu for a layout tab and the bottom-docked tab strip that shows it.
 * LayoutTabs makes a fresh LayoutTabContextMenu each time the base control asks for a context
 * menu, passing the clicked tab and its LayoutController. The menu keeps the tab's text as the
 * layout name and adds Rename, Lock/Unlock and Duplicate items. Lock and Duplicate look up the
 * "LayoutManager" component by that name when clicked, and do nothing if the component or the
 * layout is not found.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Components.Widgets;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Layouts
{
    public class LayoutTabContextMenu : TabContextMenu
    {
        #region Constructor
        public LayoutTabContextMenu(Tab tab, LayoutController lc) : base(tab)
        {
            // The name is read once, at construction; because a new menu is built for every
            // right-click, it matches the tab as it is when the menu opens.
            mName = tab.Text;
            mController = lc;
            mRename = new MenuItem("Rename");
            // Rename is greyed out whenever the manager reports that this layout name cannot be
            // renamed.
            mRename.Enabled = lc.Manager.CanRename(mName);
            mRename.Click += new EventHandler(mRename_Click);
            // LockUnlockString looks up mName, so mName must already be set when this runs.
            mLock = new MenuItem(LockUnlockString);
            mLock.Enabled = true;
            mLock.Click += new EventHandler(mLock_Click);
            mDuplicate = new MenuItem("Duplicate");
            mDuplicate.Enabled = true;
            mDuplicate.Click += new EventHandler(mDuplicate_Click);
            // The three items come after whatever entries the base TabContextMenu has already
            // added.
            int i = base.MenuItems.Add(mRename);
            base.MenuItems.Add(mLock);
            int j = base.MenuItems.Add(mDuplicate);
        }


        private void mDuplicate_Click(object sender, EventArgs e)
        {
            LayoutManager lm = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            if (lm == null)
            {
                return;
            }

            LayoutManager.LayoutElement le = lm.GetLayoutElement(mName);
            if (le != null)
            {
                // The current layout is saved before the clone is made, so the copy is taken after
                // the save has run.
                mController.SaveLayout();
                mController.CloneLayout(le.Name);
            }
        }


        private void mLock_Click(object sender, System.EventArgs e)
        {
            LayoutManager lm = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            if (lm == null)
            {
                return;
            }

            LayoutManager.LayoutElement le = lm.GetLayoutElement(mName);
            if (le != null)
            {
                // Flips the lock flag on the stored element, then reloads all layouts, passing
                // false and this layout's name.
                le.Locked = !le.Locked;
                lm.ReloadAll(false, le.Name);
            }
        }


        private void mRename_Click(object sender, System.EventArgs e)
        {
            EnterTextControl etc = new EnterTextControl("Please enter a new name for the layout:", "Rename Layout", true);
            etc.ShowDialog();
            String s = etc.UserEnteredText;
            etc.Close();
            // A null result leaves the layout as it is; any other text, even an empty string, is
            // passed on to RenameLayout.
            if (s != null)
            {
                mController.RenameLayout(mName, s);
            }
        }


        #endregion

        #region Private methods
        /// <summary>
        /// Gives "Lock" for an unlocked layout and "Unlock" for a locked one, and falls back to
        /// "Lock/Unlock" when the manager, the name or the layout element is missing.
        /// </summary>
        private String LockUnlockString
        {
            get
            {
                LayoutManager lm = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
                if (lm != null)
                {
                    if (!string.IsNullOrEmpty(mName))
                    {
                        LayoutManager.LayoutElement le = lm.GetLayoutElement(mName);
                        if (le != null)
                        {
                            if (!le.Locked)
                            {
                                return "Lock";
                            }
                            else
                            {
                                return "Unlock";
                            }
                        }
                    }
                }

                return "Lock/Unlock";
            }
        }


        #endregion

        #region Private Fields
        private MenuItem mRename;
        private MenuItem mLock;
        private MenuItem mDuplicate;
        private String mName;
        private LayoutController mController;
        #endregion
    }

    public class LayoutTabs : IXLATORTabControl
    {
        public LayoutTabs(LayoutController lc)
            : base(false, true, DockStyle.Bottom)
        {
            mController = lc;
        }

        /// <summary>
        /// A new menu is built per request, so the lock label and the Rename state always reflect
        /// the current layout.
        /// </summary>
        protected override void ShowContextMenu(Tab tab, Point pt)
        {
            ContextMenu cm = new LayoutTabContextMenu(tab, mController);
            cm.Show(tab, pt);
        }

        private LayoutController mController;

    }
}
