/*
 * Trial lengths that Conversions turns into days; UNDEFINED gives zero.
 */
namespace WebsiteSerialLibrary
{
	public enum TrialLength
	{
        UNDEFINED,
        FORTNIGHT,
        MONTH,
        TWO_MONTH,
        THREE_MONTH,
        SIX_MONTH,
        YEAR
    }
}
