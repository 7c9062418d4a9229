/*
 * Gives each pointer, drag, paint and property hook of the EventDelegator base its own public
 * event that callers can subscribe to separately. Subscribers are kept in one private delegate
 * field per event, and the custom add and remove accessors combine into or remove from that field
 * while holding the instance lock. When a protected override runs, it reads its field and, if
 * anything is subscribed, calls every handler in subscription order with the CellPanel and any
 * Windows Forms event arguments. With no subscribers it does nothing. The constructor passes null
 * to the base, and Layout derives from this class.
 */
using System.Windows.Forms;
using AlreRo.Application.Layouts.Panels;

namespace AlreRo.Application.Layouts.Events
{
	/// <summary>This class defines an areas that non-native delegates can occupy</summary>
	public abstract class EventInvoker : EventDelegator
	{
		/// <summary>
		/// Each field holds the combined handlers of the event of the same name below. It starts
		/// null and goes back to null when the last handler is removed, which is why every override
		/// tests it before calling.
		/// </summary>
		private DefaultHandler      mOnClick      ;
		private DefaultHandler      mOnDoubleClick;
		private	MouseHandler        mOnMouseUp    ;
		private	MouseHandler        mOnMouseDown  ;
		private	MouseHandler        mOnMouseMove  ;
		/// <summary>
		/// MouseWheel also uses MouseHandler; the wheel distance reaches handlers in the Delta of
		/// the MouseEventArgs.
		/// </summary>
		private	MouseHandler        mOnMouseWheel ;
		private	DefaultHandler      mOnMouseLeave ;
		private	DefaultHandler      mOnMouseEnter ;
		private	DefaultHandler      mOnMouseHover ;
		private	DragHandler         mOnDragDrop   ;
		private	DragHandler         mOnDragOver   ;
		private	DragHandler         mOnDragEnter  ;
		private	DefaultHandler      mOnDragLeave  ;
		/// <summary>
		/// ItemDrag uses DefaultHandler, so its handlers receive only the panel and no drag data.
		/// </summary>
		private	DefaultHandler      mOnItemDrag   ;
		private	PaintHandler        mOnPaint      ;
		private	PropertyHandler     mOnPropertyChanged;

		/// <summary>Constructs a new instance of EventInvoker</summary>
		public EventInvoker() : base(null)
		{
		}

		/// <summary>
		/// Forwards only the panel, with no event arguments. If a handler throws, the handlers
		/// after it in the list do not run, and the exception passes to whoever called this
		/// override.
		/// </summary>
		protected override void OnClick(CellPanel panel)
		{
			if (mOnClick != null)
				mOnClick(panel);
		}

		/// <summary>
		/// Double clicks go only to DoubleClick subscribers; Click subscribers are reached only
		/// through OnClick.
		/// </summary>
		protected override void OnDoubleClick(CellPanel panel)
		{
			if (mOnDoubleClick != null)
				mOnDoubleClick(panel);
		}

		/// <summary>
		/// MouseUp, MouseDown, MouseMove and MouseWheel all use MouseHandler and forward the
		/// Windows Forms arguments unchanged alongside the panel.
		/// </summary>
		protected override void OnMouseUp(CellPanel panel, MouseEventArgs args)
		{
			if (mOnMouseUp != null)
				mOnMouseUp(panel, args);
		}

		protected override void OnMouseDown(CellPanel panel, MouseEventArgs args)
		{
			if (mOnMouseDown != null)
				mOnMouseDown(panel, args);
		}

		protected override void OnMouseMove(CellPanel panel, MouseEventArgs args)
		{
			if (mOnMouseMove != null)
				mOnMouseMove(panel, args);
		}

		protected override void OnMouseWheel(CellPanel panel, MouseEventArgs args)
		{
			if (mOnMouseWheel != null)
				mOnMouseWheel(panel, args);
		}

		protected override void OnMouseLeave(CellPanel panel)
		{
			if (mOnMouseLeave != null)
				mOnMouseLeave(panel);
		}

		protected override void OnMouseEnter(CellPanel panel)
		{
			if (mOnMouseEnter != null)
				mOnMouseEnter(panel);
		}

		protected override void OnMouseHover(CellPanel panel)
		{
			if (mOnMouseHover != null)
				mOnMouseHover(panel);
		}

		/// <summary>
		/// DragDrop, DragOver and DragEnter pass the DragEventArgs through as they are. A handler
		/// that sets args.Effect writes into the same object the caller holds, so the caller can
		/// read that choice back after this returns.
		/// </summary>
		protected override void OnDragDrop(CellPanel panel, DragEventArgs args)
		{
			if (mOnDragDrop != null)
				mOnDragDrop(panel, args);
		}

