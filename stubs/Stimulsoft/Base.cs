// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// Stimulsoft.Base: the licence key (only stored; no key is made or checked) and the localization settings.

namespace Stimulsoft.Base
{
    /// <summary>Holds the licence key the program sets (Form1.SetLicenseKey). Nothing reads or checks it.</summary>
    public static class StiLicense
    {
        public static string Key { get; set; }
    }
}

namespace Stimulsoft.Base.Localization
{
    /// <summary>Localization settings the program sets before a report is shown (Form1.SetLocalization*). Only stored.</summary>
    public static class StiLocalization
    {
        public static string Localization { get; set; }
        public static string DirectoryLocalization { get; set; }
        public static string CultureName { get; set; }
    }
}
