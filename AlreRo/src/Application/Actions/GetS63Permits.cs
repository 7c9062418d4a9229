using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using System.Collections;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Shows the S-63 permit locator and returns the permit and product locations through the
	/// return value.
	/// </summary>
	[ActionBinderAttribute("Action.GetS63Permits")]
	public class GetS63Permits : AlreRo.Common.Fundamental.Actions.Action
	{
		#region methods
		public GetS63Permits()
		{
		}


		/// <summary>
		/// The sender doubles as a flag. A boxed true means a rebuild-all run, which skips the
		/// dialog. Any other sender shows it.
		/// </summary>
		public override bool Execute(object justReturnLocations, ActionEventArgs e)
		{
			S63FilesLocater locator = new S63FilesLocater();
			bool result = false;
			ArrayList al = new ArrayList();
			bool fromRebuildAll = false;

			if (justReturnLocations is bool)
				fromRebuildAll = (bool)justReturnLocations;

			//If we are not rebuilding all, let the user at least once look at the screen...
			if (!fromRebuildAll)
			{
				locator.LoadData();
				locator.ShowDialog();
			}

			//Send back to the caller an arraylist with the permit and products locations...
			al.Add(locator.PermitAddress);
			al.Add(locator.ProductsAddress);
			result = true;

			mReturnValue = al;
			return result;
		}
		#endregion methods
	}
}
