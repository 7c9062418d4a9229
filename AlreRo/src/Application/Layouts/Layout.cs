using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using AlreRo.Application.Layouts.Cells;
using AlreRo.Application.Layouts.Events;
using AlreRo.Application.Layouts.Panels;
using AlreRo.Common.Interactive.Mapping;
using Xenocode.Client.Attributes;
using AlreRo.Common.Fundamental.Foundation;

using Button = System.Windows.Forms.Button;

namespace AlreRo.Application.Layouts
{
	/// <summary>Represents a cell container that can be managed from an XML file.</summary>
	public class Layout : EventInvoker
	{
		//members
		public const string FileExtension = "nsl";

		/// <summary>
		/// The two colours are filled by LayoutParser.Read in Load through out parameters, not by
		/// their setters.
		/// </summary>
		private Color              mForeColor  ;
		private Color              mBackColor  ;
		private CellBase           mRootCell   ;
		private Control            mContainer  ;
		private Control            mParent     ;
		private bool               mLocked     ;
		private string             mName       ;
		private bool               mShowChartBoundaries;
		/// <summary>
		/// Item table handed to the parser, which fills it while reading; Load never empties it, so
		/// a second Load adds to the entries left by the first.
		/// </summary>
		private Hashtable          mItems = new Hashtable();
		private LayoutController   mController;

		/// <summary>Constructs a new instance of Layout</summary>
		public Layout(Control parent, string name, LayoutController controller)
		{
			mParent = parent;
			mName   = name;
			// A layout without a controller (the master LayoutManager.GetItems reads new.xml
			// into) is unlocked and shows no chart boundaries.
			if (controller != null)
			{
				mLocked = controller.Manager.IsLocked(name);
				// GetLayoutElement must return an element for this name, or this line throws.
				mShowChartBoundaries = controller.Manager.GetLayoutElement(mName).ShowChartBoundaries;
			}
			mController = controller;
		}

		public LayoutController Controller
		{
			get
			{
				return mController;
			}
			set
			{
				mController = value;
			}
		}

		/// <summary>
		/// With no controller the layout reports itself as clean, and setting the value is ignored.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if ( mController == null )
					return false;

