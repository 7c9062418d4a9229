using System.Reflection;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("LorveDex.WeatherAX")]
[assembly: AssemblyDescription("ZenriTix SDK .NET Interop assemblies for WeatherAX")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Copyright (c) 2015 Contoso Marine")]
[assembly: AssemblyProduct("LorveDex.WeatherAX")]
[assembly: AssemblyCopyright("Copyright (c) 2015 Contoso Marine")]
[assembly: AssemblyTrademark("LorveDex.WeatherAX")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("3F6C2A8E-5B41-4D7A-9E2C-71B0D4A85F16")]
