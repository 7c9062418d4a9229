// Stand-in for the Xenocode obfuscator's marker attributes (Xenocode.Client.Attributes), which no
// package registry serves. They only tell the obfuscator which symbols to leave unrenamed; here
// they carry the flag and do nothing else.
using System;

namespace Xenocode.Client.Attributes
{
    /// <summary>
    /// Marks a symbol that the obfuscator must (or may) rename.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class RenameSymbolAttribute : Attribute
    {
        private bool mRename;

        public RenameSymbolAttribute(bool rename)
        {
            mRename = rename;
        }

        public bool Rename
        {
            get { return mRename; }
        }
    }
}
