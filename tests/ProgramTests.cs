using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace SubpumpUninstall.Tests
{
    public class ProgramTests
    {
        static readonly Type ProgramType = Type.GetType("SubpumpUninstall.Program, Program", true);

        static string Constant(string name)
        {
            return (string)ProgramType.GetNestedType("AppConstants").GetField(name).GetValue(null);
        }

        static object Invoke(string methodName, params object[] arguments)
        {
            return ProgramType.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, arguments);
        }

        [Fact]
        public void DeleteInstalledPathRemovesFolderAndFailsOnBadPath()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "file.txt"), "x");

            Assert.True((bool)Invoke("DeleteInstalledPathForSubPUMP", folder));
            Assert.False(Directory.Exists(folder));
            Assert.True((bool)Invoke("DeleteInstalledPathForSubPUMP", folder));
            Assert.False((bool)Invoke("DeleteInstalledPathForSubPUMP", string.Empty));
        }

        [Fact]
        public void DeleteRegistryKeyReturnsInstallPathAndRemovesKey()
        {
            string productCode = Constant("ProductCode");
            string subKey = Constant("RegKeyPath") + "\\{" + productCode + "}";
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subKey))
            {
                key.SetValue(Constant("RegInstallPathKeyName"), folder);
            }
            try
            {
                object[] arguments = { productCode, null };
                Assert.True((bool)Invoke("DeleteRegistryKeyUninstallForSubPump", arguments));
                Assert.Equal(folder, arguments[1]);
                Assert.Null(Registry.LocalMachine.OpenSubKey(subKey));

                arguments = new object[] { productCode, null };
                Assert.True((bool)Invoke("DeleteRegistryKeyUninstallForSubPump", arguments));
                Assert.Equal(string.Empty, arguments[1]);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(subKey, false);
            }
        }
    }
}
