/*
 * Wraps a COM diagram control for Windows Forms. AxHost creates the control, AttachInterfaces
 * casts it to ICMCLStreamDiagram, and CreateSink connects an
 * AxZenriTixStreamDiagramEventMulticaster so that the control's mouse events come back through
 * RaiseOnMouseAction as the MouseAction event. Every property and method first checks that ocx is
 * set and throws InvalidActiveXStateException if it is not. Each one then converts .NET values
 * (DateTime, bool, Color, Font) into the forms the control's calls take and forwards them. The
 * appearance members reach the same object through IAppearanceAX or IAppearanceAX3 casts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using c = LorveDex.UserInterface;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;

namespace LorveDex.LorroRa
{
	/// <summary>
	/// DefaultEvent makes MouseAction the event a designer opens on double-click, and the class id
	/// here matches the string passed to the base constructor.
	/// </summary>
	[
		DesignTimeVisible(true), 
		DefaultEvent("MouseAction"), 
		AxHost.ClsidAttribute("{72DD8524-E055-47f9-A76C-0B64E5F7434B}")
	]
	public class AxZenriTixStreamDiagram : AxHost
	{
		/// <summary>
		/// Set by AttachInterfaces; it stays null if the cast there fails, which makes every member
		/// below throw.
		/// </summary>
		private ICMCLStreamDiagram ocx ;
		private AxZenriTixStreamDiagramEventMulticaster eventMulticaster;
		/// <summary>
		/// Handle for the event connection made in CreateSink and released in DetachSink.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;
  
		public AxZenriTixStreamDiagram() : base("72DD8524-E055-47f9-A76C-0B64E5F7434B")
		{
		}
   
		/// <summary>
		/// Any failure to obtain or cast the control is swallowed, so the wrapper still loads but
		/// with ocx left null.
		/// </summary>
		protected override void AttachInterfaces() 
		{
			try 
			{
				this.ocx = (ICMCLStreamDiagram) this.GetOcx();
			}
			catch{}
		}
  
		/// <summary>
		/// Hooks the multicaster to the control's _ICMCLStreamDiagramEvents connection point, which
		/// needs ocx from AttachInterfaces; a failure here is swallowed and MouseAction then never
		/// fires.
		/// </summary>
		protected override void CreateSink() 
		{
			try 
			{
				this.eventMulticaster = new AxZenriTixStreamDiagramEventMulticaster(this);
				this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(_ICMCLStreamDiagramEvents));
 			}
			catch{}
		}
  
		/// <summary>
		/// If CreateSink failed, cookie is null and the resulting exception is swallowed as well.
		/// </summary>
		protected override void DetachSink() 
		{
			try 
			{
				this.cookie.Disconnect();
			}
			catch{}
		}
  
		#region event _ICMCLStreamDiagramEvents_MouseActionEvent
		public event AxZenriTixStreamDiagramEvent_MouseAction MouseAction;
		/// <summary>
		/// Called by the multicaster for each control event, with the wrapper as sender; with no
		/// subscribers the event is dropped.
		/// </summary>
		internal void RaiseOnMouseAction(object sender, _ICMCLStreamDiagramEvents_MouseActionEvent e)
		{
			if(this.MouseAction != null)
				this.MouseAction(sender, e);
		}


		#endregion

		#region ICMCLStreamDiagram methods

		/// <summary>
		/// Write-only. The control takes the date as year, month, day and hours as a fraction, so
		/// 14:30:36 goes in as 14 + 30/60 + 36/3600 = 14.51, and milliseconds are dropped.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual DateTime CurrentDateTime 
		{
			set
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("CurrentDateTime", ActiveXInvokeKind.PropertySet);
				ocx.StreamDiagram_InitCurrentDateTime((int)value.Year, (int)value.Month, (int)value.Day, (double)value.Hour + (double)value.Minute/(double)60 + (double)value.Second/(double)3600);
			}
		}

		/// <summary>
		/// The control reports the flag as a byte: any nonzero value reads as true, and the setter
		/// writes true as 1 and false as 0.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsInputTimeGMT 
		{
			get
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("IsInputTimeGMT", ActiveXInvokeKind.PropertyGet);
				byte oFlag;
				ocx.StreamDiagram_GetInputTimeGMTStatus(out oFlag);
				return oFlag > 0;
			}
			set
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("IsInputTimeGMT", ActiveXInvokeKind.PropertySet);
				ocx.StreamDiagram_SetInputTimeGMTStatus((byte)(value?1:0));
			}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsOutputTimeGMT 
		{
			get
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("IsOutputTimeGMT", ActiveXInvokeKind.PropertyGet);
				byte oFlag;
				ocx.StreamDiagram_GetOutputTimeGMTStatus(out oFlag);
				return oFlag > 0;
			}
			set
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("IsOutputTimeGMT", ActiveXInvokeKind.PropertySet);
				ocx.StreamDiagram_SetOutputTimeGMTStatus((byte)(value?1:0));
			}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int DrawOffset
		{
			get
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("DrawOffset", ActiveXInvokeKind.PropertyGet);
				int nOffset;
				ocx.StreamDiagram_GetDrawOffset(out nOffset);
				return nOffset;
			}
			set
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("DrawOffset", ActiveXInvokeKind.PropertySet);
				ocx.StreamDiagram_SetDrawOffset(value);
			}
		}

		/// <summary>
		/// Backed by the control's graph representation mode byte, read and written with the same
		/// nonzero-is-true rule as the GMT flags.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool DisplayAbsoluteGraph 
		{
			get
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("DisplayAbsoluteGraph", ActiveXInvokeKind.PropertyGet);
				byte oFlag;
				ocx.StreamDiagram_GetGraphRepresentationMode(out oFlag);
				return oFlag > 0;
			}
			set
			{
				if (ocx == null)
					throw new InvalidActiveXStateException("DisplayAbsoluteGraph", ActiveXInvokeKind.PropertySet);
				ocx.StreamDiagram_SetGraphRepresentationMode((byte)(value?1:0));
			}
		}

		/// <summary>
		/// Hands the calculator object to the control as is and returns the control's own result
		/// code.
		/// </summary>
		public virtual int Init(object CMLCStreamCalculator)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("Init", ActiveXInvokeKind.MethodInvoke);
			return ocx.StreamDiagram_Init(CMLCStreamCalculator);
		}

		public virtual int SetGeoObject(Object StreamGeoObject)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("SetGeoObject", ActiveXInvokeKind.MethodInvoke);
			return ocx.StreamDiagram_SetGeoObject(StreamGeoObject);
		}

		public virtual void Redraw()
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("Redraw", ActiveXInvokeKind.MethodInvoke);
			ocx.StreamDiagram_RedrawDiagram();
		}

		public virtual void Reset()
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("Reset", ActiveXInvokeKind.MethodInvoke);
			ocx.StreamDiagram_ResetDiagram();
		}
		#endregion

		#region IAppearanceAX methods
		/// <summary>
		/// Requires exactly 20 colors and otherwise throws the same exception used for a missing
		/// control.
		/// </summary>
		public virtual int put_Palette(Color[] clrPalette)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("put_Palette", ActiveXInvokeKind.MethodInvoke);
			if(clrPalette.Length != 20)
				throw new InvalidActiveXStateException("put_Palette", ActiveXInvokeKind.MethodInvoke);
			LorveDex.UserInterface.IAppearanceAX tempocx = (LorveDex.UserInterface.IAppearanceAX) this.ocx;
			if(tempocx == null)
				throw new InvalidActiveXStateException("put_Palette", ActiveXInvokeKind.MethodInvoke);
			uint[] ArgbPalette = new uint[clrPalette.Length];
			// Each color is packed with red in the low byte, green in the next byte, blue in the
			// third and the top byte left zero, so R=0x12, G=0x34, B=0x56 gives 0x00563412. The
			// color's own alpha is not used.
			for (int i=0; i<clrPalette.Length; i++)
			{
				uint alpha = 0;
				uint red = (uint)clrPalette[i].R ;
				uint green = (uint)clrPalette[i].G << 8;
				uint blue = (uint)clrPalette[i].B << 16;
				ArgbPalette[i] = alpha | red | green | blue;
			}
			return tempocx.put_Palette(ArgbPalette);
		}

		public virtual int SetBackForeColor(c.ZenriTixPaletteIndexes nBackColorPaletteIndex, c.ZenriTixPaletteIndexes nForeColorPaletteIndex)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("SetBackForeColor", ActiveXInvokeKind.MethodInvoke);
			LorveDex.UserInterface.IAppearanceAX tempocx = (LorveDex.UserInterface.IAppearanceAX) this.ocx;
			if(tempocx == null)
				throw new InvalidActiveXStateException("SetBackForeColor", ActiveXInvokeKind.MethodInvoke);;
			return tempocx.SetBackForeColor(nBackColorPaletteIndex, nForeColorPaletteIndex);
		}

		public virtual int put_Font(Font FontLarge, Font FontMedium, Font FontSmall)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("put_Font", ActiveXInvokeKind.MethodInvoke);
			LorveDex.UserInterface.IAppearanceAX tempocx = (LorveDex.UserInterface.IAppearanceAX) this.ocx;
			if(tempocx == null)
				throw new InvalidActiveXStateException("put_Font", ActiveXInvokeKind.MethodInvoke);;
			// Each .NET Font is converted to an OLE font object through AxHost before the call,
			// because the interface takes IFontDisp values.
			stdole.IFontDisp FontDispLarge = (stdole.IFontDisp)AxHost.GetIFontFromFont(FontLarge);
			stdole.IFontDisp FontDispMedium = (stdole.IFontDisp)AxHost.GetIFontFromFont(FontMedium);
			stdole.IFontDisp FontDispSmall = (stdole.IFontDisp)AxHost.GetIFontFromFont(FontSmall);
			return tempocx.put_Font(FontDispLarge, FontDispMedium, FontDispSmall);
		}

		/// <summary>
		/// Returns the control's result code, and the smallest width and height come back through
		/// the out parameters.
		/// </summary>
		public virtual int MinimumSize(out int nSizeX, out int nSizeY)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("MinimumSize", ActiveXInvokeKind.MethodInvoke);
			LorveDex.UserInterface.IAppearanceAX tempocx = (LorveDex.UserInterface.IAppearanceAX) this.ocx;
			if(tempocx == null)
				throw new InvalidActiveXStateException("MinimumSize", ActiveXInvokeKind.MethodInvoke);;
			return tempocx.MinimumSize(out nSizeX, out nSizeY);
		}

		/// <summary>
		/// The two setting calls go through IAppearanceAX3 instead of IAppearanceAX, and the value
		/// is passed by reference to the control.
		/// </summary>
		public virtual int put_Setting(c.AppearanceID eAppearanceID, ref Object objValue)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("put_Setting", ActiveXInvokeKind.MethodInvoke);
			c.IAppearanceAX3 tempocx = (c.IAppearanceAX3) this.ocx;
			if(tempocx == null)
				throw new InvalidActiveXStateException("put_Setting", ActiveXInvokeKind.MethodInvoke);;
			return tempocx.put_Setting(eAppearanceID, ref objValue);
		}

		public virtual int get_Setting(c.AppearanceID eAppearanceID, out Object objValue)
		{
			if (ocx == null)
				throw new InvalidActiveXStateException("get_Setting", ActiveXInvokeKind.MethodInvoke);
			c.IAppearanceAX3 tempocx = (c.IAppearanceAX3) this.ocx;
			if(tempocx == null)
				throw new InvalidActiveXStateException("get_Setting", ActiveXInvokeKind.MethodInvoke);;
			return tempocx.get_Setting(eAppearanceID, out objValue);
		}

		#endregion
	}
}
