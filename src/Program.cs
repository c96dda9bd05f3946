/*
 * Chooses between uninstall and install from the first command-line argument, runs the thermal and
 * accessories steps for that mode, and adds up their return codes. The install branch hands the
 * shared DebugLog list to HPThermalDetection.IsThermalSupported, which appends its own messages
 * and returns the same list. At the end the log is written to disk only when logging is enabled,
 * and the process exits with 0 for a zero total or 1603 otherwise. The catch block does the same
 * logging and always exits with 1603.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HP.Omen.Accessories;
using System.IO;
using System.Management;
using HP.CASL;
using HP.CASL.FeatureBuilder;

namespace Resource
{
    static class Program
    {

        /// <summary>
        /// Both flags stay false unless the matching CommonFunctions check returns "true" in any
        /// letter case; the catch block reads them as well.
        /// </summary>
        static bool boolDebug = false;
        static bool boolLog = false;
        static string[] strInstallLog;

        /// <summary>
        /// Main creates this folder before the flags are read, so a later WriteAllLines call finds
        /// it in place.
        /// </summary>
        static string strInstallLogFilePath = Environment.GetEnvironmentVariable("ProgramData") + @"\Hewlett-Calmelix\HP Support Framework\Logs\Error\";
        static string strInstallLogFile = strInstallLogFilePath + @"ResourceEXELog.txt";
        static CommonFunctions cf = new CommonFunctions();
        /// <summary>
        /// Every message from both branches builds up here in memory and is only written to disk on
        /// exit, and then only when boolLog is set.
        /// </summary>
        static List<string> DebugLog = new List<string>();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                //Declares return code
                int intReturnCode = 0;


                //Setup for Logging
                if (!Directory.Exists(strInstallLogFilePath))
                {
                    Directory.CreateDirectory(strInstallLogFilePath);
                }

                // Verifies for debug flag
                if (cf.DetectDebug().ToLower() == "true")
                {
                    // Besides showing message boxes, debug mode makes both install steps below run
                    // even when detection fails.
                    boolDebug = true;
                }

                // Verifies for logging flag
                if (cf.DetectLogging().ToLower() == "true")
                {
                    boolLog = true;
                }

                //Parse arguments, or default to install
                if (args.Length > 0)
                {
                    //Argument is /uninstall
                    if (args[0].ToLower() == "/uninstall")
                    {
                        // Only args[0] is checked, without regard to case, so "/UNINSTALL" also
                        // selects this branch; any further arguments are ignored.
                        if (boolDebug) { MessageBox.Show("Entering Uninstall segment of Main"); };
                        DebugLog.Add("Entering Uninstall segment of Main");
                        //Entering Uninstall segment of Main

                        //Uninstall Thermal
                        HPThermalAssistant hpta = new HPThermalAssistant();
                        // Each uninstall result is added to intReturnCode, so a nonzero result
                        // from either step makes the final exit code 1603.
                        Int32 intUninstallTacode = hpta.uninstallThermalFlag();

                        //Add to return code
                        intReturnCode = intReturnCode + intUninstallTacode;

                        //HP Thermal uninstall result
                        if (boolDebug) { MessageBox.Show("uninstallThermalFlag = " + intUninstallTacode.ToString()); };
                        DebugLog.Add("uninstallThermalFlag = " + intUninstallTacode.ToString());


                        //Uninstall Accessories
                        AccessoriesInstall AccessInstall = new AccessoriesInstall();
                        // The accessories uninstall runs whatever the thermal uninstall returned.
                        Int32 intUninstallAccessoriesCode = AccessInstall.uninstallAccessoriesFlag();

                        //Add to return code
                        intReturnCode = intReturnCode + intUninstallAccessoriesCode;

                        //Hp Accessories uninstall result
                        if (boolDebug) { MessageBox.Show("uninstallAccessoriesFlag = " + intUninstallAccessoriesCode.ToString()); };
                        DebugLog.Add("uninstallAccessoriesFlag = " + intUninstallAccessoriesCode.ToString());

                        if (boolDebug) { MessageBox.Show("Exiting Uninstall segment of Main/nReturn code = " + intReturnCode); };
                        DebugLog.Add("Exiting Uninstall segment of Main/nReturn code = " + intReturnCode.ToString());
                        //Exiting Uninstall segment of Main

                    }
                    // Any other argument does nothing and is reported as a failure.
                    else
                    {
                        // Unrecognised arguments such as "/install" run no step and go straight to
                        // the 1603 exit.
                        intReturnCode = 1603;
                    }
                }
                //Default to install
                // When no arguments are included
                else
                {
                    DebugLog.Add("Entering Install segment of Main");
                    //Entering Install segment of Main
                    //Thermal Install decision
                    //return true when HP Thermal IS Supported
                    HPThermalDetection hptd = new HPThermalDetection();
                    // Returns true only when the CASL call for Diags.ThermalControl gives e_OK and
                    // the WMI product name, cut before "(" and stripped of whitespace and case,
                    // contains "pavilion" or "envy". For example, "HP ENVY x360 (ABC)" becomes
                    // "hpenvyx360", which matches. Any exception gives false.
                    Object[] objResult = hptd.IsThermalSupported(DebugLog);
                    bool boolTaResult = (bool)objResult[0];
                    // The returned list is the same instance that was passed in, now with the
                    // detection messages added.
                    DebugLog = (List<string>)objResult[1];
                    DebugLog.Add("HPThermalDetection.IsThermalSupported() = " + boolTaResult);

                    // In debug mode the thermal install runs even on unsupported hardware.
                    if (boolTaResult || boolDebug)
                    {
                        if (boolDebug) { MessageBox.Show("Entering HP Thermal Assistant Install segment of main"); };
                        DebugLog.Add("Entering HP Thermal Assistant Install segment of main");
                        HPThermalAssistant hpth = new HPThermalAssistant();
                        intReturnCode = intReturnCode + hpth.installThermalFlag();
                        if (boolDebug) { MessageBox.Show("Exiting HP Thermal Assistant Install segment of Main/nReturn code = " + intReturnCode); };
                        DebugLog.Add("Exiting HP Thermal Assistant Install segment of Main/nReturn code = " + intReturnCode.ToString());
                    }


                    //Accessories Install decision
                    AccessoriesDetection ad = new AccessoriesDetection();
                    // The accessories decision does not depend on the thermal outcome, so both,
                    // one or neither may install.
                    bool boolAcResult = ad.IsAccessoriesPageResourceAvailable();
                    DebugLog.Add("AccessoriesDetection.IsAccessoriesPageResourceAvailable() = " + boolAcResult);

                    if (boolAcResult || boolDebug)
                    {

                        if (boolDebug) { MessageBox.Show("Entering Accessories Install segment of main"); };
                        DebugLog.Add("Entering Accessories Install segment of main");
                        AccessoriesInstall hpac = new AccessoriesInstall();
                        //Add to exit code
                        int intAccessoriesResult = hpac.installAccessoriesFlag();
                        intReturnCode = intReturnCode + intAccessoriesResult;

                        DebugLog.Add("AccessoryInstall.installAccessoriesFlag(): Result = " + intAccessoriesResult.ToString());

                        if (boolDebug) { MessageBox.Show("Exiting Accessories Install segment of Main/nReturn code = " + intReturnCode); };
                        DebugLog.Add("Exiting Accessories Install segment of Main/nReturn code = " + intReturnCode.ToString());
                    }

                }

                //Exit
                //Final logging
                DebugLog.Add("Exiting Resource.EXE. Return code = " + intReturnCode.ToString());

                // WriteAllLines replaces the file, so each run keeps only its own log.
                if(boolLog)
                {
                    strInstallLog = DebugLog.ToArray();
                    File.WriteAllLines(strInstallLogFile, strInstallLog);
                }
                
                // With a thermal result of 0 and an accessories result of 0 the total is 0 and the
                // exit code is 0; a result of 2 from either step gives a total of 2 and the exit
                // code 1603.
                if (intReturnCode == 0) // success
                {
                    Environment.Exit(0);
                }
                else // failure
                {
                    Environment.Exit(1603);
                }

            }
            catch (Exception ex)
            {
                // If the exception happens before the flags are read, both remain false, so no
                // message box appears and no log file is written.
                if (boolDebug) { MessageBox.Show("Main catch statement error message = " + ex.Message); };
                DebugLog.Add("Main catch statement error message = " + ex.Message);

                if(boolLog)
                {
                    strInstallLog = DebugLog.ToArray();
                    File.WriteAllLines(strInstallLogFile, strInstallLog);
                }
                Environment.Exit(1603);
            }
        }


    }
}
