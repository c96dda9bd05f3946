/*
 * Runs the install and uninstall program end to end. Each test gets its own temporary tree and
 * points the InstallPath setting at it. It then starts the built executable as a child process,
 * with environment variables that feed the stub feature layer, the stub WMI and ProgramData, and
 * checks the shortcut, flag files, log and registry left behind. Parallel runs are turned off for
 * the whole assembly because these tests share one registry key and DetectionTests changes
 * process-wide environment variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Resource.Tests
{
    /// <summary>
    /// Runs the built Resource.exe under mono as the installer does, against a temporary
    /// ProgramData and install folder named in the settings key.
    /// </summary>
    public class ResourceTests : IDisposable
    {
        const string SettingsKey = "SOFTWARE\\Hewlett-Calmelix\\HP Support Framework";
        const string Supported = "HP Pavilion Gaming (X1)";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder name and
        /// leftovers from another run do not collide with it.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "ResourceTests-" + Guid.NewGuid().ToString("N"));
        readonly string programData;
        readonly string install;
        readonly string thermalFlag;
        readonly string accessoriesFlag;
        readonly string hpFolder;
        readonly string shortcut;

        public ResourceTests()
        {
            programData = Path.Combine(root, "ProgramData");
            install = Path.Combine(root, "Install");
            thermalFlag = Path.Combine(install, "Resources", "HPThermalAssistant", "HPThermalAssistant.dll");
            accessoriesFlag = Path.Combine(install, "Resources", "Accessories", "Accessories.dll");
            hpFolder = Path.Combine(programData, "Microsoft", "Windows", "Start Menu", "Programs", "StartUp", "HP");
            shortcut = Path.Combine(hpFolder, "HP Thermal Assistant.lnk");
            // installAccessoriesFlag copies only into an existing Accessories folder, so without
            // this folder the accessories flag assertions would fail.
            Directory.CreateDirectory(Path.Combine(install, "Resources", "Accessories"));
            Directory.CreateDirectory(Path.Combine(install, "Resources", "HPThermalAssistant"));
            File.WriteAllText(Path.Combine(install, "Resources", "HPThermalAssistant", "HPThermalAssistant.exe"), "");
            // getHPSAPath appends the missing trailing backslash, so the program's Resources paths
            // resolve inside this install folder.
            SetSetting("InstallPath", install);
        }

        public void Dispose()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
            {
                // Passing false makes a missing value, such as Logging in tests that never set it,
                // not throw.
                key.DeleteValue("InstallPath", false);
                key.DeleteValue("Logging", false);
                key.Flush();
            }
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Mono writes registry changes to disk a while later; Flush makes them visible to the
        /// Resource.exe that the test starts next.
        /// </summary>
        static void SetSetting(string name, string value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
            {
                key.SetValue(name, value);
                key.Flush();
            }
        }

        int Run(string product, string args = "")
        {
            // The test assembly references the executable that holds CommonFunctions; CodeBase is
            // a file URI, and LocalPath turns it into a path that mono can run.
            string exe = new Uri(typeof(CommonFunctions).Assembly.CodeBase).LocalPath;
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false };
            // The program builds paths with backslashes; this mono setting maps them, and
            // mismatched case, onto the Unix file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // getStartUpPath and the log path are both built from ProgramData, so the shortcut and
            // log land inside the test tree.
            start.EnvironmentVariables["ProgramData"] = programData;
            // The thermal feature is always reported, so only the product name decides whether
            // thermal support is detected.
            start.EnvironmentVariables["CASL_FEATURES"] = "Diags.ThermalControl";
            start.EnvironmentVariables["Win32_ComputerSystemProduct_Name"] = product;
            using (Process process = Process.Start(start))
            {
                // ExitCode is only valid once the process has exited.
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void InstallOnSupportedMachineMakesShortcutAndBothFlags()
        {
            // An argument other than /uninstall changes nothing and fails.
            Assert.Equal(1603 & 0xFF, Run(Supported, "/install"));
            // The flag is absent, which shows that the rejected argument stopped the run before
            // any install step.
            Assert.False(File.Exists(thermalFlag));

            Assert.Equal(0, Run(Supported));

            // The stub shell writes Name=value lines, so the shortcut can be read as text.
            string[] lines = File.ReadAllLines(shortcut);
            Assert.Contains("TargetPath=" + install + "\\Resources\\HPThermalAssistant\\HPThermalAssistant.exe", lines);
            Assert.Contains("Arguments=/p 1", lines);
            Assert.True(File.Exists(thermalFlag));
            Assert.True(File.Exists(accessoriesFlag));
        }

        [Fact]
        public void InstallOnUnsupportedProductCopiesOnlyTheAccessoriesFlag()
        {
            // This product is reported without thermal support, yet the accessories flag is still
            // copied because its step depends only on its folder existing.
            Assert.Equal(0, Run("HP EliteDesk 800 G1 SFF (J9S26UC#A3J)"));

            Assert.False(File.Exists(shortcut));
            Assert.False(File.Exists(thermalFlag));
            Assert.True(File.Exists(accessoriesFlag));
        }

        [Fact]
        public void UninstallRemovesFlagsShortcutAndEmptyFolderAndFailsOnAFolderItCannotDelete()
        {
            Assert.Equal(0, Run(Supported));
            // A subfolder makes the HP startup folder non-empty, so uninstall cannot remove it.
            Directory.CreateDirectory(Path.Combine(hpFolder, "Other"));

            // Exit code 1603, of which a Unix process hands on the low byte.
            Assert.Equal(1603 & 0xFF, Run(Supported, "/uninstall"));
            Assert.True(Directory.Exists(hpFolder));

            // With the extra folder gone, a fresh install followed by uninstall must both succeed
            // and leave nothing behind.
            Directory.Delete(Path.Combine(hpFolder, "Other"));
            Assert.Equal(0, Run(Supported));
            Assert.Equal(0, Run(Supported, "/uninstall"));

            Assert.False(File.Exists(thermalFlag));
            Assert.False(File.Exists(accessoriesFlag));
            Assert.False(Directory.Exists(hpFolder));
        }

        [Fact]
        public void LoggingWritesTheRunsLines()
        {
            // DetectLogging reads this value; the default of "false" writes no log.
            SetSetting("Logging", "true");

            Assert.Equal(0, Run(Supported));

            string[] log = File.ReadAllLines(Path.Combine(programData, "Hewlett-Calmelix", "HP Support Framework", "Logs", "Error", "ResourceEXELog.txt"));
            // bool.ToString gives "True", so the line is matched with that capital.
            Assert.Contains("HPThermalDetection.IsThermalSupported() = True", log);
            Assert.Contains("Exiting Resource.EXE. Return code = 0", log);
        }

        [Fact]
        public void ControlPanelIsRegisteredOnlyWithBothXmlFilesAndRemovedAgain()
        {
            const string Clsid = "HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}";
            string folder = Path.Combine(install, "Resources", "HPThermalAssistant");
            // The control panel methods are called in this process rather than through mono, so
            // their registry writes are read back directly.
            HPThermalAssistant assistant = new HPThermalAssistant();
            File.WriteAllText(Path.Combine(folder, "ThermalPanel32.xml"), "");

            // With only the 32-bit file present nothing is registered, so GetValue on the missing
            // key gives null.
            assistant.installControlPanel(new List<string>());
            Assert.Null(Registry.GetValue(Clsid, "", null));

            File.WriteAllText(Path.Combine(folder, "ThermalPanel64.xml"), "");
            assistant.installControlPanel(new List<string>());
            // TasksFileUrl names the XML file that matches the OS bitness, for example
            // ThermalPanel64.xml on a 64-bit system.
            string tasks = install + "\\Resources\\HPThermalAssistant\\ThermalPanel" + (Environment.Is64BitOperatingSystem ? "64" : "32") + ".xml";
            // The empty value name reads the key's default value.
            Assert.Equal("HP CoolSense", Registry.GetValue(Clsid, "", null));
            Assert.Equal("5,11", Registry.GetValue(Clsid, "System.ControlPanel.Category", null));
            Assert.Equal(tasks, Registry.GetValue(Clsid, "System.Software.TasksFileUrl", null));
            Assert.Equal(install + "\\Resources\\HPThermalAssistant\\HPThermalAssistant.exe", Registry.GetValue(Clsid + "\\Shell\\Open\\Command", "", null));

            // A 0 in the first slot of the returned list marks success.
            Assert.Equal(0, assistant.uninstallControlPanel(new List<string>())[0]);
            // OpenSubKey returns null once the whole CLSID key is gone.
            Assert.Null(Registry.ClassesRoot.OpenSubKey("CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}"));
        }
    }
}
