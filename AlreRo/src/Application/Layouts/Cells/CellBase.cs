/*
 * Defines the abstract base for a layout cell. Each cell owns a CellPanel (a PreviewPanel when
 * built in preview mode), holds its size, padding, spacing, alignment and color settings, and
 * links upward to a parent CellCollection and to its Layout. Every setter captures the old and new
 * value, stores the new one and raises OnPropertyChanged with the panel as source, so listeners on
 * the EventDelegator base see each edit. Empty colors are resolved by walking up the parent chain.
 * Panel input, drag and paint events are forwarded to the base class's On* methods.
 * FillPropertyBag, table_GetValue and table_SetValue expose the settings for design-time editing,
 * including a synthetic "Padding All" entry.
 */
using System;

using Microsoft.Win32;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using AlreRo.Components.Widgets;
using AlreRo.Application.Layouts.Panels;
using AlreRo.Application.Layouts.Items;
using AlreRo.Application.Layouts.Events;
using PropertyEventArgs = AlreRo.Application.Layouts.Events.PropertyEventArgs;

namespace AlreRo.Application.Layouts.Cells
{
    /// <summary>
    /// Subclasses supply control and item lookup and the layout pass; this class keeps the shared
    /// state and raises a change event for every edit. Because TopCell assigns Parent to a CellBase
    /// variable, CellCollection is itself a cell, so parents form a chain of cells that ends at a
    /// cell with a null Parent.
    /// </summary>
    public abstract class CellBase : EventDelegator
    {
        // PRIVATE STRINGS
        private const string DIMENSION_DESCRIPTION =
            "This Dimension can be one of the following:\n";

        private const string FIXED_DESCRIPTION =
            "Fixed: The size of the control is fixed. Specified by a number. (eg. 100)\n";

        private const string FILL_DESCRIPTION =
            "Fill: The size of the control has a minimum size, but will stretch to fill parents extra size. Specified by a number followed by a star. (eg. 100*)\n";

        private const string PERCENT_DESCRIPTION =
            "Percent: The size of the control is a percent of the parents extra size. Specified by a number followed by a percent. (eg. 50%)\n";


        /// <summary>
        /// The composite descriptions differ only in which size styles they list: one (fixed), two
        /// (fixed and percent, or fixed and fill) or all three.
        /// </summary>
        private const string FIXED_DIMENSION_DESCRIPTION =
            "This Dimension can be one of the following:\n" +
            "1) Fixed: The size of the control is fixed. Specified by a number. (eg. 100)\n";

        private const string PADDING_DIMENSION_DESCRIPTION =
            "This Dimension can be one of the following:\n" +
            "1) Fixed: The size of the control is fixed. Specified by a number. (eg. 100)\n" +
            "2) Percent: The size of the control is a percent of the parents extra size. Specified by a number followed by a percent. (eg. 50%)\n";

        private const string FORM_DIMENSION_DESCRIPTION =
            "This Dimension can be one of the following:\n" +
            "1) Fixed: The size of the control is fixed. Specified by a number. (eg. 100)\n" +
            "2) Fill: The size of the control has a minimum size, but will stretch to fill parents extra size. Specified by a number followed by a star. (eg. 100*)\n";

        private const string CELL_DIMENSION_DESCRIPTION =
            "This Dimension can be one of the following:\n" +
            "1) Fixed: The size of the control is fixed. Specified by a number. (eg. 100)\n" +
            "2) Fill: The size of the control has a minimum size, but will stretch to fill parents extra size. Specified by a number followed by a star. (eg. 100*)\n" +
            "3) Percent: The size of the control is a percent of the parents extra size. Specified by a number followed by a percent. (eg. 50%)\n";

        /// <summary>
        /// Text shown in the property grid for the color properties; these are public, unlike most
        /// of the other descriptions.
        /// </summary>
        public const string BACKCOLOR_DESCRIPTION = "The background color of the cell.";
        public const string FORECOLOR_DESCRIPTION = "The foreground color of the cell.";
        private const string VISIBLE_DESCRIPTION = "Whether this control is shown in the layout.";

