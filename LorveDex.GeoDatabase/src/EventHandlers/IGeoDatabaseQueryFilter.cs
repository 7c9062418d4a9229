/*
 * Declares the delegate for a per-object query filter. It receives the sender and an object and
 * returns a GDBQueryFilterResult.
 */
using System.Runtime.InteropServices;
using LorveDex.GeoTypes;

namespace LorveDex.GeoDatabase.EventHandlers
{
    /// <summary>
    /// Описание интерфейса IGeoDatabaseQueryFilter.
    /// </summary>
    namespace IGeoDatabaseQueryFilter
    {
        [ComVisible(false)]
        public delegate GDBQueryFilterResult ehCheckGeoObject(
            object punkSender,
            IGeoObject pIGeoObject
            );
    }

}// namespace LorveDex.GeoDatabase.EventHandlers
