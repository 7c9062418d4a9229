using System;
using System.Reflection;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//
[assembly: AssemblyTitle("")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		
#if CUSTOMERRELEASE
[assembly: AssemblyVersion("3.3.0.758")] [assembly:AssemblyInfo("Release Type:Customer")]
#else
[assembly: AssemblyVersion("3.3.0.758")] [assembly:AssemblyInfo("Release Type:Internal")]
#endif

[AttributeUsage(AttributeTargets.Assembly)]
internal class AssemblyInfoAttribute : Attribute
{
    public AssemblyInfoAttribute(String str)
    {
    }
}
