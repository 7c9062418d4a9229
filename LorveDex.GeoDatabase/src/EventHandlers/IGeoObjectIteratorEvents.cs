/*
 * Declares the delegate that reports a Z-priority layer number, as an int, together with its
 * sender.
 */
using System.Runtime.InteropServices;

namespace LorveDex.GeoDatabase.EventHandlers
{
    /// <summary>
    /// Описание интерфейса IGeoObjectIteratorEvents.
    /// </summary>
    namespace IGeoObjectIteratorEvents
    {
        [ComVisible(false)]
        public delegate void ehProcessZPriorityLayer(
            object punkSender,
            int PriLayerNum
            );
    }

}// namespace LorveDex.GeoDatabase.EventHandlers