        /// <summary>
        /// Width, Height and Spacing accept all three size styles, while the padding sides accept
        /// only fixed and percent.
        /// </summary>
        private const string WIDTH_DESCRIPTION =
            "The Width of the Cell.\n" + CELL_DIMENSION_DESCRIPTION;

        private const string HEIGHT_DESCRIPTION =
            "The Height of the Cell.\n" + CELL_DIMENSION_DESCRIPTION;

        private const string SIZE_DESCRIPTION =
            "The size of the Cell.\n" + FIXED_DIMENSION_DESCRIPTION;

        private const string PADLEFT_DESCRIPTION =
            "The padding on the Left of child cells/items.\n" + PADDING_DIMENSION_DESCRIPTION;

        private const string PADRIGHT_DESCRIPTION =
            "The padding on the Right of child cells/items.\n" + PADDING_DIMENSION_DESCRIPTION;

        private const string PADTOP_DESCRIPTION =
            "The padding on the Top of child cells/items.\n" + PADDING_DIMENSION_DESCRIPTION;

        private const string PADBOTTOM_DESCRIPTION =
            "The padding on the Bottom of child cells/items.\n" + PADDING_DIMENSION_DESCRIPTION;

        private const string PADALL_DESCRIPTION =
            "The padding on the All Sides of child cells/items.\n" + PADDING_DIMENSION_DESCRIPTION;

        private const string SPACING_DESCRIPTION =
            "The spacing between child cells.\n" + CELL_DIMENSION_DESCRIPTION;

        private const string HORIZONTAL_ALIGN_DESCRIPTION =
            "The Horizontal Alignment of Child Cells.";

        private const string VERTICAL_ALIGN_DESCRIPTION =
            "The Vertical Alignment of Child Cells.";

        /// <summary>
        /// Category names group the properties in the property grid; the "Padding All" spec in
        /// FillPropertyBag uses the literal "Padding", which matches PADDING_CATEGORY.
        /// </summary>
        public const string PADDING_CATEGORY = "Padding";
        public const string ALIGNMENT_CATEGORY = "Alignment";
        public const string SIZE_CATEGORY = "Size";
        public const string PROPERTIES_CATEGORY = "Properties";
        public const string COLOR_CATEGORY = "Colors";

        /// <summary>
        /// Same Layout object that is passed to the EventDelegator base; FillPropertyBag reads its
        /// colors, MinSize and MaxSize.
        /// </summary>
        private Layout mLayout;

        /// <summary>
        /// Upward link only, reassigned through the Parent setter; null marks the top cell of the
        /// chain.
        /// </summary>
        private CellCollection mParentCell;
        /// <summary>
        /// Panel that hosts this cell's controls; created once in the constructor and never
        /// replaced, so every event this class raises uses it as the source.
        /// </summary>
        private CellPanel mPanel;

        /// <summary>
        /// Chooses PreviewPanel over CellPanel at construction; changing it later would not swap
        /// the panel.
        /// </summary>
        private bool mPreview;

        /// <summary>
        /// An empty color means "inherit": the getters then return the parent's color instead.
        /// </summary>
        private System.Drawing.Color mBackColor;
        private System.Drawing.Color mForeColor;


        /// <summary>
        /// Starts true; the setter only records the value and raises an event, and it never touches
        /// mPanel.Visible itself.
        /// </summary>
        private bool mVisible = true;

        private Dimension mWidth;
        private Dimension mHeight;
        private Dimension mSize;

        private Dimension.HorizontalAlignment mHorizontalAlignment;
        private Dimension.VerticalAlignment mVerticalAlignment;

        private Dimension mPadLeft;
        private Dimension mPadRight;
        private Dimension mPadTop;
        private Dimension mPadBottom;


        private Dimension mSpacing;

