/*
 * Declares delegate types for query progress callbacks. One passes each data set to the handler;
 * the other passes a scale range.
 */
using System.Runtime.InteropServices;
using LorveDex.GeoTypes;

namespace LorveDex.GeoDatabase.EventHandlers
{
    /// <summary>
    /// Описание интерфейса IGeoDatabaseQueryEvents.
    /// </summary>
    namespace IGeoDatabaseQueryEvents
    {
        [ComVisible(false)]
        public delegate void ehProcessDataSet(
            object punkSender,
            IGeoDataSet pIGeoDataSet
            );

        /// <summary>
        /// dwScaleMin and dwScaleMax are unsigned, so they cannot hold negative values.
        /// </summary>
        [ComVisible(false)]
        public delegate void ehProcessScaleLevel(
            object punkSender,
            uint dwScaleMin,
            uint dwScaleMax
            );
    }

}// namespace LorveDex.GeoDatabase.EventHandlers
