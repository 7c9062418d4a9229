namespace AlreRo.Application.Actions
{
	using System;
	using System.Collections;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Database;
	using AlreRo.Common.Interactive.ExportBin;
	using AlreRo.Common.Interactive.Managers;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Modeling.Mapping.Chart;
	using AlreRo.Common.Modeling.Managers;
	using AlreRo.Common.Fundamental.Foundation;

	/// <summary>
	/// Exports the given objects, or the current selection, to a file through the export bin.
	/// </summary>
	[ActionBinderAttribute("Action.ExportToFile")]
	public class ExportToFile : EditAction
	{
		#region Constructor
		public ExportToFile()
			: base("Action.ExportToFile")
		{
		}

		#endregion Constructor

		#region Method

		/// <summary>
		/// Execute Action
		/// Perform procedures necessary to enact this action.
		/// Only storable objects are exported.
		/// </summary>
		/// <param name="sender">originating object of event</param>
		/// <param name="e">any arguments associated with event</param>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			ArrayList aSelectedObjects = null;

			// With parameters, a manager contributes its own selection and anything else is taken
			// as it is. Without parameters, the view's selection is used.
			if (e != null && e.Parameters != null && e.Parameters.Length > 0)
			{
				aSelectedObjects = new ArrayList();
				foreach (Object o in e.Parameters)
				{
					ISelectableManager lm = o as ISelectableManager;
					if (lm != null)
					{
						ISelectable[] lsa = lm.SelectedObjectList;
						if (lsa != null)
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
			else
			{
				aSelectedObjects = ComponentToolbox.Lookup<ViewManager>().ObjectManager.SelectedObjects;
			}

			if (aSelectedObjects != null && aSelectedObjects.Count > 0)
			{
				// Assure objects to be exported are ok for serialization
				ArrayList objectsThatAreExportable = new ArrayList();
				// Only storable objects are kept, and single chart info objects are always
				// excluded. The result can be empty even when objects were selected.
				foreach (Object o in aSelectedObjects)
				{
					IStorable iobj = o as IStorable;

					if (iobj != null
						&& // Charts of single chart info types can not be exported
						!(o is SingleChartInfo))
					{
						objectsThatAreExportable.Add(iobj);
					}
				}
				// False means export was not attempted or the export bin reported failure.
				return ExportBin.Export(objectsThatAreExportable, false);
			}
			return false;
		}
		#endregion Method
	}
}
