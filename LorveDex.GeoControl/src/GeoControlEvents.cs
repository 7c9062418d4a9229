namespace LorveDex.GeoControl
{
	#region _ICMapGeoControlEvents event data

	/// <summary>
	/// Data of the MouseAction event: the mouse message with its flags, the position in geographic
	/// and in window coordinates, and the handled flag the handler sets for the control.
	/// </summary>
	public class _ICMapGeoControlEvents_MouseActionEvent
	{
		public int msg;
		public int flags;
		public int geoPointLa;
		public int geoPointFi;
		public int winPointX;
		public int winPointY;
		public int handled;

		public _ICMapGeoControlEvents_MouseActionEvent(int msg, int flags, int geoPointLa, int geoPointFi, int winPointX, int winPointY)
		{
			this.msg = msg;
			this.flags = flags;
			this.geoPointLa = geoPointLa;
			this.geoPointFi = geoPointFi;
			this.winPointX = winPointX;
			this.winPointY = winPointY;
		}
	}

	/// <summary>
	/// Data of the SelfDraw event: the two device contexts, valid only while the handler runs.
	/// </summary>
	public class _ICMapGeoControlEvents_SelfDrawEvent
	{
		public int hdc;
		public int hdcMem;
		public int handled;

		public _ICMapGeoControlEvents_SelfDrawEvent(int hdc, int hdcMem)
		{
			this.hdc = hdc;
			this.hdcMem = hdcMem;
		}
	}

	/// <summary>
	/// Data of the ViewChanged event: the new scale, centre, azimuth and data scale.
	/// </summary>
	public class _ICMapGeoControlEvents_ViewChangedEvent
	{
		public int scale;
		public int la;
		public int fi;
		public int azimuth;
		public int dataScale;

		public _ICMapGeoControlEvents_ViewChangedEvent(int scale, int la, int fi, int azimuth, int dataScale)
		{
			this.scale = scale;
			this.la = la;
			this.fi = fi;
			this.azimuth = azimuth;
			this.dataScale = dataScale;
		}
	}

	/// <summary>
	/// Data of the Antigrounding event: the task and the dangerous objects and sectors found.
	/// </summary>
	public class _ICMapGeoControlEvents_AntigroundingEvent
	{
		public int task;
		public object objects;
		public object sectors;

		public _ICMapGeoControlEvents_AntigroundingEvent(int task, object objects, object sectors)
		{
			this.task = task;
			this.objects = objects;
			this.sectors = sectors;
		}
	}

	/// <summary>
	/// Data of the KeyAction event: the key message and its parameters.
	/// </summary>
	public class _ICMapGeoControlEvents_KeyActionEvent
	{
		public int msg;
		public int wParam;
		public int lParam;
		public int handled;

		public _ICMapGeoControlEvents_KeyActionEvent(int msg, int wParam, int lParam)
		{
			this.msg = msg;
			this.wParam = wParam;
			this.lParam = lParam;
		}
	}

	/// <summary>
	/// Data of the FrameAction event; x and y go back to the control, so a handler may change them.
	/// </summary>
	public class _ICMapGeoControlEvents_FrameActionEvent
	{
		public int msg;
		public int x;
		public int y;
		public int handled;

		public _ICMapGeoControlEvents_FrameActionEvent(int msg, int x, int y)
		{
			this.msg = msg;
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// Data of the Notify event: the code and the data whose meaning depends on it.
	/// </summary>
	public class _ICMapGeoControlEvents_NotifyEvent
	{
		public NotifyCode code;
		public object data;

		public _ICMapGeoControlEvents_NotifyEvent(NotifyCode code, object data)
		{
			this.code = code;
			this.data = data;
		}
	}

	#endregion

	/// <summary>
	/// Data of the object inspector's SelectObject event: the GUID of the selected object.
	/// </summary>
	public class _ICMapObjectInspectorEvents_SelectObjectEvent
	{
		public string selObjectGUID;

		public _ICMapObjectInspectorEvents_SelectObjectEvent(string selObjectGUID)
		{
			this.selObjectGUID = selObjectGUID;
		}
	}
}
