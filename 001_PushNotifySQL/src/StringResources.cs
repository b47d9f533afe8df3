using System.Collections.Generic;

// PushNotifySQL dizgi tablosu: kodun numarayla istediği tablo ve alan adları, SQL parçaları, biçimler ve iletiler.
internal static class StringResources
{
    private static readonly Dictionary<int, string> Table = new Dictionary<int, string>
    {
    };

    internal static string AkHK2nKgUT(int id)
    {
        return Table[id];
    }
}

public partial class GlbLibSrv
{
    internal static string LookupString(int id)
    {
        return StringResources.AkHK2nKgUT(id);
    }
}
