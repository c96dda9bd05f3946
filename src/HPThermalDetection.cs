using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using HP.CASL;
using HP.CASL.FeatureBuilder;

namespace Resource
{
    /// <summary>
    /// Thermal support counts only when the feature query reports OK and the product name holds a
    /// supported family name.
    /// </summary>
    class HPThermalDetection
    {
        private static string[] strArrayHPThermalSYSID =
            {
            "158E",
            "158F",
            "1656",
            "1657",
            "1658",
            "1659",
            "165A",
            "166C",
            "1611",
            "1592",
            "1593",
            "1594",
            "1656",
            "1657",
            "1658",
            "1596",
            "1599",
            "159A",
            "1597",
            "1666",
            "1667",
            "166D",
            "166E",
            "1668",
            "1669",
            "166F",
            "1670",
            "1688",
            "1693",
            "1694",
            "1695",
            "1696",
            "1689",
            "1649",
            "164A",
            "164B",
            "366A",
            "366B",
            "366C",
            "166A",
            "166B",
            "1671",
            "1672",
            "165C",
            "165D",
            "165E",
            "165F",
            "1697",
            "1698",
            "1646",
            "1647",
            "1664",
            "1665",
            "159B",
            "1660",
            "1661",
            "1662",
            "1663",
            "164C",
            "164D",
            "164E",
            "1650",
            "1651"
            };

        /// <summary>
        /// Each entry is matched as a substring of the product name after whitespace is stripped
        /// and the name is lowercased. Entries must therefore be lowercase and contain no spaces.
        /// Example: "HP Pavilion Gaming (X1)" becomes "hppaviliongaming", which contains
        /// "pavilion".
        /// </summary>
        private static string[] strArraySupportedProductNames =
        {
            "pavilion",
            "envy"
        };


        /// <summary>
        /// Detects the HP Thermal Assistant is supported on this computer
        /// </summary>
        public object[] IsThermalSupported(List<string> DebugLog)
        {
            // Result shape: slot 0 holds the bool verdict and slot 1 holds the same log list, with
            // entries appended.
            object[] objResult = new object[2];
            try
            {
                //Validating if Thermal Support returns true
                Object[] objThermalSupport = TestThermalSupport(DebugLog);
                bool boolThermalSupport = (bool)objThermalSupport[0];
                DebugLog = (List<string>)objThermalSupport[1];

                //Validating if the device matches the Product name value
                Object[] objProductName = TestProductName(DebugLog);
                bool boolProductName = (bool)objProductName[0];
                DebugLog = (List<string>)objProductName[1];

                //Result of the detection tests
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestThermalSupport() = " + boolThermalSupport);
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName() = " + boolProductName);

                // Both tests always run before this check, so both results are logged even when
                // the first one has already failed.
                if (boolThermalSupport && boolProductName)
                {
                    objResult[0] = true;
                    objResult[1] = DebugLog;
                    return objResult;
                }

                //Catch all statement, mark false
                objResult[0] = false;
                objResult[1] = DebugLog;
                return objResult;
            }
            catch (Exception ex)
            {
                // Any exception counts as unsupported, and the log is still returned in slot 1.
                DebugLog.Add("HPThermalDetection.IsThermalSupported(): catch statement Error = " + ex.Message);
                objResult[0] = false;
                objResult[1] = DebugLog;
                return objResult;
            }

        }


        /// <summary>
        /// Validates SystemProductName equals the list of supported product names
        /// </summary>
        private object[] TestProductName(List<string> DebugLog)
        {
            object[] objResult = new object[2];
            try
            {
                DebugLog.Add("Entering HPThermalDetection.IsThermalSupported().TestProductName()");

                //Get Product Name
                String productName = GetProductName();
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName().GetProductName() = " + productName);

                //Parse Product Name
                productName = ParseProductName(productName);
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName().ParseProductName() = " + productName);

                //Lower case for insensitive comparison
                productName = productName.ToLower();

                //Do not proceed test if productName is null or empty
                if (!String.IsNullOrEmpty(productName))
                {
                    DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName() productName is not Null or Empty");

                    //Validate productName contains any of the strArraySupportedProductNames elements
                    DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName(): Entering FOR loop");
                    // This point is reached only with a non-empty name. A failed WMI query or
                    // parse produces an empty string and goes to the "not valid" path.
                    for (int i = 0; i < strArraySupportedProductNames.Length; i++)
                    {

                        // The first family name found as a substring is enough. Further entries
                        // are not checked.
                        if(productName.Contains(strArraySupportedProductNames[i]))
                        {
                            DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName(): Product match found.");

                            objResult[0] = true;
                            objResult[1] = DebugLog;
                            return objResult;
                        }

                    }

                    DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName(): Exiting FOR loop");
                    DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName(): No product match found.");

                    objResult[0] = false;
                    objResult[1] = DebugLog;
                    return objResult;
                }

                //Do not proceed test if productname is null or empty
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName(): Product name not valid.");
                objResult[0] = false;
                objResult[1] = DebugLog;
                return objResult;

            }
            catch (Exception ex)
            {
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestProductName(): catch statement Error = " + ex.Message);
                objResult[0] = false;
                objResult[1] = DebugLog;
                return objResult;
            }






        }

