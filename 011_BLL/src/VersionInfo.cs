using System.Reflection;

[assembly: AssemblyTitle("DownloadJsonConverterUtils")]
[assembly: AssemblyDescription("下载Json信息转换工具库")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("EVBERA")]
[assembly: AssemblyProduct("DownloadJsonConverterUtils")]
[assembly: AssemblyCopyright("Copyright EVBERA  2013")]
[assembly: AssemblyTrademark("EVBERA")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("1.6.1.167")]
[assembly: AssemblyFileVersion("1.6.1.167")]
[assembly: AssemblyInformationalVersion("1.6.1.167")]
