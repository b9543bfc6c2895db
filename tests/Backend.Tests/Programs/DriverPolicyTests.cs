using Microsoft.Win32;
using Xunit;

namespace Backend.Tests.Programs
{
    public class DriverPolicyTests
    {
        private const string CurrentVersion = @"SOFTWARE\Microsoft\Windows\CurrentVersion";
        private const string Restrictions = @"SOFTWARE\Policies\Microsoft\Windows\DeviceInstall\Restrictions";
        private const string MtpClass = "{eec5ad98-8080-425f-922a-dabf3de3f69a}";

        private static object Value(string path, string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
            {
                return key == null ? null : key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            }
        }

        [Fact]
        public void DisablingSetsThePoliciesAndEnablingClearsThem()
        {
            ProgramRunner.Run("DriverPolicy", "1");
            ProgramRunner.Run("DriverPolicy", "1");

            Assert.Null(Value(CurrentVersion, "DevicePath"));
            Assert.Equal(0, Value(@"SOFTWARE\Microsoft\Windows\CurrentVersion\DriverSearching", "SearchOrderConfig"));
            Assert.Equal(1, Value(Restrictions, "DenyDeviceClasses"));
            using (RegistryKey classes = Registry.LocalMachine.OpenSubKey(Restrictions + @"\DenyDeviceClasses"))
            {
                Assert.Equal(new[] { "1" }, classes.GetValueNames());
                Assert.Equal(MtpClass, classes.GetValue("1"));
            }

            ProgramRunner.Run("DriverPolicy", "0");

            Assert.Equal("%SystemRoot%\\inf", Value(CurrentVersion, "DevicePath"));
            Assert.Null(Value(Restrictions, "DenyDeviceClasses"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Restrictions + @"\DenyDeviceClasses"));
        }
    }
}
