/*
 * Sends shapes to a connected GPS through GPSManager. Objects come from the event parameters: a
 * selectable manager adds its current selection, and any other object is added as is. With no
 * parameters, the view's own selection is used. Only ProjectedShape items are sent, and all others
 * are skipped without notice.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Database;
	using AlreRo.Common.Fundamental.Utility;
	using AlreRo.Common.Fundamental.Utility.Units;
	using AlreRo.Common.Interactive.GPS;
	using AlreRo.Common.Interactive.Managers;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Modeling.Orienteering;
	using AlreRo.Common.Modeling.Managers;
	using AlreRo.Common.Fundamental.Foundation;

	[ActionBinderAttribute("Action.ExportToGPS")]
	public class ExportToGPS : EditAction
	{
		public ExportToGPS()
			: base("Action.ExportToGPS")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ArrayList aSelectedObjects = null;
			if (e != null)
			{
				if (e.Parameters != null)
				{
					if (e.Parameters.Length > 0)
					{
						aSelectedObjects = new ArrayList();
						foreach (Object o in e.Parameters)
						{
							ISelectableManager lm = o as ISelectableManager;
							if (lm != null)
							{
								ISelectable[] lsa = lm.SelectedObjectList;
								if (lsa != null && lsa.Length > 0)
								{
									aSelectedObjects.AddRange(lsa);
								}
							}
							else
							{
								aSelectedObjects.Add(o);
							}
						}
					}
				}
			}

			// The fallback applies only when no parameters were given. Parameters whose managers
			// had nothing selected leave an empty list, which makes Execute return false.
			if (aSelectedObjects == null)
			{
				aSelectedObjects = ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectedObjects;
			}

			if (aSelectedObjects != null)
			{
				if (aSelectedObjects.Count > 0)
				{
					GPSManager gpsMgr = ComponentToolbox.Lookup<GPSManager>();

					foreach (Object o in aSelectedObjects)
					{
						ProjectedShape ps = o as ProjectedShape;
						if (ps != null)
						{
							gpsMgr.Send(ps);
						}
					}

					// True once the list is non-empty, even if none of its items was a
					// ProjectedShape.
					return true;
				}
			}

			return false;
		}
	}
}
