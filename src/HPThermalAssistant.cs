/*
 * Writes and removes the Windows registry keys that list the executable at strExe as a Control
 * Panel item. Separately, it creates and deletes a shortcut, a folder for it and a flag file. All
 * four methods read static paths built once from what cf returns, and each re-reads the debug
 * setting into the shared boolDebug flag on entry. The two Control Panel methods take a log list
 * and return a two-element array of status code and log, while the two flag methods return only an
 * int status. uninstallControlPanel deletes both NameSpace paths installControlPanel chooses
 * between and the CLSID key it writes under HKEY_CLASSES_ROOT, plus several Wow6432Node variants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Windows.Forms;
using IWs = IWshRuntimeLibrary;
using Microsoft.Win32;

namespace Resource
{
    /// <summary>
    /// Holds no instance state: every field is static, so the paths and the debug flag are shared
    /// by all instances and are set up the first time the class is used.
    /// </summary>
    class HPThermalAssistant
    {
        /// <summary>
        /// Must stay declared above the path fields: static initializers run in textual order, and
        /// those fields call methods on this instance while they are being built.
        /// </summary>
        static CommonFunctions cf = new CommonFunctions();
        /// <summary>
        /// Ends with a backslash so the shortcut file name can be appended directly.
        /// uninstallThermalFlag removes this folder again once it holds no files.
        /// </summary>
        static string strLinkPath = cf.getStartUpPath() + "\\HP\\";
        /// <summary>
        /// Every path below is this value with a relative path glued on by plain concatenation, so
        /// it must already end in a backslash. For example, C:\App\ gives C:\App\Resources\...,
        /// whereas C:\App would give C:\AppResources\....
        /// </summary>
        static string strAppPath = cf.getHPSAPath();
        static string strExe = strAppPath + "Resources\\HPThermalAssistant\\HPThermalAssistant.exe";
        /// <summary>
        /// There is one task XML file per bitness. installControlPanel registers only when both
        /// exist, then points the TasksFileUrl value at the one that matches is64BitSystem().
        /// </summary>
        static string strControlPanelXML = strAppPath + "Resources\\HPThermalAssistant\\ThermalPanel32.xml";
        static string strControlPanelXML64 = strAppPath + "Resources\\HPThermalAssistant\\ThermalPanel64.xml";
        /// <summary>
        /// Starts false and is switched on by the first call that sees DetectDebug() report "true"
        /// in any letter case. Nothing here sets it back, so once it is on, every later call in the
        /// process also shows message boxes, each of which blocks until dismissed.
        /// </summary>
        static bool boolDebug = false;

        /// <summary>
        /// Registers the Control Panel entry and returns {status, log}. Status is 0 when the method
        /// runs to the end, including when either XML file is missing and nothing is written.
        /// Status is 1 when any step throws, and keys written before the failure stay in place. The
        /// returned log is the list that RegistryWriter last handed back.
        /// </summary>
        internal object[] installControlPanel(List<string> DebugLog)
        {
            try
            {
                // DetectDebug() must not return null here, since ToLower would then throw and the
                // catch would report status 1 before anything is registered.
                if (cf.DetectDebug().ToLower() == "true") boolDebug = true;
                if (boolDebug) MessageBox.Show("HPThermalAssistant.installControlPanel(): Entering");
                DebugLog.Add("HPThermalAssistant.installControlPanel(): Entering");
                // Both task files must be present even though only one is registered. If either is
                // missing, the whole block is skipped without a log entry for the skip, and the
                // method still returns 0.
                if (File.Exists(strControlPanelXML) && File.Exists(strControlPanelXML64))
                {
                    if (boolDebug) MessageBox.Show("HPThermalAssistant.installControlPanel(): Control Panel files check pass.");
                    DebugLog.Add("HPThermalAssistant.installControlPanel(): Control Panel files check pass.");
                    //New Control Panel Entry
                    string regPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}";
                    // An empty value name makes SetValue write the key's default value, so the
                    // NameSpace key's default becomes the display name string below.
                    string keyName = "";
                    object keyValue = "HP CoolSense";
                    // On a 64-bit system the NameSpace key goes under ControlPanelWOW64 instead of
                    // ControlPanel. The CLSID keys written below use the same path either way,
                    // apart from the TasksFileUrl value.
                    if (cf.is64BitSystem())
                    {
                        //Okay do this for 64 bit
                        regPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanelWOW64\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}";
                    }
                    // CreateSubKey opens the key if it already exists, so running the install
                    // again overwrites the default value rather than failing. A denied write under
                    // LocalMachine throws into the catch and yields status 1.
                    RegistryKey myKey = Registry.LocalMachine.CreateSubKey(regPath);
                    myKey.SetValue(keyName, keyValue);
                    myKey.Close();

                    // Each RegistryWriter call receives the log and returns it. The result
                    // replaces DebugLog, so the next call and the returned array carry the same
                    // list forward.
                    DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\", "HP CoolSense", DebugLog);
                    DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\InfoTip", "HP CoolSense", DebugLog);
                    DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\System.ApplicationName", "HP CoolSense", DebugLog);
                    DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\System.ControlPanel.Category", "5,11", DebugLog);
                    if (cf.is64BitSystem())
                    {
                        DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\System.Software.TasksFileUrl", strControlPanelXML64, DebugLog);
                    }
                    else
                    {
                        DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\System.Software.TasksFileUrl", strControlPanelXML, DebugLog);
                    }
                    // Both the icon and the open command point at strExe. The icon value uses the
                    // path-comma-index form, with ", -2" appended to the executable path.
                    DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\DefaultIcon\\", strExe + ", -2", DebugLog);
                    DebugLog = cf.RegistryWriter("HKEY_CLASSES_ROOT\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}\\Shell\\Open\\Command\\", strExe, DebugLog);
                    if (boolDebug) MessageBox.Show("HPThermalAssistant.installControlPanel(): Control Panel created");
                    DebugLog.Add("HPThermalAssistant.installControlPanel(): Control Panel created");
                }

                object[] rtn = new object[2];
                rtn[0] = 0;
                rtn[1] = DebugLog;
                return rtn;

            }

            catch (Exception e)
            {
                // DebugLog here is whichever list the last completed RegistryWriter call returned,
                // so messages added before the failure stay ahead of this error line.
                if (boolDebug) MessageBox.Show("HPThermalAssistant.installControlPanel(): Catch statement. Error = " + e.Message);
                DebugLog.Add("HPThermalAssistant.installControlPanel(): Catch statement. Error = " + e.Message);
                // Status 1 tells the caller that registration failed; the error text is in the log.
                object[] rtn = new object[2];
                rtn[0] = 1;
                rtn[1] = DebugLog;
                return rtn;
            }

        }
        //Uninstall
        internal object[] uninstallControlPanel(List<string> DebugLog)
        {
            // Tries each of nine key trees in its own try, so a missing or locked key is logged
            // and the rest are still attempted. Returns {0, log} once all nine attempts have run,
            // whether or not any delete succeeded. Status 1 comes only from a failure outside
            // those inner blocks, such as in DetectDebug or a message box. The array is created
            // before the outer try so both exits fill the same one.
            object[] rtn = new object[2];
            try
            {
                if (cf.DetectDebug().ToLower() == "true") boolDebug = true;
                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallControlPanel(): Entering");
                DebugLog.Add("HPThermalAssistant.uninstallControlPanel(): Entering");

                try
                {
                    // DeleteSubKeyTree with only a name throws ArgumentException when the key does
                    // not exist, which happens for every path this machine never had. The catch
                    // logs the message and inner message between star-line banners and moves on.
                    Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: ClassesRoot.DeleteSubKeyTree(HKCR\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: ClassesRoot.DeleteSubKeyTree(HKCR\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    // This and the next attempt cover the CLSID key placed with Wow6432Node under
                    // HKEY_CLASSES_ROOT, in both nesting orders.
                    Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\Wow6432Node\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: ClassesRoot.DeleteSubKeyTree(HKCR\\CLSID\\Wow6432Node\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: ClassesRoot.DeleteSubKeyTree(HKCR\\CLSID\\Wow6432Node\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    Registry.ClassesRoot.DeleteSubKeyTree("Wow6432Node\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: ClassesRoot.DeleteSubKeyTree(HKCR\\Wow6432Node\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: ClassesRoot.DeleteSubKeyTree(HKCR\\Wow6432Node\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    // Registry key names are not case-sensitive, so this lowercase explorer path
                    // matches the NameSpace key installControlPanel writes when is64BitSystem() is
                    // false.
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanel\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanel\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanel\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}} CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    // Matches the NameSpace key installControlPanel writes when is64BitSystem() is
                    // true.
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanelWOW64\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanel\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanel\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    // Covers the same ControlPanelWOW64 NameSpace key when it sits under
                    // SOFTWARE\Wow6432Node.
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanelWOW64\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanelWOW64\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\explorer\\ControlPanelWOW64\\NameSpace\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    // The SOFTWARE\Classes trees under HKEY_LOCAL_MACHINE are tried as well.
                    // HKEY_CLASSES_ROOT is a merged view that includes this branch, so a key
                    // already removed through HKEY_CLASSES_ROOT above may no longer exist here,
                    // and this attempt then lands in its catch.
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Classes\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Classes\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Classes\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Classes\\Wow6432Node\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Classes\\Wow6432Node\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Classes\\Wow6432Node\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");
                }
                try
                {
                    Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Wow6432Node\\Classes\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Wow6432Node\\Classes\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) DELETED SUCCESFULLY");
                }
                catch (Exception er)
                {
                    DebugLog.Add("**************************************************************************************************************");
                    DebugLog.Add("HPThermalAssistant.uninstallControlPanel().DeleteSubKeyTree: LocalMachine.DeleteSubKeyTree(HKLM\\SOFTWARE\\Wow6432Node\\Classes\\CLSID\\{0052D9FC-6764-4D29-A66F-2F3BD9E2BB40}) CATCH STATEMENT");
                    DebugLog.Add("Error Message = " + er.Message);
                    DebugLog.Add("Error InnerException = " + (er.InnerException != null ? er.InnerException.Message : ""));
                    DebugLog.Add("**************************************************************************************************************");

                }


                // This message and status 0 are reached after all nine attempts regardless of
                // their outcome, so they do not mean every key was found and deleted. The log
                // entries above record which deletes succeeded.
                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallControlPanel(): Registry keys deleted.");
                DebugLog.Add("HPThermalAssistant.uninstallControlPanel(): Registry keys deleted.");
                rtn[0] = 0;
                rtn[1] = DebugLog;
                return rtn;
            }
            catch (Exception e)
            {

                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallControlPanel(): Catch statemet. Error = " + e.Message);
                DebugLog.Add("**************************************************************************************************************");
                DebugLog.Add("HPThermalAssistant.uninstallControlPanel(): Catch statement. Error = " + e.Message);
                DebugLog.Add("HPThermalAssistant.uninstallControlPanel(): Catch statement. Error InnerException = " + (e.InnerException != null ? e.InnerException.Message : ""));
                DebugLog.Add("**************************************************************************************************************");
                rtn[0] = 1;
                rtn[1] = DebugLog;
                return rtn;
            }

        }

        /// <summary>
        /// Creates a shortcut to strExe inside strLinkPath and copies the flag file into the
        /// resources folder. Returns 0 if it runs to the end and 1 if any step throws. Unlike the
        /// Control Panel methods it keeps no log, so errors show only as a message box when debug
        /// is on. Each part has its own check, so a missing executable still lets the flag copy
        /// run, and 0 is returned even if both parts were skipped.
        /// </summary>
        internal int installThermalFlag()
        {
            try
            {
                if (cf.DetectDebug().ToLower() == "true") boolDebug = true;
                if (boolDebug) MessageBox.Show("HPThermalAssistant.installThermalFlag(): Entering");

                // No shortcut is made when the executable is absent. The resource-folder check
                // below still runs.
                if (File.Exists(strExe))
                {
                    if (boolDebug) MessageBox.Show("HPThermalAssistant.installThermalFlag(): HPThermalAssistant.exe check pass.");
                    // The shell object comes from the Windows Script Host COM library and is
                    // handed to the helper that writes the .lnk file.
                    IWs.WshShellClass shell = new IWs.WshShellClass();
                    // Icon location in path-comma-index form, here selecting index 0 inside the
                    // executable.
                    string iconValue = strExe + ",0";
                    // Creates the shortcut folder on first install. CreateDirectory also builds
                    // any missing parent folders.
                    if (!Directory.Exists(strLinkPath))
                    {
                        Directory.CreateDirectory(strLinkPath);
                    }
                    string shortCutPath = strLinkPath + "HP Thermal Assistant.lnk";
                    string WorkingDirectory = strAppPath;
                    string Description = "HP Thermal Assistant";
                    // The shortcut file name built above must stay the same as the one
                    // uninstallThermalFlag looks for, or the shortcut is left behind on uninstall.
                    cf.createShortCutFile(shell, shortCutPath, Description, strExe, WorkingDirectory, "", iconValue, "/p 1");
                    if (boolDebug) MessageBox.Show("HPThermalAssistant.installThermalFlag(): Shortcut file created");
                }
                // Checked separately from the executable, so the flag copy runs whenever the
                // resource folder exists. uninstallThermalFlag deletes the file of the same name
                // from this folder.
                if (Directory.Exists(strAppPath + "Resources\\HPThermalAssistant"))
                {
                    if (boolDebug) MessageBox.Show("HPThermalAssistant.installThermalFlag(): Preparing to copy flag file.");
                    cf.copyFileToResourceDir(strAppPath + "Resources\\HPThermalAssistant", "HPThermalAssistant.dll");
                    if (boolDebug) MessageBox.Show("HPThermalAssistant.installThermalFlag(): Flag file copied.");
                }

                return 0;

            }

            catch (Exception e)
            {
                if (boolDebug) MessageBox.Show("HPThermalAssistant.installThermalFlag(): Catch statement. Error = " + e.Message);
                return 1;
            }

        }
        //Uninstall
        internal int uninstallThermalFlag()
        {
            // Deletes the flag file, then the shortcut, then strLinkPath if no files are left,
            // returning 0 when all steps finish and 1 if any throws. The order matters: the folder
            // check runs after the shortcut is gone, so a folder that held only that shortcut is
            // removed too. Missing files are skipped by the existence checks, so a second run also
            // returns 0.
            try
            {
                if (cf.DetectDebug().ToLower() == "true") boolDebug = true;
                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Entering");

                if (File.Exists(strAppPath + "Resources\\HPThermalAssistant\\HPThermalAssistant.dll"))
                {
                    File.Delete(strAppPath + "Resources\\HPThermalAssistant\\HPThermalAssistant.dll");
                }
                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Flag file deleted.");

                if (File.Exists(strLinkPath + "HP Thermal Assistant.lnk"))
                {
                    File.Delete(strLinkPath + "HP Thermal Assistant.lnk");
                }
                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Shortcut deleted");

                // The folder may already be gone, for example after an earlier uninstall, so it is
                // checked before being listed.
                if (Directory.Exists(strLinkPath))
                {
                    // GetFiles counts only files, not subfolders. If subfolders remain, the
                    // non-recursive Directory.Delete throws IOException, the folder stays in place
                    // and the method returns 1.
                    if (Directory.GetFiles(strLinkPath).Length < 1)
                    {
                        Directory.Delete(strLinkPath);
                        if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Shortcut folder HP deleted.");
                    }
                }
                // Status 0 is returned whether or not anything was actually deleted.
                return 0;

            }

            catch (Exception e)
            {
                if (boolDebug) MessageBox.Show("HPThermalAssistant.uninstallThermalFlag(): Catch statemet. Error = " + e.Message);
                return 1;
            }
        }
    }
}
