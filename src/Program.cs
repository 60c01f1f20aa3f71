using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows;

namespace SubpumpUninstall
{
    class Program
    {
        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        static void Main(string[] args)
        {
            var handle = GetConsoleWindow();
            ShowWindow(handle, SW_HIDE);

            if (!IsAdministrator())
            {
                MessageBox.Show(AppConstants.NonAdminMessage,
                    AppConstants.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;// statement returns to windows that no operation performed.
            }

            MessageBoxResult messageResult = MessageBox.Show(AppConstants.ConfirmMessage,
                AppConstants.AppName, MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (messageResult == MessageBoxResult.Yes)
            {
                string currentInstallPath = string.Empty;

                bool deleteRegistryStatus = DeleteRegistryKeyUninstallForSubPump(AppConstants.ProductCode, out currentInstallPath);
                bool deleteSubpumpStatus = DeleteInstalledPathForSubPUMP(!string.IsNullOrEmpty(currentInstallPath) ? currentInstallPath : AppConstants.InstalledPath);
                bool deleteIconShortcutStatus = DeleteInstalledPathForSubPUMP(AppConstants.ShortcutIconPath);

                if (deleteRegistryStatus && deleteSubpumpStatus && deleteIconShortcutStatus)
                {
                    MessageBox.Show(AppConstants.SuccessMessage,
                        AppConstants.AppName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(AppConstants.ErrorMessage,
                       AppConstants.AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private static bool DeleteInstalledPathForSubPUMP(string folderPath)
        {
            try
            {
                Thread.Sleep(2000); // 2 second

                DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);
                if (directoryInfo.Exists)
                {
                    directoryInfo.Delete(true);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        private static bool DeleteRegistryKeyUninstallForSubPump(string productCode, out string currentInstallPath)
        {
            currentInstallPath = string.Empty;
            try
            {
                //construct the sub key
                string subKey = $"{AppConstants.LeftParentheses}{productCode}{AppConstants.RightParentheses}";
                using (RegistryKey regUninstall = Registry.LocalMachine.
                        OpenSubKey(AppConstants.RegKeyPath, true))
                {
                    if (regUninstall != null && regUninstall.GetSubKeyNames().Contains(subKey, StringComparer.OrdinalIgnoreCase))
                    {
                        currentInstallPath = Convert.ToString(regUninstall.OpenSubKey(subKey).GetValue(AppConstants.RegInstallPathKeyName));
                        // remove the key from registry
                        regUninstall.DeleteSubKeyTree(subKey, false);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        private static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static class AppConstants
        {
            public const string AppName = "SubPUMP Uninstall";
            public const string ConfirmMessage = "Are you sure you want to uninstall SubPUMP ?";
            public const string NonAdminMessage = "This program must be run as an administrator!";
            public const string SuccessMessage = "SubPUMP has been uninstalled successfully.";
            public const string ErrorMessage = "Something went wrong while uninstalling SubPUMP.";
            public const string ProductCode = "BDC2576A-594E-4DB4-A9E5-7D4C03E69847";
            public const string InstalledPath = "C:\\GARRALIN\\SubPUMP";
            public const string RegInstallPathKeyName = "Installlocation";
            public const string ShortcutIconPath = "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\GARRALIN\\SubPUMP";
            public const string RegKeyPath = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            public const string LeftParentheses = "{";
            public const string RightParentheses = "}";
        }
    }
}
