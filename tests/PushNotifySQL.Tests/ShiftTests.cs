using System;
using Xunit;

// Shifts: the shift whose hours hold the server's current time.
[Collection("sql")]
public class ShiftTests
{
    private readonly GlbLibSrv lib;
    private readonly TimeSpan now;

    public ShiftTests(SqlServerFixture server)
    {
        lib = Db.Open(server);
        now = lib.GetDateTime().TimeOfDay;
    }

    // Adds a shift from `from` to `to` hours after the current time (kept within the day).
    private void Shift(string name, int order, double from, double to)
    {
        Func<double, string> at = h => new DateTime(1900, 1, 1).Add(TimeSpan.FromSeconds(Math.Min(Math.Max(0, now.TotalSeconds + h * 3600), 86399)))
            .ToString("yyyy-MM-dd HH:mm:ss");
        lib.RunCommand("INSERT INTO VARDIYA VALUES (1, '" + name + "', " + order + ", '" + at(from) + "', '" + at(to) + "')", null);
    }

    // A shift some hours away from the current time, on the same day.
    private void OtherShift()
    {
        Shift("V1", 1, now.TotalHours < 12 ? 3 : -4, now.TotalHours < 12 ? 4 : -3);
    }

    [Fact]
    public void ShiftOfTheCurrentTimeIsPicked()
    {
        OtherShift();
        Shift("V2", 2, -2, 2);
        Assert.Equal(2, lib.GetVardiyaRef("V2", ""));
        Assert.Equal("V2", lib.GetYeniVardiya("V1", ""));
        Assert.True(lib.VardiyaDegisimZamanimi("V1"));
        Assert.Equal("V2", lib.GetVardiya(2));
        Assert.True(lib.GetVardiyaDogrumu("V2", ""));
    }

    [Fact]
    public void NoChangeWhileTheCurrentShiftLasts()
    {
        Shift("V2", 2, -2, 2);
        Assert.False(lib.VardiyaDegisimZamanimi("V2"));
        Assert.False(lib.GetVardiyaDogrumu("V1", ""));
    }

    // An overnight shift (start later than end) holds from its start to the day limit and from midnight to its end.
    [Fact]
    public void OvernightShiftHoldsBeforeAndAfterMidnight()
    {
        Shift("V3", 1, 2, 1);
        Assert.Equal("V3", lib.GetYeniVardiya("V1", ""));
        Assert.True(lib.VardiyaDegisimZamanimi("V1"));
        Assert.True(lib.GetVardiyaDogrumu("V3", ""));
        Shift("V4", 2, -1, -2);
        Assert.True(lib.GetVardiyaDogrumu("V4", ""));
    }

    [Fact]
    public void WithoutShiftOfTheCurrentTimeNothingIsPicked()
    {
        OtherShift();
        Assert.Equal("", lib.GetYeniVardiya("V1", ""));
        Assert.False(lib.VardiyaDegisimZamanimi("V1"));
        Assert.Equal(0, lib.GetVardiyaRef("V9", ""));
        Assert.Equal("", lib.GetVardiya(9));
    }
}
