/*
 * Product and add-on codes; NONE is returned when a lookup finds no match.
 */
namespace WebsiteSerialLibrary
{
	public enum ProductCode
	{
        NONE,   // added for non-valid productcode
        BC,
        SC,
        BP,
        NT,
        NP,
        MR,
        C,
        D,
        T,
        G,
        M,
        P,
        R
    }
}
