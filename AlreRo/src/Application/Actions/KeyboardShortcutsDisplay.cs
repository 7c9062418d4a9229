/*
 * Builds and shows a window that lists the keyboard shortcuts as aligned text, with a button that
 * prints that text. The constructor turns the Shortcuts array into one string and puts it in a
 * text box inside a scroll viewer. Each entry becomes a line of padded shortcut text, tabs and the
 * action name, and each null becomes an empty line. It then docks a print button under the scroll
 * viewer and shows the window at once. The built text is saved so a change handler can write it
 * back after any edit, and the print handler widens the box padding only while it prints.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using AlreRo.AlreRoWpfControls.WPFControls;


namespace AlreRo.Application.Actions
{
    public class KeyboardShortcutsDisplay
    {
        /// <summary>
        /// Copy of the built text, used by TB_TextChanged to undo edits so the box always shows,
        /// and prints, the generated list.
        /// </summary>
        private string mOriginalText;
        /// <summary>
        /// Kept so the print handler can change the padding of the same text box that is on screen
        /// and print it.
        /// </summary>
        private System.Windows.Controls.TextBox mTextBox;
        /// <summary>
        /// Null marker used inside Shortcuts to separate groups; the constructor loop writes an
        /// empty line wherever it finds one.
        /// </summary>
        private const KeyboardShortcutsDisplay.ShortcutEntry SHORTCUT_ENTRY_BLANK = null;
        public KeyboardShortcutsDisplay()
        {

            // Setup our table as a textbox building the text programmatically from the ShortcutEntry list
            // Keeping blank shortcuts as null entries in the list allows us to proper sort of the text
            // without reference to colors etc.  Gives a better 'control' over what the window looks like.


            // text will be constructed in code to get consistant formatting, and giving
            // the ease of adding shortcut to output or application with add to a selectable, viewable
            // list of shortcuts.


            // our viewable (and selectable) list
            var sv = new ScrollViewer { Background = Brushes.Transparent };
            var tb = new System.Windows.Controls.TextBox { Background = Brushes.Transparent };

            // Sets the column width from a three-part shortcut. Modifiers always come out in CTRL,
            // ALT, SHIFT order, so this gives CTRL+SHIFT+W, which is 12 characters.
            string sample = new ShortcutEntry(Keys.W | Keys.Shift | Keys.Control, "").ShortcutString;
            int length = sample.Length;

            ShortcutEntry[] entries = Shortcuts;
            var sb = new StringBuilder();
            int i;
            int count;
            ShortcutEntry curr;
            string s;
            for (i = 0, count = entries.Length; i < count; i++)
            {
                curr = entries[i];
                // A null entry writes only a line break, so no padding or tabs appear on separator
                // lines.
                if (curr == null)
                {
                    sb.AppendLine();
                    continue;
                }

                s = "  ";
                // Pads to two past the sample width, so with a 12-character sample the shortcut
                // column is 14 characters wide before the tab.
                s += curr.ShortcutString.PadRight(length + 2, ' ');
                s += "\t";
                // Shortcuts shorter than the sample get a second tab. For example, F1 is padded to
                // 14 characters and then followed by two tabs, while CTRL+SHIFT+W gets only one.
                if (curr.ShortcutString.Length < length)
                {
                    s += "\t";
                }
                s += curr.Action;
                s += Environment.NewLine;

                sb.Append(s);
            }
            // Ends the text with one more empty line after the last entry.
            sb.AppendLine();
            tb.Text = sb.ToString();

            mTextBox = tb;
            

            // attach the textbox to the prettier, graphically enchanced scrollview
            sv.Content = tb;

           


            // finally a panel to host is all
            var dp = new DockPanel
                     {
                         Background = Brushes.Transparent,
                         HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                         VerticalAlignment = System.Windows.VerticalAlignment.Stretch
                     };

            // The print button is the only control in the window that starts an action; its
            // handler prints the text box.
            var bt = new System.Windows.Controls.Button
                     {
                         Name = "printButton",
                         Content = "Print...",
                         Background = Brushes.Transparent,
                     };
            bt.Click += new RoutedEventHandler(PrintButton_Click);
            bt.Padding = new Thickness(32, 2, 32, 2);
            bt.Margin = new Thickness(0, 16, 0, 8);
            bt.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            // The button is docked at the bottom and added to the panel before the scroll viewer.
            // As the last child, with LastChildFill at its default of true, the scroll viewer
            // fills the space above the button.
            bt.SetValue(DockPanel.DockProperty, Dock.Bottom);

            sv.SetValue(DockPanel.DockProperty, Dock.Top);

            int index = dp.Children.Add(bt);
            dp.Children.Add(sv);

            //  this was put here to prevent the visual side of WPF from 'fixing' up the text so the print edit dialog can PRINT the displayed text 
            //		WITHOUT change the display itself.
            mOriginalText = tb.Text;

            // Hooked only after the text is set and saved. If it were hooked earlier, the first
            // assignment would run the handler while mOriginalText was still null.
            tb.TextChanged += new TextChangedEventHandler(TB_TextChanged);

            // Caps the window at 95% of the primary screen's working-area height so a long list
            // scrolls instead of growing past it. For example, a working area 1040 high gives a
            // cap of 988.
            var wind = new DisplayWindow(dp, "Keyboard Shortcuts") { MaxHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height * 0.95 };

            // The window is shown from inside the constructor, so creating the object is enough to
            // display it.
            wind.Show();
        }



        /// <summary>
        /// Prints only when the dialog returns true. A cancel or a null result leaves the padding
        /// and the display untouched. Page ranges are turned off because PrintVisual prints one
        /// visual as a whole.
        /// </summary>
        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            var pd = new System.Windows.Controls.PrintDialog();
            pd.UserPageRangeEnabled = false;

            var result = pd.ShowDialog();

            if (result.HasValue && result.Value)
            {
                Thickness mod;

                //  give the text a left (up) margin to prevent punching the pinter (hole puncher)
                mod = mTextBox.Padding;
                mTextBox.Padding = new Thickness(80, 80, 16, 16);
                // Forces a re-render and a layout pass so the new 80-unit left and top padding is
                // in place when PrintVisual captures the box.
                mTextBox.InvalidateVisual();
                mTextBox.UpdateLayout();
                pd.PrintVisual(mTextBox, "AlreRo Keyboard Shortcuts");
                // Puts back the saved padding so the screen display returns to how it was before
                // printing.
                mTextBox.Padding = mod;
            }
        }
        /// <summary>
        /// Replaces any typed edit with the saved text, so the box acts as read-only while its text
        /// can still be selected.
        /// </summary>
        void TB_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as System.Windows.Controls.TextBox;
            if (tb != null)
            {
                tb.Text = mOriginalText;
            }
        }

        /// <summary>
        /// Builds a new list and array on every get. The order of the entries is exactly the order
        /// of the lines in the window.
        /// </summary>
        public ShortcutEntry[] Shortcuts
        {
            get
            {

                // null entries will be displayed as blank line!!
                var shorties = new List< ShortcutEntry>
                               {
                                   new ShortcutEntry(Keys.F1, "Printable Help"),
                                   new ShortcutEntry(Keys.F3, "Show Pilot Dashboard"),
                                   new ShortcutEntry(Keys.A | Keys.Control | Keys.Shift, "Show Alarm Manager"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.Oemcomma | Keys.Alt, "Previous Layout"),
                                   new ShortcutEntry(Keys.OemPeriod | Keys.Alt, "Next Layout"),
                                   new ShortcutEntry(Keys.B | Keys.Alt, "Move Boat to Cursor"),
                                   new ShortcutEntry(Keys.B | Keys.Control | Keys.Shift, "Move Boat to Center Screen"),
                                   SHORTCUT_ENTRY_BLANK,
                                    
                                   new ShortcutEntry(Keys.D | Keys.Alt, "Day Color Mode"),
                                   new ShortcutEntry(Keys.K | Keys.Alt, "Dusk Color Mode"),
                                   new ShortcutEntry(Keys.N | Keys.Alt, "Night Color Mode"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.O | Keys.Alt, "Toggle Follow Mode"),
                                   new ShortcutEntry(Keys.R | Keys.Alt, "Toggle Rotation Mode"),
                                   new ShortcutEntry(Keys.Enter | Keys.Alt, "Toggle Full Screen"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.B | Keys.Control, "Goto Boat"),
                                   new ShortcutEntry(Keys.W | Keys.Control, "Goto World View"),
                                   new ShortcutEntry(Keys.F | Keys.Control, "Goto Coordinate"),
                                   new ShortcutEntry(Keys.M | Keys.Alt, "Goto Meeting Point"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.Oemcomma | Keys.Control, "Toggle Raster Charts"),
                                   new ShortcutEntry(Keys.OemPeriod | Keys.Control, "Toggle Vector Charts"),
                                   new ShortcutEntry(Keys.A | Keys.Control, "Select Objects In View"),
                                   new ShortcutEntry(Keys.D | Keys.Control, "Toggle Data Source"),
                                   new ShortcutEntry(Keys.E | Keys.Control, "Toggle Use Route Leg Speed for ETA"),
                                   new ShortcutEntry(Keys.K | Keys.Control, "Show Keyboard Shortcuts"),
                                   new ShortcutEntry(Keys.L | Keys.Control, "Toggle Target Names"),
                                   new ShortcutEntry(Keys.M | Keys.Control, "Add Marker"),
                                   new ShortcutEntry(Keys.O | Keys.Control, "Import Objects"),
                                   new ShortcutEntry(Keys.P | Keys.Control, "Print"),
                                   new ShortcutEntry(Keys.R | Keys.Control, "Toggle Recording"),
                                   new ShortcutEntry(Keys.S | Keys.Control, "Save Program State"),
                                   new ShortcutEntry(Keys.T | Keys.Control, "Toggle Lock to World Time"),
                                   new ShortcutEntry(Keys.V | Keys.Control, "Toggle AIS Target Vectors"),
                                   new ShortcutEntry(Keys.V | Keys.Control | Keys.Shift, "Toggle Extended Vector Lines"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.F5, "Save Chart Position"),
                                   new ShortcutEntry(Keys.F6, "Goto Saved Position"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.Add, "Zoom In"),
                                   new ShortcutEntry(Keys.Subtract, "Zoom Out"),
                                   new ShortcutEntry(Keys.Add | Keys.Shift, "Zoom In 2X"),
                                   new ShortcutEntry(Keys.Subtract | Keys.Shift, "Zoom Out 2X"),
                                   new ShortcutEntry(Keys.Prior, "Zoom In 10X"),
                                   new ShortcutEntry(Keys.Next, "Zoom Out 10X"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.Left, "Pan Left"),
                                   new ShortcutEntry(Keys.Right, "Pan Right"),
                                   new ShortcutEntry(Keys.Up, "Pan Up"),
                                   new ShortcutEntry(Keys.Down, "Pan Down"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.U, "Tilt Highway UP"),
                                   new ShortcutEntry(Keys.D, "Tilt Highway DOWN"),
                                   SHORTCUT_ENTRY_BLANK,

                                   new ShortcutEntry(Keys.W | Keys.Shift | Keys.Control, "Switch Weather Views"),
                                   new ShortcutEntry(Keys.Delete, "Delete Selected Objects")
                               }.ToArray();

                return shorties;
            }
        }

        /// <summary>
        /// Pairs one key combination, with its modifier flags included, with the text describing
        /// what it does.
        /// </summary>
        public class ShortcutEntry
        {
            Keys mShortcut;
            string mAction;

            public ShortcutEntry(Keys key, string action)
            {
                mShortcut = key;
                mAction = action;
            }

            public Keys ShortcutKey { get { return mShortcut; } }
            public string ShortcutString
            {
                get
                {
                    // Each modifier is tested as its own flag bit, so any mix of CTRL, ALT and
                    // SHIFT is found and written in a fixed order.
                    Keys modifier = mShortcut;
                    bool control = (modifier & Keys.Control) == Keys.Control;
                    bool alt = (modifier & Keys.Alt) == Keys.Alt;
                    bool shift = (modifier & Keys.Shift) == Keys.Shift;
                    var sb = new StringBuilder();

                    if (control)
                    {
                        sb.Append("CTRL+");
                    }
                    if (alt)
                    {
                        sb.Append("ALT+");
                    }
                    if (shift)
                    {
                        sb.Append("SHIFT+");
                    }

                    // Clears the modifier bits to leave the bare key. For example, Keys.B |
                    // Keys.Alt yields Keys.B.
                    Keys key = mShortcut & ~(Keys.Control | Keys.Alt | Keys.Shift);
                    // Keys whose enum names read poorly get symbols or words instead. Keys.Add |
                    // Keys.Shift becomes SHIFT++, Prior becomes Page Up, and Oemcomma with ALT
                    // becomes ALT+<.
                    if ((key == Keys.Add) || (key == Keys.Oemplus))
                    {
                        sb.Append("+");
                    }
                    else if ((key == Keys.Subtract) || (key == Keys.OemMinus))
                    {
                        sb.Append("-");
                    }
                    else if (key == Keys.Next)
                    {
                        sb.Append("Page Down");
                    }
                    else if (key == Keys.Prior)
                    {
                        sb.Append("Page Up");
                    }
                    else if (key == Keys.Oemcomma)
                    {
                        sb.Append("<");
                    }
                    else if (key == Keys.OemPeriod)
                    {
                        sb.Append(">");
                    }
                    else
                    {
                        // All other keys use their enum name, so Keys.F5 shows as F5 and
                        // Keys.Delete as Delete.
                        sb.Append(key.ToString());
                    }
                    return sb.ToString();
                }
            }
            public string Action { get { return mAction; } }
        }
    }
}
