// Stand-in for the Xenocode obfuscator's assembly-level hint attribute
// (Xenocode.Client.Attributes.AssemblyLevel.UsesType), which no package registry serves. It tells
// the obfuscator that the marked class reaches the named type by reflection; here it only
// carries the type.
using System;

namespace Xenocode.Client.Attributes.AssemblyLevel
{
    /// <summary>
    /// Names a type the marked symbol uses by reflection, so the obfuscator keeps it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    public sealed class UsesTypeAttribute : Attribute
    {
        private Type mType;

        public UsesTypeAttribute(Type type)
        {
            mType = type;
        }

        public Type Type
        {
            get { return mType; }
        }
    }
}
