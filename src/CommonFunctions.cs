using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using IWs = IWshRuntimeLibrary;
using Microsoft.Win32;

namespace Resource
{
    /// <summary>
    /// Settings, paths and file helpers shared by the install and uninstall steps. The settings
    /// live in one registry key, under the company and folder names the log path uses.
    /// </summary>
    class CommonFunctions
    {
        static string strSettingsKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Hewlett-Calmelix\\HP Support Framework";

        /// <summary>
        /// Reads a string value of the settings key, or returns the default when the key or the
        /// value is missing.
        /// </summary>
        private string ReadSetting(string name, string defaultValue)
        {
            object value = Registry.GetValue(strSettingsKey, name, null);
            return value == null ? defaultValue : value.ToString();
        }

        internal string DetectDebug()
        {
            return ReadSetting("Debug", "false");
        }

        internal string DetectLogging()
        {
            return ReadSetting("Logging", "false");
        }

        /// <summary>
        /// The folder that holds Resources\HPThermalAssistant. Callers append to it with no
        /// separator, so it always ends with a backslash; empty when the value is missing.
        /// </summary>
        internal string getHPSAPath()
        {
            string path = ReadSetting("InstallPath", "");
            if (path != "" && !path.EndsWith("\\"))
            {
                path = path + "\\";
            }
            return path;
        }

        /// <summary>
        /// The machine's common Startup folder, built from the ProgramData environment variable
        /// the way the log path is.
        /// </summary>
        internal string getStartUpPath()
        {
            return Environment.GetEnvironmentVariable("ProgramData") + @"\Microsoft\Windows\Start Menu\Programs\StartUp";
        }

        internal bool is64BitSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// Writes a string value. The last part of the full registry path is the value's name;
        /// after a trailing backslash it is empty, which writes the key's default value.
        /// </summary>
        internal List<string> RegistryWriter(string path, string value, List<string> DebugLog)
        {
            try
            {
                int intSplit = path.LastIndexOf('\\');
                Registry.SetValue(path.Substring(0, intSplit), path.Substring(intSplit + 1), value);
                DebugLog.Add("CommonFunctions.RegistryWriter(): " + path + " = " + value);
            }
            catch (Exception e)
            {
                DebugLog.Add("CommonFunctions.RegistryWriter(): Catch statement. " + path + " Error = " + e.Message);
            }
            return DebugLog;
        }

        internal void createShortCutFile(IWs.WshShellClass shell, string shortCutPath, string Description, string TargetPath, string WorkingDirectory, string Hotkey, string IconLocation, string Arguments)
        {
            IWs.IWshShortcut shortcut = shell.CreateShortcut(shortCutPath);
            shortcut.TargetPath = TargetPath;
            shortcut.Arguments = Arguments;
            shortcut.Description = Description;
            shortcut.WorkingDirectory = WorkingDirectory;
            shortcut.Hotkey = Hotkey;
            shortcut.IconLocation = IconLocation;
            shortcut.Save();
        }

        /// <summary>
        /// Copies fileName from the program's own folder into resourceDir, over any older copy.
        /// </summary>
        internal void copyFileToResourceDir(string resourceDir, string fileName)
        {
            File.Copy(Path.Combine(Application.StartupPath, fileName), resourceDir + "\\" + fileName, true);
        }
    }
}