				return mController.IsDirty;
			}
			set
			{
				if ( mController != null )
					mController.IsDirty = value;
			}
		}

		internal CellBase Cell
		{
			get
			{
				return mRootCell;
			}
		}

		/// <summary>Gets the minimum size of the form</summary>
		[System.ComponentModel.Description("The Minimum Size the Form can be resized to."), System.ComponentModel.Category("Size"), RenameSymbol(false)]
		public Size MinSize
		{
			get
			{
				// The root cell's pixel sizes give the minimum. Reading this before a successful
				// Load throws, because the root cell is null until then.
				return new Size(mRootCell.Width.Pixels, mRootCell.Height.Pixels);
			}
		}

		/// <summary>Gets the maximum size of the form</summary>
		/// <remarks>If the width or height of the root cell fills, that side of the maximum size will be "infinite"</remarks>
		[System.ComponentModel.Description("The Maximum Size the Form can be resized to."), System.ComponentModel.Category("Size"), RenameSymbol(false)]
		public Size MaxSize
		{
			get
			{
				// A fill side has no fixed limit, so it reports int.MaxValue; for example, a fill
				// width with a 300-pixel height gives (int.MaxValue, 300).
				return new Size(mRootCell.Width.IsFill   ? int.MaxValue : mRootCell.Width.Pixels, 
								mRootCell.Height.IsFill  ? int.MaxValue : mRootCell.Height.Pixels);
			}
		}

		internal Hashtable Items
		{
			get
			{
				return mItems;
			}
		}

		/// <summary>Gets or sets the color of text displayed in this cell</summary>
		[System.ComponentModel.Description("The foreground color of the cell."), System.ComponentModel.Category("Colors"), RenameSymbol(false)]
		public Color ForeColor
		{
			get 
			{
				return mForeColor;
			}
			set
			{
				this.mForeColor = value;
			}
		}

		/// <summary>Gets or sets the background color of this cell</summary>
		/// <remarks>This does not change the BackColor of Grid or Box objects inside the Layout Form,
		/// only objects that are represented by Cell objects.</remarks>
		[System.ComponentModel.Description("The background color of the cell."), System.ComponentModel.Category("Colors"), RenameSymbol(false)]
		public Color BackColor
		{
			get
			{
				return mBackColor;
			}
			set
			{
				mBackColor = value;
			}
		}

		/// <summary>Updates the colors of all the Panels in the Layout to reflect changes to the 
		/// ForeColor and BackColor properties.  If a Panel has specific colors defined, it will not be updated.</summary>
		public void UpdateColors()
		{
			if ( mRootCell != null )
			{
				mRootCell.UpdateColors(true);
			}
		}

		/// <summary>Find the Control associated with the first Cell in the Layout with the given Binder property.</summary>
		/// <param name="binder">Binder property for the Cell representing the desired control</param>
		/// <returns>The Control associated with the first Cell represented by binder parameter</returns>
		public Control FindControl(string binder)
		{
			// Unlike UpdateColors, this has no null guard, so calling it before Load or after
			// Clear throws.
			return mRootCell.FindControl(binder);
		}

		/// <summary>Internally loads Layout</summary>
		public bool Load(Stream stream, bool preview)
		{
			try
			{
				// The stream is parsed before Clear, so a parse failure leaves the current layout
				// on screen. The colours and item table are still written through by the parser
				// even when it throws.
				CellBase root = LayoutParser.Read(stream, this, preview, mItems, out mBackColor, out mForeColor);
				Clear();

				// A new container is made on every load; the old one is only detached by Clear,
				// not disposed.
				mContainer = new Control();
				mRootCell  = root;

				// The root panel must fill its container, and the container must fill the parent,
				// for the root cell sizes to follow the form.
				mRootCell.Panel.Dock = DockStyle.Fill;

				mContainer.Controls.Add(mRootCell.Panel);

				mContainer.Dock = DockStyle.Fill;
				mParent.Controls.Add(mContainer);
				// ResumeLayout here implies the parser built the root panel with layout suspended;
				// resuming only after the panel is docked and added means the layout pass runs
				// once with the final sizes.
				mRootCell.Panel.ResumeLayout();
				// BringToFront puts the new container above other children of the parent in
				// z-order, so it is not hidden by existing controls.
				mContainer.BringToFront();

				return true;
			}
			catch ( Exception e )
			{
				// Any failure is logged and shown to the user rather than thrown, so callers see
				// only a false result.
				ErrorLog.Add(e, "Layout.Load");
						
				MessageBox.Show("Error Loading Layout: " + mName, "Error");
			}

			return false;
		}

		/// <summary>Clears Layout and destroies ControlCells</summary>
		public void Clear()
		{
			if ( mRootCell != null )
			{
				mRootCell.Clear();
				mRootCell = null;
			}
          
			if ( mContainer != null )
			{
				mContainer.Controls.Clear();
			}

			// Contains(null) returns false, so this is safe before the first Load. The container
			// field is kept, not reset, after removal.
			if ( mParent.Controls.Contains(mContainer) )
			{
				mParent.Controls.Remove(mContainer);
			}
		}

		/// <summary>Gets if the entire layout is locked</summary>
		public bool Locked
		{
			get
			{
				return mLocked;
			}
		}

		/// <summary>Gets or sets the name of this layout</summary>
		public string Name
		{
			get 
			{
				return mName;
			}
			set
			{
				this.mName = value;
			}
		}

		public bool ShowChartBoundaries
		{
			get 
			{
				return mShowChartBoundaries;
			}
			set 
			{
				mShowChartBoundaries = value;
			}
		}

		/// <summary>Builds a Layout from a stream</summary>
		/// <param name="controller">The controller that manages the pool of Layouts (will be created when this Layout is created)</param>
		/// <param name="parent">The form that will be the parent of this layout</param>
		/// <param name="stream">The stream containing the Layout XML</param>
		/// <param name="name">The name of this layout</param>
		/// <param name="preview">Makes this Layout a preview layout and does not create real objects</param>
		/// <returns>Reference to a new Layout, or null if the layout is incorret</returns>
		public static Layout Load(LayoutController controller, Control parent, Stream stream, string name, bool preview)
		{
			// A failed load leaves this half-built instance unreferenced and returns null, so
			// callers must test for null.
			Layout layout = new Layout(parent, name, controller);

			if ( layout.Load(stream, preview) )
			{
				return layout;
			}

			return null;
		}
	}
}
