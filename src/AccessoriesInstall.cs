/*
 * Installs and removes the accessories flag file. Install copies Accessories.dll from the
 * program's own folder into Resources\Accessories under the install path, and uninstall deletes it
 * from there. Both methods catch every exception and return 0 or 1 instead of throwing. When the
 * Debug setting is true they show a message box at each step.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Resource;

namespace HP.Omen.Accessories
{
    class AccessoriesInstall
    {
        /// <summary>
        /// This must stay above strResourcePath, because static initializers run in textual order
        /// and the path below calls getHPSAPath on this instance.
        /// </summary>
        static CommonFunctions cf = new CommonFunctions();
        /// <summary>
        /// Computed once per process from InstallPath. If that value is missing, it is the relative
        /// "Resources\Accessories", resolved against the current directory.
        /// </summary>
        static string strResourcePath = cf.getHPSAPath() + "Resources\\Accessories";
        /// <summary>
        /// Both methods share this flag, which is only ever set to true, so once one call sees
        /// Debug true, later calls in the process keep showing message boxes.
        /// </summary>
        static bool boolDebug = false;

        /// <summary>
        /// Copies the flag file into the accessories resource folder when that folder exists.
        /// Returns 0 on success and 1 on any exception.
        /// </summary>
        internal int installAccessoriesFlag()
        {
            try
            {
                if (cf.DetectDebug().ToLower() == "true") boolDebug = true;
                if (boolDebug) MessageBox.Show("AccessoriesInstall.installAccessoriesFlag(): Entering");

                // A missing folder is not an error: nothing is copied and the result is still 0.
                if (Directory.Exists(strResourcePath))
                {
                    if (boolDebug) MessageBox.Show("AccessoriesInstall.installAccessoriesFlag(): Preparing to copy flag file.");
                    cf.copyFileToResourceDir(strResourcePath, "Accessories.dll");
                    if (boolDebug) MessageBox.Show("AccessoriesInstall.installAccessoriesFlag(): Flag file copied.");
                }
                return 0;
            }
            catch (Exception e)
            {
                if (boolDebug) MessageBox.Show("AccessoriesInstall.installAccessoriesFlag(): Catch statement. Error = " + e.Message);
                return 1;
            }
        }

        //Uninstall
        internal int uninstallAccessoriesFlag()
        {
            try
            {
                if (cf.DetectDebug().ToLower() == "true") boolDebug = true;
                if (boolDebug) MessageBox.Show("AccessoriesInstall.uninstallAccessoriesFlag(): Entering");

                // A flag file that is already absent likewise gives 0.
                if (File.Exists(strResourcePath + "\\Accessories.dll"))
                {
                    File.Delete(strResourcePath + "\\Accessories.dll");
                }
                if (boolDebug) MessageBox.Show("AccessoriesInstall.uninstallAccessoriesFlag(): Flag file deleted.");
                return 0;
            }
            catch (Exception e)
            {
                if (boolDebug) MessageBox.Show("AccessoriesInstall.uninstallAccessoriesFlag(): Catch statement. Error = " + e.Message);
                return 1;
            }
        }
    }
}
