/*
 * Builds a "Layouts" menu with fixed Create New and Manage entries, a separator, and below it one
 * item per layout that the controller's manager reports. The layout items are brought up to date
 * once at construction and again each time the menu pops up. Items whose file name no longer
 * matches a layout are removed, missing ones are inserted at their list position, and matching
 * ones get their check mark refreshed. Clicking a layout item hides that layout when it is checked
 * or opens it otherwise. The controller's layout order is then updated.
 */
using System;
using System.Drawing.Design;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using System.IO;

using System.Windows.Forms;

namespace AlreRo.Application.Layouts
{
    public class LayoutMenu : IXLATORMenuItem
    {
        /// <summary>
        /// Menu entry for one layout. Its text is the layout's file name without extension, the
        /// same key SetLayoutMenu uses to match items to layouts.
        /// </summary>
        private class LayoutMenuItem : IXLATORMenuItem
        {
            private LayoutController mLayoutController;
            private LayoutManager.LayoutElement mElement;

            public LayoutMenuItem(LayoutController lc, LayoutManager.LayoutElement element)
                : base(Path.GetFileNameWithoutExtension(element.Name))
            {
                mLayoutController = lc;
                this.Click += new EventHandler(LayoutMenuItem_Click);
                mElement = element;
                // The item is disabled when the manager cannot verify the layout. Its check mark
                // mirrors the layout's visibility at creation and is refreshed later by
                // SetLayoutMenu.
                this.Enabled = mLayoutController.Manager.VerifyLayout(element.Name);
                this.Checked = element.Visible;
            }

            /// <summary>
            /// The finalizer detaches the Click handler that the constructor attached.
            /// </summary>
            ~LayoutMenuItem()
            {
                this.Click -= new EventHandler(LayoutMenuItem_Click);
            }

            /// <summary>
            /// Acts as a toggle. A checked item hides its layout, and an unchecked one opens it. In
            /// both cases the controller then updates the layout order.
            /// </summary>
            private void LayoutMenuItem_Click(object sender, EventArgs e)
            {
                if (this.Checked)
                {
                    mLayoutController.Manager.HideLayout(mElement.Name);
                }
                else
                {
                    mLayoutController.OpenLayout(mElement.Name);
                }
                mLayoutController.UpdateLayoutOrder();
            }
        }

        private LayoutController mController;

        private MenuItem mCreateNew;
       
        private MenuItem mManageLayouts;

        private MenuItem mSeperator;

        /// <summary>
        /// A filler item appended after the layout items on every rebuild. Its empty text matches
        /// no layout file name, so the next rebuild's removal pass normally drops it before it is
        /// added again.
        /// </summary>
        private MenuItem mEmptyMenuItem = new MenuItem();

        public LayoutMenu(LayoutController lc)
            : base("&Layouts")
        {
            mController = lc;
            this.Popup += new EventHandler(LayoutMenu_Popup);
            mCreateNew = new MenuItem("&Create New");
            mManageLayouts = new MenuItem("&Manage...");
            mCreateNew.Click += new EventHandler(newLayout_Click);
            mManageLayouts.Click += new EventHandler(editLayout_Click);
            mSeperator = new MenuItem("-");
            this.MenuItems.Add(mCreateNew);
            this.MenuItems.Add(mManageLayouts);
            this.MenuItems.Add(mSeperator);
            SetLayoutMenu(); // eats unloaded layouts.
        }

        ~LayoutMenu()
        {
            this.Popup -= new EventHandler(LayoutMenu_Popup);
            mCreateNew.Click -= new EventHandler(newLayout_Click);
            mManageLayouts.Click -= new EventHandler(editLayout_Click);
        }

        private void LayoutMenu_Popup(object sender, EventArgs e)
        {
            SetLayoutMenu();
        }

        private void SetLayoutMenu()
        {
            // Layout items occupy every index after the separator. start is the separator's own
            // index, so the fixed entries above it are never touched.
            int start = mSeperator.Index;
            LayoutManager.LayoutElement[] opennedLayouts = mController.Manager.AvailableLayouts;

            // Remove all elements that ar ecurrently in the list but don't need to be there
            int j;
            // Walks backwards so that RemoveAt does not shift items that have not been visited
            // yet. The loop stops above start, which keeps the separator in place.
            for (j = this.MenuItems.Count - 1; j > start; j--)
            {
                if (!ContainsMenuItem(opennedLayouts, this.MenuItems[j].Text))
                {
                    this.MenuItems.RemoveAt(j);
                }
            }

            // i is the index of the first layout slot, so layout j belongs at menu index j + i.
            int i = start + 1;

            // Add all the elements that are not on the list
            for (j = 0; j < opennedLayouts.Length; j++)
            {
                String itemText = Path.GetFileNameWithoutExtension(opennedLayouts[j].Name);
                // Example: separator at index 2, layouts [A, B], menu items [New, Manage, -, A].
                // For j=0, index 3 holds A, so only its check mark is refreshed. For j=1, index 4
                // is not less than Count 4, so B is appended.
                if (j + i >= this.MenuItems.Count) // we have exceeded our menu count
                {
                    int unused = MenuItems.Add(new LayoutMenuItem(mController, opennedLayouts[j]));
                }
                else if (!itemText.Equals(this.MenuItems[j + i].Text))
                {
                    // A mismatch at slot j + i means this layout is missing there, so a new item
                    // is inserted at that position rather than appended.
                    int unused = MenuItems.Add(j + i, new LayoutMenuItem(mController, opennedLayouts[j]));
                }
                else if (itemText.Equals(this.MenuItems[j + i].Text))
                {
                    MenuItems[j + i].Checked = opennedLayouts[j].Visible;
                }
            }


            Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
                // OwnerDraw and Visible take the same value: both are on only when the general
                // options' color mode is not Normal.
                mEmptyMenuItem.OwnerDraw = mEmptyMenuItem.Visible = (option.ApplicationColorMode != ApplicationColorMode.Normal);
                int unused1 = MenuItems.Add(mEmptyMenuItem);

           
        }

        /// <summary>
        /// Matches on the file name without extension. String.Equals is ordinal, so the comparison
        /// is case-sensitive.
        /// </summary>
        private bool ContainsMenuItem(LayoutManager.LayoutElement[] layoutElements, string itemName)
        {
            foreach (LayoutManager.LayoutElement le in layoutElements)
            {
                String filename = Path.GetFileNameWithoutExtension(le.Name);
                if(filename.Equals(itemName))
                {
                    return true;
                }
            }
            return false;
        }

        private void editLayout_Click(object sender, EventArgs e)
        {
            // The current layout is saved before the manager is launched.
            mController.SaveLayout();
            AlreRo.Application.Profiles.ProfileAndLayoutLauncher.LaunchLayoutManager();
        }

        private void newLayout_Click(object sender, EventArgs e)
        {
            mController.NewLayout();
        }

    }
}
