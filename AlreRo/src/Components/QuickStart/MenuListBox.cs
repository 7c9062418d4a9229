/*
 * Draws a variable-height owner-drawn list whose entries are either MenuItemControl objects, which
 * measure and paint themselves, or any other object, shown as its ToString text. The background
 * follows the GeneralOptions component: the constructor colours it and subscribes to
 * ColorModeChanged so later mode changes recolour it, and the Disposed handler removes that
 * subscription. Measuring passes the width from the constructor's size to each menu item, and
 * drawing sets each item's selection flag from the draw state before asking it to paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart
{
    public class MenuListBox : ListBox
    {
        /// <summary>
        /// Only the Width of this size is read, when measuring menu items.
        /// </summary>
        private Size mSize;

        public MenuListBox(Size sz)
        {
            mSize = sz;
            // OwnerDrawVariable makes the list call OnMeasureItem for each item, so entries can
            // differ in height.
            DrawMode = DrawMode.OwnerDrawVariable;

            Cursor = Cursors.Hand;
            BackColor = ProjectAppearance.AdjustColor(SystemColors.Window, false);

            Option generalOptions = (Option) ComponentToolbox.GetComponent("GeneralOptions");
            // The direct cast requires GeneralOptions to be an Option; any other object throws
            // here.
            generalOptions.ColorModeChanged += new EventHandler(Option_ColorModeChanged);

            this.Disposed += new EventHandler(MenuListBox_Disposed);

        }

        private void MenuListBox_Disposed(object sender, EventArgs e)
        {
            // Teardown uses as and a null check, so it goes on if the component is missing or of
            // another type.
            Option generalOptions = ComponentToolbox.GetComponent("GeneralOptions") as Option;
            if (generalOptions != null)
            {
                generalOptions.ColorModeChanged -= new EventHandler(Option_ColorModeChanged);
            }
            // Also unhooks itself.
            this.Disposed -= new EventHandler(MenuListBox_Disposed);
        }

        private void Option_ColorModeChanged(object sender, EventArgs e)
        {
            BackColor = ProjectAppearance.AdjustColor(SystemColors.Window, false);
        }    

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            if (Items.Count < 1)
            {
                return;
            }

            Graphics g = e.Graphics;
            int index = e.Index;

            if (index < 0)
            {
                base.OnMeasureItem(e);
                return;
            }

            if (Items[index] is MenuItemControl)
            {
                MenuItemControl miItem = Items[index] as MenuItemControl;
                // Menu items report their own size, given the constructor's width; fractions are
                // truncated.
                SizeF szf = miItem.GetSize(e.Graphics, mSize.Width);

                e.ItemWidth = (int)szf.Width;
                e.ItemHeight = (int)szf.Height;
            }
            else
            {
                string text = Items[e.Index].ToString();
                Font font = this.Font;

                // Other items are sized to their text in the list's font.
                SizeF szf = g.MeasureString(text, font);
                e.ItemWidth = (int)szf.Width;
                e.ItemHeight = (int)szf.Height;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (Items.Count < 1)
            {
                return;
            }
            MenuItemControl mi = null;
            Graphics g = e.Graphics;
            bool valid = true;

            int index = e.Index;

            // Indexes outside Items draw nothing.
            if (index < 0 || index >= Items.Count)
            {
                return;
            }

            if (Items[index] is MenuItemControl)
            {
                mi = Items[index] as MenuItemControl;
                valid = mi.IsValid;
                // Set before Draw so the flag matches the current draw state when the item paints.
                mi.IsSelected = ((e.State & DrawItemState.Selected) == DrawItemState.Selected);
            }
            // Invalid menu items get a plain fill in the back colour instead of the standard
            // background, so no selection highlight is drawn for them.
            if (valid)
            {
                e.DrawBackground();
            }
            else
            {
                g.FillRectangle(new SolidBrush(BackColor), e.Bounds);
            }

            if (mi != null)
            {
                mi.Draw(g, e.Bounds);
                base.OnDrawItem(e);
            }
            else
            {
                string text;
                Font font;

                text = Items[index].ToString();
                // Plain text is inset 3 pixels from the left edge.
                int offset = 3;
                PointF point = new PointF(e.Bounds.Left + offset, e.Bounds.Top);
                font = e.Font;

                if (index < 0)
                {
                    g.DrawString("", font, new SolidBrush(e.ForeColor), point);
                    base.OnDrawItem(e);
                    return;
                }
                g.DrawString(text, font, new SolidBrush(e.ForeColor), point);
                base.OnDrawItem(e);
            }
        }
    }
}