		protected override void OnDragOver(CellPanel panel, DragEventArgs args)
		{
			if (mOnDragOver != null)
				mOnDragOver(panel, args);
		}

		protected override void OnDragEnter(CellPanel panel, DragEventArgs args)
		{
			if (mOnDragEnter != null)
				mOnDragEnter(panel, args);
		}

		/// <summary>
		/// DragLeave, like ItemDrag, carries no arguments and uses DefaultHandler.
		/// </summary>
		protected override void OnDragLeave(CellPanel panel)
		{
			if (mOnDragLeave != null)
				mOnDragLeave(panel);
		}

		protected override void OnItemDrag(CellPanel panel)
		{
			if (mOnItemDrag != null)
				mOnItemDrag(panel);
		}

		/// <summary>
		/// Every Paint handler receives the same PaintEventArgs, and with it the same Graphics, in
		/// turn.
		/// </summary>
		protected override void OnPaint(CellPanel panel, PaintEventArgs args)
		{
			if (mOnPaint != null)
				mOnPaint(panel, args);
		}

		/// <summary>
		/// Forwards the panel and its PropertyEventArgs unchanged to every PropertyChanged
		/// subscriber.
		/// </summary>
		protected override void OnPropertyChanged(CellPanel panel, PropertyEventArgs args)
		{
			if (mOnPropertyChanged != null)
				mOnPropertyChanged(panel, args);
		}

		/// <summary>Invokes after a normal single click</summary>
		public event DefaultHandler Click
		{
			// Synchronized on an instance accessor locks this object for the length of the call.
			// Concurrent adds and removes on the same invoker therefore cannot lose a handler
			// during the read, combine and write of the field.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				// Adding the same handler twice puts it in the list twice, so it then runs twice
				// for each click.
				mOnClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				// Removal takes out the last matching entry. Removing a handler that was never
				// added leaves the list unchanged, and removing the final one sets the field back
				// to null.
				mOnClick -= value;
			}
		}

		/// <summary>Invokes after a normal double click</summary>
		public event DefaultHandler DoubleClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnDoubleClick += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnDoubleClick -= value;
			}
		}

		/// <summary>Invokes after a mouse up event</summary>
		public event MouseHandler MouseUp
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseUp += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseUp -= value;
			}
		}

		/// <summary>Invokes after a mouse Down event</summary>
		public event MouseHandler MouseDown
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseDown += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseDown -= value;
			}
		}

		/// <summary>Invokes after a mouse move event</summary>
		public event MouseHandler MouseMove
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseMove += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseMove -= value;
			}
		}

		/// <summary>Invokes after a mouse wheel event</summary>
		public event MouseHandler MouseWheel
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseWheel += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseWheel -= value;
			}
		}

		/// <summary>Invokes after the mouse leaves the object</summary>
		public event DefaultHandler MouseLeave
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseLeave += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseLeave -= value;
			}
		}

		/// <summary>Invokes after the mouse enters the object</summary>
		public event DefaultHandler MouseEnter
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseEnter += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseEnter -= value;
			}
		}
		
		/// <summary>Invokes after the mouse hovers over the object</summary>
		public event DefaultHandler MouseHover
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnMouseHover += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnMouseHover -= value;
			}
		}

		/// <summary>Invokes after a drag drop event</summary>
		public event DragHandler DragDrop
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnDragDrop += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnDragDrop -= value;
			}
		}

		/// <summary>Invokes after a drag over event</summary>
		public event DragHandler DragOver
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnDragOver += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnDragOver -= value;
			}
		}

		/// <summary>Invokes after a drag enter event</summary>
		public event DragHandler DragEnter
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnDragEnter += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnDragEnter -= value;
			}
		}

		/// <summary>Invokes after a drag leave event</summary>
		public event DefaultHandler DragLeave
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnDragLeave += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnDragLeave -= value;
			}
		}

		/// <summary>Invokes after a item drag event</summary>
		public event DefaultHandler ItemDrag
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnItemDrag += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnItemDrag -= value;
			}
		}

		/// <summary>Invokes after a paint event</summary>
		public event PaintHandler Paint
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnPaint += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnPaint -= value;
			}
		}

		/// <summary>Invokes after a property changed event</summary>
		public event PropertyHandler PropertyChanged
		{
			// Follows the same pattern as the events above. Because they all share the one
			// instance lock, subscriptions to different events on the same invoker also wait for
			// each other.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mOnPropertyChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mOnPropertyChanged -= value;
			}
		}
	}
}
