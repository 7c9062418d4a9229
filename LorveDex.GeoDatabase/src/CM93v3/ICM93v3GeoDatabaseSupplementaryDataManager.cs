/*
 * Declares a COM interface for supplementary data sections, plus the flag set that describes a
 * section's state and the integer IDs of the known sections. A caller first lists the present
 * section IDs with SectionsArePresent, then passes those IDs to the per-section calls. Those calls
 * read or change exclusion, text, state flags and properties. Only SectionsArePresent returns a
 * raw HRESULT; the other methods turn a failure into an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;
using LorveDex.GeoTypes;
using LorveDex.GeoProjection;

namespace LorveDex.GeoDatabase.CM93v3
{
    /// <summary>
    /// Описание интерфейса ICM93v3GeoDatabaseSupplementaryDataManager.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComImport,
    Guid("253F135B-4BA6-11D1-D0D3-D1C82DCCDDCF")]
    public interface ICM93v3GeoDatabaseSupplementaryDataManager
    {

        /// <summary>
        /// The runtime sizes aSectionIDs from nItemsRequested, parameter 0, so the array must hold
        /// at least that many slots. cSectionsNumber reports how many slots were filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Error)]
        int SectionsArePresent(
            [In] int nItemsRequested,
            [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
            int[] aSectionIDs,
            out int cSectionsNumber);

        void SectionExclude(
            [In] int idSection,
            [In] bool Exclude);

        string SectionDescription([In] int idSection);


        string SectionComment([In] int idSection);


        /// <summary>
        /// SecState and StateMask share one flag type, so both take the combinations defined in
        /// SUPPLIMENTARY_DATA_FLAGS.
        /// </summary>
        void PutSectionState(
            [In] int idSection,
            [In] SUPPLIMENTARY_DATA_FLAGS SecState,
            [In] SUPPLIMENTARY_DATA_FLAGS StateMask);


        SUPPLIMENTARY_DATA_FLAGS GetSectionState([In] int idSection);


        void PutSectionProperty(
            [In] int idSection,
            [In] int idProperty,
            [In] object varProperty);


        object GetSectionProperty(
            [In] int idSection,
            [In] int idProperty);


    };

    /// <summary>
    /// The value 0x0006 is 0x0002 | 0x0004, so flags &amp; PRSP_F_HIGHLIGHTED_MASK keeps both
    /// highlighting bits at once. PRSP_F_EXCLUDED at 0x8000 sits well above the low display bits.
    /// </summary>
    [Flags]
    public enum SUPPLIMENTARY_DATA_FLAGS
    { // Section visibility flags
        PRSP_F_SECTION_ON = 0x0001,
        // Highlighting and transparency flags
        PRSP_F_HIGHLIGHTED_MASK = 0x0006,
        PRSP_F_HIGHLIGHTED_ALWAYS = 0x0002,
        PRSP_F_HIGHLIGHTED_ON_DEMAND = 0x0004,
        PRSP_F_OBJMASKED_ON_DEMAND = 0x0008,
        PRSP_F_TRANSPARENT = 0x0010,
        PRSP_F_NON_CLIPPED = 0x0020,
        // Special extension flags
        PRSP_F_EXCLUDED = 0x8000
    };


    /// <summary>
    /// Twelve consecutive IDs, 183 through 194, passed as idSection to the manager's methods.
    /// </summary>
    public static class SupplementarySectionIDs
    {
        // section IDs for presentation
        public const int PRSP_TIDES = 183;
        public const int PRSP_PORTS_MARINAS = 184;
        public const int PRSP_GMDSS = 185;
        public const int PRSP_SAR = 186;
        public const int PRSP_LAND_ELEVATIONS = 187;
        public const int PRSP_ROADWAYS_AND_POINTS_OF_INTERESTS = 188;
        public const int PRSP_OVERVIEW_CHARTS = 189;
        public const int PRSP_SEAROUTES = 190;
        public const int PRSP_NAVTEX = 191;
        public const int PRSP_GEOIMAGE = 192;
        public const int PRSP_TERRAIN = 193;
        public const int PRSP_BATHY = 194;
    };

}// namespace LorveDex.GeoDatabase.CM93v3
