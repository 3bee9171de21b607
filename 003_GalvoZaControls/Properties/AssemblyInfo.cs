using System.Reflection;
using System.Windows;

[assembly: AssemblyTitle("GalvoZa")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
