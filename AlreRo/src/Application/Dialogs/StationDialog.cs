using System;
using System.Drawing;
using System.Windows.Forms;

using Xenocode.Client.Attributes;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Environment.Current;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using LorveDex.LorroRa;

namespace AlreRo.Application.Dialogs
{
	/// <summary>
	/// A tide or current station: its name, position and source over its tidal or stream diagram
	/// (the chart engine's diagram control, or its stand-in where the control can't be created).
	/// Bound under the name of each dialog the tide and current actions ask for, with the station
	/// each hands in: a tide station of the ZenriTix charts (ZenriTixTideInfo) or of a MaxPro view
	/// (ITideInfo), a NOAA or CHS tide station (StationInfo, CHSTideStationInfo) and a NOAA or CHS
	/// current station (CurrentStationInfo, CHSCurrentStationInfo).
	/// </summary>
	[DialogBinder("Dialogs.ZenriTixTideDialog", Control = "Create", Data = "Station", Modal = false)]
	[DialogBinder("Dialogs.MaxProTideDialog", Control = "Create", Data = "Station", Modal = false)]
	[DialogBinder("Dialogs.CHSTideDialog", Control = "Create", Data = "Station", Modal = false)]
	[DialogBinder("Dialogs.MaptechTideDialog", Control = "Create", Data = "Station", Modal = false)]
	[DialogBinder("Dialogs.MaptechCurrentDialog", Control = "Create", Data = "Station", Modal = false)]
	[DialogBinder("Dialogs.CHSCurrentDialog", Control = "Create", Data = "Station", Modal = false)]
	public class StationDialog : Form
	{
		#region Fields
		private Label mNameLabel;
		private Label mPositionLabel;
		private Label mSourceLabel;
		#endregion

		/// <summary>
		/// Private: instances come only from Create.
		/// </summary>
		private StationDialog()
		{
			mNameLabel = new Label();
			mNameLabel.Bounds = new Rectangle(10, 10, 380, 20);
			mPositionLabel = new Label();
			mPositionLabel.Bounds = new Rectangle(10, 30, 380, 20);
			mSourceLabel = new Label();
			mSourceLabel.Bounds = new Rectangle(10, 50, 380, 20);
			foreach (Label label in new Label[] { mNameLabel, mPositionLabel, mSourceLabel })
				label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.AddRange(new Control[] { mNameLabel, mPositionLabel, mSourceLabel });

			ClientSize = new Size(400, 320);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ProjectAppearance.FormatForm(this);
		}

		#region Properties
		[RenameSymbol(false)]
		public static StationDialog Create
		{
			get { return new StationDialog(); }
		}

		/// <summary>
		/// The station shown (an ITideInfo or a StationInfo): fills the labels and makes the
		/// diagram, a stream diagram for a current station.
		/// </summary>
		[RenameSymbol(false)]
		public object Station
		{
			set
			{
				string name;
				Coordinate position;
				string source;
				bool current = value is CurrentStationInfo || value is CHSCurrentStationInfo;
				StationInfo station = value as StationInfo;
				if (station != null)
				{
					name = station.Name;
					position = station.Coordinate;
					source = (value is CHSTideStationInfo || value is CHSCurrentStationInfo ? "CHS " : "NOAA ") + station.StationID;
				}
				else
				{
					ITideInfo tide = (ITideInfo)value;
					name = tide.Name;
					position = tide.Position;
					source = value is ZenriTixTideInfo ? "ZenriTix charts" : "ZenriTix MaxPro";
				}
				Text = (current ? "Current Station: " : "Tide Station: ") + name;
				mNameLabel.Text = "Name: " + name;
				mPositionLabel.Text = "Position: " + position;
				mSourceLabel.Text = "Source: " + source;

				Control diagram = CreateDiagram(current);
				diagram.Bounds = new Rectangle(10, 75, 380, 235);
				diagram.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				Controls.Add(diagram);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The tidal or stream diagram, set to the present time: the engine's control where it can
		/// be created, else its stand-in (no ActiveX host, as on Mono).
		/// </summary>
		private Control CreateDiagram(bool stream)
		{
			DateTime now = DateTime.Now;
			if (stream)
			{
				AxZenriTixStreamDiagram diagram = new AxZenriTixStreamDiagram();
				if (IsCreated(diagram))
				{
					diagram.CurrentDateTime = now;
					return diagram;
				}
				LorroRaDiagrams.StreamDiagram standIn = new LorroRaDiagrams.StreamDiagram();
				standIn.CurrentDateTime = now;
				return standIn;
			}
			AxZenriTixTidalDiagram tidal = new AxZenriTixTidalDiagram();
			if (IsCreated(tidal))
			{
				tidal.CurrentDateTime = now;
				return tidal;
			}
			LorroRaDiagrams.TidalDiagram tidalStandIn = new LorroRaDiagrams.TidalDiagram();
			tidalStandIn.CurrentDateTime = now;
			return tidalStandIn;
		}

		/// <summary>Whether the ActiveX control could be created in the dialog (else it is dropped).</summary>
		private bool IsCreated(AxHost diagram)
		{
			Controls.Add(diagram);
			try
			{
				diagram.CreateControl();
			}
			catch (Exception)
			{
			}
			Controls.Remove(diagram);
			if (diagram.IsHandleCreated)
				return true;
			diagram.Dispose();
			return false;
		}
		#endregion
	}
}
