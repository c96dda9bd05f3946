// Stand-in for the feature query layer, a firmware/device interface that is not rebuilt here.
// It answers from the environment variable CASL_FEATURES, a comma-separated list of the feature
// names this machine supports; with the variable unset there is no layer on the machine.
using System;
using System.Linq;

namespace HP.CASL.FeatureBuilder
{
    public static class hpCasl
    {
        public enum enReturnCode
        {
            e_OK,
            e_NOT_SUPPORTED,
            e_SOFT_ERROR
        }

        public static class Command
        {
            public static enReturnCode Get(string feature, out object result)
            {
                result = null;
                string features = Environment.GetEnvironmentVariable("CASL_FEATURES");
                if (features == null)
                {
                    return enReturnCode.e_SOFT_ERROR;
                }
                if (features.Split(',').Select(f => f.Trim()).Contains(feature))
                {
                    result = true;
                    return enReturnCode.e_OK;
                }
                return enReturnCode.e_NOT_SUPPORTED;
            }
        }
    }
}
