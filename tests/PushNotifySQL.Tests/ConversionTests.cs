using Xunit;

public class ConversionTests
{
    private readonly GlbLibSrv lib = new GlbLibSrv();

    [Fact]
    public void NumbersAndPaddingConvertWithFallbacks()
    {
        Assert.Equal("0007", lib.BasaSifirEkle("7", 4));
        Assert.Equal(0.0, lib.Bolme(5, 0));
        Assert.Equal(2.5, lib.Bolme(5, 2));
    }
}
