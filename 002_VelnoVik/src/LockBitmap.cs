using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

// Bitmap piksellerine hızlı erişim: LockBits ile piksel dizisi kopyalanır, UnlockBits ile geri yazılır.
public class LockBitmap
{
    private readonly Bitmap source;
    private BitmapData data;
    private int[] pixels;

    public int Width { get; private set; }
    public int Height { get; private set; }

    public LockBitmap(Bitmap source)
    {
        this.source = source;
    }

    public void LockBits()
    {
        Width = source.Width;
        Height = source.Height;
        data = source.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        pixels = new int[Width * Height];
        Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
    }

    public void UnlockBits()
    {
        Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
        source.UnlockBits(data);
    }

    public Color GetPixel(int x, int y)
    {
        return Color.FromArgb(pixels[y * Width + x]);
    }

    public void SetPixel(int x, int y, Color color)
    {
        pixels[y * Width + x] = color.ToArgb();
    }
}
