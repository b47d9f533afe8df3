using System.Collections.Generic;

namespace Lookup
{
    // VelnoVik dizgi tablosu: kodun numarayla istediği SQL, tablo ve alan adları, ayar anahtarları ve arayüz metinleri.
    internal static class IndexLookup
    {
        private static readonly Dictionary<int, string> Table = new Dictionary<int, string>
        {
        };

        internal static string GetString(int id)
        {
            return Table[id];
        }
    }
}
