/*
 * Defines how a column shows a bin item. IsValid tells whether the column applies to a given item,
 * and two extensions supply the cell content, one as text and one as an image index.
 */
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Interactive.Dialogs;

namespace AlreRo.Application.Dialogs.NavManager
{
    ///////////////////////////////////////////////////////////////////////////
    //
    // Public Interface: IColumnable
    //
	public interface IColumnable
	{
        // Method: IsValid.
        bool IsValid(ObjectBinItem obj);
	}

    ///////////////////////////////////////////////////////////////////////////
    //
    // Public Interface: IColumnableText
    //
	public interface IColumnableText : IColumnable
	{
        // Method GetText.
        string GetText(ObjectBinItem obj);
	}

    ///////////////////////////////////////////////////////////////////////////
    //
    // Public Interface: IColumnableImage
    //
	public interface IColumnableImage : IColumnable
	{
		/// <summary>
		/// Returns an image index for the item where a text column would return text.
		/// </summary>
		int GetImageIndex(ObjectBinItem obj);

	}
};
