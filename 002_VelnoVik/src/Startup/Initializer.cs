using System;
using System.IO;

namespace Startup
{
    // Açılış hazırlığı: Main ve statik kurucular önce bunu çağırır; kaç kez çağrılsa da bir kez çalışır.
    internal static class Initializer
    {
        private static bool prepared;

        internal static void Prepare()
        {
            if (prepared)
                return;
            prepared = true;
            // Programın göreli dosya yolları (günlük, ayar dosyaları) programın klasörüne göredir.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
