/*
 * Lists three kinds of backup: user, admin, or all. Only the names are given here, with no values
 * or behaviour.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Viewable;


namespace AlreRo.Application.Dialogs.NavManager
{
	////////////////////////////////////////////////////////////////////////////
	//
	// Enum: BackupType
	//
	internal enum BackupType
	{
		User,
		Admin,
		All
	}
}
