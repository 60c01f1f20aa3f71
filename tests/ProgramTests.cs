using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace SubpumpUninstall.Tests
{
    public class ProgramTests
    {
        static readonly Type ProgramType = Type.GetType("SubpumpUninstall.Program, Program", true);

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
    }
}
