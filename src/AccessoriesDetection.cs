using System;
using System.IO;
using Resource;

namespace HP.Omen.Accessories
{
    class AccessoriesDetection
    {
        static CommonFunctions cf = new CommonFunctions();

        /// <summary>
        /// The accessories page is available when its resource folder exists. Any exception
        /// counts as unavailable.
        /// </summary>
        public bool IsAccessoriesPageResourceAvailable()
        {
            try
            {
                return Directory.Exists(cf.getHPSAPath() + "Resources\\Accessories");
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