        /// <summary>
        /// Wires the cell to its panel before returning. The name is stored only as the panel's
        /// Text, which is where the Name property reads it back.
        /// </summary>
        public CellBase(Layout layout, CellCollection parent, bool preview,
            string name, Color back, Color fore):base(layout)
        {
            mParentCell = parent;

            mPreview = preview;
            mLayout = layout;

            // The panel receives this cell in its constructor, and Tag is set to the cell as well,
            // so code holding only the control can get back to the owning cell.
            mPanel = (mPreview ? new PreviewPanel(this) : new CellPanel(this));
            // Layout of the panel is suspended before its scrolling, text and colors are set up.
            mPanel.SuspendLayout();

            mPanel.Tag = this;
            // AutoScroll with a zero margin lets the panel scroll when child controls extend past
            // its client area, without extra space around them.
            mPanel.AutoScroll = true;
            mPanel.AutoScrollMargin = new Size(0, 0);

            mBackColor = back;
            mForeColor = fore;

            mPanel.Text = name;

            // UpdateColors is virtual, so an override runs here before any derived constructor
            // body has executed. The argument false keeps the refresh to this panel.
            UpdateColors(false);

            // Each panel event is routed to a Panel_* handler that re-raises it through the base
            // class with mPanel as the sender, so subscribers see the panel rather than the
            // original sender argument.
            mPanel.Click += new EventHandler(Panel_Click);
            mPanel.DoubleClick += new EventHandler(Panel_DoubleClick);
            mPanel.MouseUp += new MouseEventHandler(Panel_MouseUp);
            mPanel.MouseDown += new MouseEventHandler(Panel_MouseDown);
            mPanel.MouseMove += new MouseEventHandler(Panel_MouseMove);
            mPanel.MouseWheel += new MouseEventHandler(Panel_MouseWheel);
            mPanel.MouseLeave += new EventHandler(Panel_MouseLeave);
            mPanel.MouseEnter += new EventHandler(Panel_MouseEnter);
            mPanel.MouseHover += new EventHandler(Panel_MouseHover);
            mPanel.DragDrop += new DragEventHandler(Panel_DragDrop);
            mPanel.DragOver += new DragEventHandler(Panel_DragOver);
            mPanel.DragEnter += new DragEventHandler(Panel_DragEnter);
            mPanel.DragLeave += new EventHandler(Panel_DragLeave);
            mPanel.Paint += new PaintEventHandler(Panel_Paint);
        }

        /// <summary>
        /// Removes the handlers added in the constructor. A fresh delegate still removes the
        /// earlier one, because delegates are equal when they share the same target and method.
        /// </summary>
        ~CellBase()
        {
            mPanel.Click -= new EventHandler(Panel_Click);
            mPanel.DoubleClick -= new EventHandler(Panel_DoubleClick);
            mPanel.MouseUp -= new MouseEventHandler(Panel_MouseUp);
            mPanel.MouseDown -= new MouseEventHandler(Panel_MouseDown);
            mPanel.MouseMove -= new MouseEventHandler(Panel_MouseMove);
            mPanel.MouseWheel -= new MouseEventHandler(Panel_MouseWheel);
            mPanel.MouseLeave -= new EventHandler(Panel_MouseLeave);
            mPanel.MouseEnter -= new EventHandler(Panel_MouseEnter);
            mPanel.MouseHover -= new EventHandler(Panel_MouseHover);
            mPanel.DragDrop -= new DragEventHandler(Panel_DragDrop);
            mPanel.DragOver -= new DragEventHandler(Panel_DragOver);
            mPanel.DragEnter -= new DragEventHandler(Panel_DragEnter);
            mPanel.DragLeave -= new EventHandler(Panel_DragLeave);
            mPanel.Paint -= new PaintEventHandler(Panel_Paint);
        }

        public Layout Layout
        {
            get
            {
                return mLayout;
            }
        }

        public CellPanel Panel
        {
            get
            {
                return mPanel;
            }
        }

        public bool Preview
        {
            get
            {
                return mPreview;
            }
        }

