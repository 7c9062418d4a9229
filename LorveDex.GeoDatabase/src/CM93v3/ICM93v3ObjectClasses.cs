/*
 * Defines constants for object class properties and a flag enum for object classes.
 */
using System;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase.CM93v3
{
    public static class ObjClassProperties
    {
        public const int OP_UNDEFINED = 0;
    };

    /// <summary>
    /// Geometry bits fill the low nibble, 0x0001 to 0x0008, and category bits run from 0x0100 to
    /// 0x0800. Bit 0x8000 stands alone, so the groups can be masked separately.
    /// </summary>
    [Flags]
    public enum ObjectClassFlags
    {
        OF_UNDEFINED = 0x0000,
        OF_POINT = 0x0001,
        OF_LINE = 0x0002,
        OF_AREA = 0x0004,
        OF_3DPOINTS = 0x0008,
        OF_GEOOBJECT = 0x0100,
        OF_METAOBJECT = 0x0200,
        OF_COLLECTION = 0x0400,
        OF_CARTOGRAPHIC = 0x0800,
        OF_UNPRINTABLE = 0x8000
    };

}// namespace LorveDex.GeoDatabase.CM93v3
