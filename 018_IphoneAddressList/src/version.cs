[assembly: System.Reflection.AssemblyVersion("1.6.1.167")]
