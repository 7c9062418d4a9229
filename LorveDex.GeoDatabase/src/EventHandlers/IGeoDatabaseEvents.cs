/*
 * Declares delegate types for change notifications that carry a sender. The before-change callback
 * also receives a GUID enumerator; the after-change one does not.
 */
using System.Runtime.InteropServices;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase.EventHandlers
{
    /// <summary>
    /// Описание интерфейса IGeoDatabaseEvents.
    /// </summary>
    namespace IGeoDatabaseEvents
    {
        [ComVisible(false)]
        public delegate void ehBeforeChange(object punkSender, IEnumGUID pIEnumGUID);

        [ComVisible(false)]
        public delegate void ehAfterChange(object punkSender);
    }

}// namespace LorveDex.GeoDatabase.EventHandlers
