/*
 * Serial types; Error, set to 1000, marks an unmatched type letter.
 */
namespace WebsiteSerialLibrary
{
	public enum ProductType
	{
        Full,
        Demo,
        Module,
        Trial,
        Beta,
        Activation,
        Error = 1000
    }
}
