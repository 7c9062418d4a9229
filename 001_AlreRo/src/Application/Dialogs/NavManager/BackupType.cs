using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Output;
using AlreRo.Common.Interactive.Output;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Resources;
using AlreRo.Application.Resources;


namespace AlreRo.Application.Dialogs.NavManager
{
	////////////////////////////////////////////////////////////////////////////
	//
	// Enum: BackupType
	//
	internal enum BackupType
	{
		/// <summary>
		/// Which set of data a backup covers; All covers both User and Admin.
		/// </summary>
		User,
		Admin,
		All
	}
}