        /// <summary>
        /// The base version refreshes only this panel and ignores updateChildren; overrides can use
        /// the flag to push the change down to child cells.
        /// </summary>
        public virtual void UpdateColors(bool updateChildren)
        {
            mPanel.UpdateColors();
        }

        /// <summary>
        /// Subclasses return the control that matches the given binder string.
        /// </summary>
        public abstract Control FindControl(string binder);

        /// <summary>
        /// Subclasses look up an item by name.
        /// </summary>
        public abstract Item FindItem(string name);

        /// <summary>
        /// Internal hook for the layout pass, implemented by each kind of cell.
        /// </summary>
        internal abstract void OnLayout();

        /// <summary>
        /// Climbs Parent links until one is null. A cell with no parent returns itself; for a chain
        /// A -&gt; B -&gt; C, calling it on C yields A.
        /// </summary>
        public CellBase TopCell
        {
            get
            {
                CellBase parent = this;

                while (parent.Parent != null)
                {
                    parent = parent.Parent;
                }

                return parent;
            }
        }

        public CellCollection Parent
        {
            get
            {
                return mParentCell;
            }
            set
            {
                mParentCell = value;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can redirect where child controls live; Clear goes through this
        /// property and follows any such override.
        /// </summary>
        public virtual Control.ControlCollection Controls
        {
            get
            {
                return mPanel.Controls;
            }
        }

        /// <summary>
        /// Removes the child controls from whatever collection Controls returns. The cell's own
        /// settings are left as they are.
        /// </summary>
        public virtual void Clear()
        {
            Controls.Clear();
        }

        #region Attributes
        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(BACKCOLOR_DESCRIPTION),
            Category(COLOR_CATEGORY)
        ]
        public virtual System.Drawing.Color BackColor
        {
            // Inheritance is recursive, because Parent.BackColor runs this same getter. Example:
            // cell C is empty, parent B is empty and top cell A holds White, so C returns White.
            // If every cell up the chain is empty, the top cell returns its own empty color.
            get
            {
                if (this.mBackColor.IsEmpty)
                {
                    if (this.Parent != null)
                    {
                        return this.Parent.BackColor;
                    }
                }
                return this.mBackColor;
            }
            set
            {
                // Setting the same color again does nothing: no event and no repaint.
                if (value != this.mBackColor)
                {
                    // The event args are built before the field is overwritten, so they carry the
                    // previous stored value, which may be empty even when the getter showed an
                    // inherited color.
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("BackColor", mBackColor, value);

                    this.mBackColor = value;
                    OnPropertyChanged(mPanel, eventargs);
                    // After the event, the panel is refreshed with updateChildren set to true, so
                    // overrides can recolor descendants that inherit this color.
                    UpdateColors(true);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(FORECOLOR_DESCRIPTION),
            Category(COLOR_CATEGORY)
        ]
        public virtual System.Drawing.Color ForeColor
        {
            get
            {
                // Same inheritance rule as BackColor: an empty ForeColor falls through to the
                // parent's resolved ForeColor.
                if (this.mForeColor.IsEmpty)
                {
                    if (this.Parent != null)
                    {
                        return this.Parent.ForeColor;
                    }
                }
                return this.mForeColor;
            }
            set
            {
                if (value != this.mForeColor)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("ForeColor", mForeColor, value);

                    this.mForeColor = value;
                    OnPropertyChanged(mPanel, eventargs);
                    UpdateColors(true);
                }
            }
        }

        /// <summary>
        /// Read-only. It returns the panel's Text, which the constructor set from the name
        /// argument, so changing the panel's Text elsewhere changes this value too.
        /// </summary>
        public string Name
        {
            get
            {
                return mPanel.Text;
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(VISIBLE_DESCRIPTION),
            Category(PROPERTIES_CATEGORY)
        ]
        public bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                // Only a real change raises the "Visible" event; listeners are responsible for
                // showing or hiding anything.
                if (value != mVisible)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("Visible",
                        mVisible, value);
                    mVisible = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(WIDTH_DESCRIPTION),
            Category(SIZE_CATEGORY)
        ]
        public virtual Dimension Width
        {
            get
            {
                return mWidth;
            }
            set
            {
                // Like every Dimension setter here, it raises the change event only when the new
                // value differs from the stored one. Size reporting is left to the change event;
                // nothing here resizes the panel.
                if (value != mWidth)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("Width", mWidth, value);
                    mWidth = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(HEIGHT_DESCRIPTION),
            Category(SIZE_CATEGORY)
        ]
        public virtual Dimension Height
        {
            get
            {
                return mHeight;
            }
            set
            {
                if (value != mHeight)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("Height", mHeight, value);
                    mHeight = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(SIZE_DESCRIPTION),
            Category(PROPERTIES_CATEGORY)
        ]
        public Dimension Size
        {
            get
            {
                return mSize;
            }
            set
            {
                // The event name passed here is SIZE_CATEGORY, whose value is "Size", so listeners
                // see the same name as the property.
                if (value != mSize)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs(SIZE_CATEGORY, mSize, value);
                    mSize = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(PADLEFT_DESCRIPTION),
            Category(PADDING_CATEGORY)
        ]
        public Dimension PadLeft
        {
            get
            {
                return mPadLeft;
            }
            set
            {
                if (value != mPadLeft)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("PadLeft", mPadLeft, value);
                    mPadLeft = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(PADRIGHT_DESCRIPTION),
            Category(PADDING_CATEGORY)
        ]
        public Dimension PadRight
        {
            get
            {
                return mPadRight;
            }
            set
            {
                if (value != mPadRight)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("PadRight", mPadRight, value);
                    mPadRight = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(PADTOP_DESCRIPTION),
            Category(PADDING_CATEGORY)
        ]
        public Dimension PadTop
        {
            get
            {
                return mPadTop;
            }
            set
            {
                if (value != mPadTop)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("PadTop", mPadTop, value);
                    mPadTop = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(PADBOTTOM_DESCRIPTION),
            Category(PADDING_CATEGORY)
        ]
        public Dimension PadBottom
        {
            get
            {
                return mPadBottom;
            }
            set
            {
                if (value != mPadBottom)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("PadBottom", mPadBottom, value);
                    mPadBottom = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        /// <summary>
        /// Write-only shortcut that assigns one value to all four sides. It skips the equality
        /// check, so it always raises exactly one "PadAll" event with Dimension.Empty as the old
        /// value. No separate PadLeft, PadRight, PadTop or PadBottom events are raised.
        /// </summary>
        public Dimension PadAll
        {
            set
            {
                PropertyEventArgs eventargs =
                    new PropertyEventArgs("PadAll", Dimension.Empty, value);
                mPadLeft =
                    mPadRight =
                    mPadTop =
                    mPadBottom = value;
                OnPropertyChanged(mPanel, eventargs);
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(SPACING_DESCRIPTION),
            Category(PROPERTIES_CATEGORY)
        ]
        public Dimension Spacing
        {
            // Spacing between child cells; like the other settings, this class only stores it and
            // reports the change.
            get
            {
                return mSpacing;
            }
            set
            {
                if (value != mSpacing)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("Spacing", mSpacing, value);
                    mSpacing = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(HORIZONTAL_ALIGN_DESCRIPTION),
            Category(ALIGNMENT_CATEGORY)
        ]
        public Dimension.HorizontalAlignment HorizontalAlign
        {
            get
            {
                return mHorizontalAlignment;
            }
            set
            {
                // Alignment values come from enums nested in Dimension, and their change events
                // carry the enum values as old and new.
                if (value != mHorizontalAlignment)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("HorizontalAlign",
                        mHorizontalAlignment, value);
                    mHorizontalAlignment = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }

        [
            Xenocode.Client.Attributes.RenameSymbol(false),
            Description(VERTICAL_ALIGN_DESCRIPTION),
            Category(ALIGNMENT_CATEGORY)
        ]
        public Dimension.VerticalAlignment VerticalAlign
        {
            get
            {
                return mVerticalAlignment;
            }
            set
            {
                if (value != mVerticalAlignment)
                {
                    PropertyEventArgs eventargs =
                        new PropertyEventArgs("VerticalAlign",
                        mVerticalAlignment, value);

                    mVerticalAlignment = value;
                    OnPropertyChanged(mPanel, eventargs);
                }
            }
        }
        #endregion

        // design
        protected virtual void FillPropertyBag(PropertyBag bag)
        {
            // Builds the design-time property list. Each entry's default is the value it would
            // take if nothing were set here, so the editor can tell overridden values from
            // inherited ones.
            IPropertySpec porp;
            porp = new PropertyInfoSpec(this, "ForeColor", "Cell ForeColor");
            // A cell's color default is its parent's resolved color, or the Layout's color when
            // there is no parent, matching what the getters fall back to.
            porp.DefaultValue = Parent == null ? Layout.ForeColor : Parent.ForeColor;
            bag.Add(porp);

            porp = new PropertyInfoSpec(this, "BackColor", "Cell BackColor");
            porp.DefaultValue = Parent == null ? Layout.BackColor : Parent.BackColor;
            bag.Add(porp);

            // Parent color entries are added only when a parent exists; their defaults come from
            // the grandparent, or the Layout when the parent is the top cell.
            if (Parent != null)
            {
                porp = new PropertyInfoSpec(Parent, "ForeColor", "Parent ForeColor");
                porp.DefaultValue = Parent.Parent == null ? Layout.ForeColor : Parent.Parent.ForeColor;
                bag.Add(porp);

                porp = new PropertyInfoSpec(Parent, "BackColor", "Parent BackColor");
                porp.DefaultValue = Parent.Parent == null ? Layout.BackColor : Parent.Parent.BackColor;
                bag.Add(porp);
            }

            // Form colors edit the Layout directly and default to black text on white.
            porp = new PropertyInfoSpec(Layout, "ForeColor", "Form ForeColor");
            porp.DefaultValue = System.Drawing.Color.Black;
            bag.Add(porp);

            porp = new PropertyInfoSpec(Layout, "BackColor", "Form BackColor");
            porp.DefaultValue = System.Drawing.Color.White;
            bag.Add(porp);

            // Cell width and height default to a zero-size Fill dimension.
            Dimension extra = new Dimension(0, Dimension.SizeStyle.Fill);
            porp = new PropertyInfoSpec(this, "Width", "Cell Width");
            porp.DefaultValue = extra;
            bag.Add(porp);

            porp = new PropertyInfoSpec(this, "Height", "Cell Height");
            porp.DefaultValue = extra;
            bag.Add(porp);

            if (Parent != null)
            {
                Dimension inh_width;
                Dimension inh_height;
                // The parent's width and height defaults are computed by
                // LayoutParser.InheritedDimensions rather than being fixed values.
                LayoutParser.InheritedDimensions(Parent, out inh_width, out inh_height);

                porp = new PropertyInfoSpec(Parent, "Width", "Parent Width");
                porp.DefaultValue = inh_width;
                bag.Add(porp);

                porp = new PropertyInfoSpec(Parent, "Height", "Parent Height");
                porp.DefaultValue = inh_height;
                bag.Add(porp);
            }

            // The Layout's current MinSize and MaxSize become their own defaults, so the grid
            // treats the present values as the baseline.
            porp = new PropertyInfoSpec(Layout, "MinSize", "Form Min Size");
            porp.DefaultValue = Layout.MinSize;
            bag.Add(porp);

            porp = new PropertyInfoSpec(Layout, "MaxSize", "Form Max Size");
            porp.DefaultValue = Layout.MaxSize;
            bag.Add(porp);

            // All four padding sides default to a fixed zero, and the same instance is shared by
            // each spec.
            Dimension fixedZero = new Dimension(0, Dimension.SizeStyle.Fixed);
            porp = new PropertyInfoSpec(this, "PadLeft", "Padding Left");
            porp.DefaultValue = fixedZero;
            bag.Add(porp);

            porp = new PropertyInfoSpec(this, "PadRight", "Padding Right");
            porp.DefaultValue = fixedZero;
            bag.Add(porp);

            porp = new PropertyInfoSpec(this, "PadTop", "Padding Top");
            porp.DefaultValue = fixedZero;
            bag.Add(porp);


            porp = new PropertyInfoSpec(this, "PadBottom", "Padding Bottom");
            porp.DefaultValue = fixedZero;
            bag.Add(porp);


            // "Padding All" is a plain PropertySpec with no backing property, so reads and writes
            // go through table_GetValue and table_SetValue, which match on this display name.
            PropertySpec porp2 = new PropertySpec(
              "Padding All", typeof(Dimension),
              "Padding",
              PADALL_DESCRIPTION, fixedZero);
            bag.Add(porp2);
        }

        /// <summary>
        /// Reports a single padding value only when all four sides agree. Example: sides 5, 5, 5, 0
        /// give null, which leaves the combined field blank; sides 5, 5, 5, 5 give 5.
        /// </summary>
        protected virtual void table_GetValue(object sender, AlreRo.Components.Widgets.PropertyEventArgs e)
        {
            if (e.PropertySpec.PropertyName == "Padding All")
            {
                if (PadRight == PadLeft && PadTop == PadLeft && PadBottom == PadLeft)
                {
                    e.Value = PadLeft;
                }
                else
                {
                    e.Value = null;
                }
            }
            else
            {
                // This handler serves only "Padding All", and any other property name throws, so
                // subclasses that add their own synthetic specs must override it.
                throw (new Exception("Unknown Property"));
            }

        }

        /// <summary>
        /// Applies the edited value through PadAll, so one "PadAll" change event covers all four
        /// sides.
        /// </summary>
        protected virtual void table_SetValue(object sender, AlreRo.Components.Widgets.PropertyEventArgs e)
        {
            if (e.PropertySpec.PropertyName == "Padding All")
            {
                // A value that is not a Dimension, including null, is dropped without an error and
                // leaves the padding unchanged.
                if (e.Value is Dimension)
                {
                    PadAll = (Dimension)e.Value;
                }
            }
            else
            {
                // As in table_GetValue, any name other than "Padding All" throws.
                throw (new Exception("Unknown Property"));
            }
        }


        #region Panel Events
        /// <summary>
        /// The forwarding handlers below all pass mPanel instead of sender, and they pass the
        /// original event args on unchanged where the event has them.
        /// </summary>
        protected void Panel_Click(object sender, EventArgs e)
        {
            OnClick(mPanel);
        }
        protected void Panel_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(mPanel);
        }
        protected void Panel_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(mPanel, e);
        }
        protected void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(mPanel, e);
        }
        protected void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(mPanel, e);
        }
        protected void Panel_MouseWheel(object sender, MouseEventArgs e)
        {
            OnMouseWheel(mPanel, e);
        }
        protected void Panel_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(mPanel);
        }
        protected void Panel_MouseHover(object sender, EventArgs e)
        {
            OnMouseHover(mPanel);
        }
        protected void Panel_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(mPanel);
        }

        protected void Panel_DragDrop(object sender, DragEventArgs e)
        {
            OnDragDrop(mPanel, e);
        }
        protected void Panel_DragOver(object sender, DragEventArgs e)
        {
            OnDragOver(mPanel, e);
        }
        protected void Panel_DragEnter(object sender, DragEventArgs e)
        {
            OnDragEnter(mPanel, e);
        }
        protected void Panel_DragLeave(object sender, EventArgs e)
        {
            OnDragLeave(mPanel);
        }
        /// <summary>
        /// Paint is forwarded with the panel's PaintEventArgs, so base-class handlers draw onto the
        /// same Graphics during the panel's paint.
        /// </summary>
        protected void Panel_Paint(object sender, PaintEventArgs e)
        {
            OnPaint(mPanel, e);
        }
        #endregion
    }
}
