// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// StiOptions.Localization.Load: the stand-in's windows are written in Turkish, so the localization file is not read.

namespace Stimulsoft.Report
{
    public static class StiOptions
    {
        public static class Localization
        {
            /// <summary>Accepts the localization file's path (it need not exist); nothing is read from it.</summary>
            public static void Load(string file)
            {
            }
        }
    }
}
