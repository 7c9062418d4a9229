using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;

namespace AlreRo.Application
{
	/// <summary>
	/// Summary description for IXLATORMenuSeparator.
	/// </summary>
	public class IXLATORMenuSeparator : IXLATORActionMenuItem
	{
		/// <summary>
		/// Passes no action and the text "-", which the base menu item is given as its caption.
		/// </summary>
		public IXLATORMenuSeparator()
				: base(null, "-")
		{
		}
	}
}