        /// <summary>
        /// Validates CASL call for Feature.Diags.ThermalControl, OK means supported, NOT_SUPPORTED NOT supported
        /// </summary>
        private object[] TestThermalSupport(List<string> DebugLog)
        {
            object[] objResult = new object[2];
            try
            {
                DebugLog.Add("Entering HPThermalDetection.IsThermalSupported().TestThermalSupport()");

                hpCasl.enReturnCode eRetCode = hpCasl.enReturnCode.e_SOFT_ERROR;
                // Only e_OK counts as supported. e_NOT_SUPPORTED, or any other code such as a soft
                // error, yields false. The initial e_SOFT_ERROR value is always overwritten by
                // this call.
                eRetCode = hpCasl.Command.Get("Diags.ThermalControl", out _);

                //Add CASL eRetCode to the debuglog
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestThermalSupport(): eRetCode = " + eRetCode.ToString());

                //Return true for OK state
                if (eRetCode == hpCasl.enReturnCode.e_OK)
                {
                    DebugLog.Add("Entering HPThermalDetection.IsThermalSupported().TestThermalSupport(): eRetCode = enReturnCode.e_OK section");

                    objResult[0] = true;
                    objResult[1] = DebugLog;
                    return objResult;
                }

                //Return false for NOT_SUPPORTED state
                if (eRetCode == hpCasl.enReturnCode.e_NOT_SUPPORTED)
                {
                    DebugLog.Add("Entering HPThermalDetection.IsThermalSupported().TestThermalSupport(): eRetCode = enReturnCode.e_NOT_SUPPORTED section");
                    objResult[0] = false;
                    objResult[1] = DebugLog;
                    return objResult;
                }


                //Default return var
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestThermalSupport(): eRetCode != e_NOT_SUPPORTED || e_OK");
                objResult[0] = false;
                objResult[1] = DebugLog;
                return objResult;

            }

            catch (Exception ex)
            {
                DebugLog.Add("HPThermalDetection.IsThermalSupported().TestThermalSupport() catch statement Error = " + ex.Message);
                objResult[0] = false;
                objResult[1] = DebugLog;
                return objResult;
            }

        }

        #region System Preparation
        /// <summary>
        /// Gets the system's ProductName from Win32_ComputerSystemProduct
        /// For use only from Resource.exe
        /// </summary>
        private string GetProductName()
        {
            ManagementObjectSearcher oMOS = new ManagementObjectSearcher("Select Name from Win32_ComputerSystemProduct");
            string productName = String.Empty;

            try
            {
                // Only the first instance is read. With no instances, the empty string is
                // returned.
                foreach (ManagementObject mo in oMOS.Get())
                {
                    // Sample value Name: HP EliteDesk 800 G1 SFF (J9S26UC#A3J)
                    productName = mo["Name"].ToString();
                    break;
                }

                return productName;
            }
            catch
            {
                // A failed query returns whatever was read so far, which is usually empty. That
                // makes the product test fail instead of throwing.
                return productName;
            }
            finally
            {
                // The searcher is disposed on every path, including the early return.
                oMOS.Dispose();
            }
        }


        /// <summary>
        /// Strip the (###) and whitespace from Name value
        /// </summary>
        private string ParseProductName(string productName)
        {
            //HP EliteDesk 800 G1 SFF (J9S26UC#A3J)
            // Go through product name and remove extra info
            // Sample value Name: HP EliteDesk 800 G1 SFF(J9S26UC#A3J)
            try
            {
                // The text is cut before the first '(' and then all whitespace is removed, inner
                // spaces included. Example: "HP EliteDesk 800 G1 SFF (J9S26UC#A3J)" becomes
                // "HPEliteDesk800G1SFF".
                if (productName.Contains("("))
                {
                    productName = productName.Substring(0, productName.IndexOf('('));

                    productName = System.Text.RegularExpressions.Regex.Replace(productName, @"\s", "");

                    return productName;
                }
                //If does not have any Braces, go through  the rest of the function
                productName = System.Text.RegularExpressions.Regex.Replace(productName, @"\s", "");
                return productName;

            }
            catch (Exception)
            {
                // A null name throws on Contains, and this catch turns that into an empty string.
                return String.Empty;
            }
        }



        #region Obsolete Methods
        /// <summary>
        /// Gets the ID value of the system
        /// </summary>
        private string GetSystemID()
        {
            ManagementObjectSearcher oMOS = new ManagementObjectSearcher("Select Product  from Win32_BaseBoard");
            string strId = String.Empty;

            try
            {
                // As with the product name, only the first board instance is read, and an empty
                // string is returned when there is none.
                foreach (ManagementObject mo in oMOS.Get())
                {
                    strId = mo["Product"].ToString();
                    break;
                }

                return strId;
            }
            catch
            {
                return strId;
            }
            finally
            {
                oMOS.Dispose();
            }


        }


        #endregion Obsolete Methods

        #endregion System Preparation


    }
}
