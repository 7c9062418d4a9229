/*
 * Carries a changed property's name with its old and new values, all set once in the constructor
 * and readonly afterward.
 */
using System;

namespace AlreRo.Application.Layouts.Events
{
    /// <summary>
    /// Summary description for PropertyEventArgs.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        /// <summary>
        /// Typed as object, so value-type values arrive boxed and must be cast back by the handler.
        /// </summary>
        public readonly object OldValue;
        public readonly object NewValue;
        public readonly string Property;

        public PropertyEventArgs(string property, object oldValue, object newValue)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
