// Stand-in for Syncfusion's licence provider (Syncfusion.Licensing, paid and not served). It holds
// no key and makes none valid: a key passed to it unlocks nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
