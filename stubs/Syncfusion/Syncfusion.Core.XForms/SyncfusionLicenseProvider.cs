// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: records each key it is given and checks nothing.
using System.Collections.Generic;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static readonly List<string> keys = new List<string>();

        public static IReadOnlyList<string> RegisteredKeys => keys;

        public static void RegisterLicense(string licenseKey)
        {
            keys.Add(licenseKey);
        }
    }
}
