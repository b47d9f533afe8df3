namespace Launcher
{
    using System.Runtime.CompilerServices;
    
    
    internal static class Bootstrap
    {
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::System.STAThreadAttribute()]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            Startup.Initializer.Prepare();
            System.Windows.Forms.Application.Run(new global::VelnoVik.Form1());
        }
    }
}
