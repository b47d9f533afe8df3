namespace VelnoVik.Properties
{
    using System.Runtime.CompilerServices;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16" +
        ".10.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static Settings defaultInstance;

        public static Settings Default
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return defaultInstance;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Settings()
        {
            InitializeSettings();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Settings()
        {
            InitializeSettings();
            defaultInstance = ((Settings)(Synchronize(new Settings())));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeSettings()
        {
            Startup.Initializer.Prepare();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Synchronize(object o)
        {
            return System.Configuration.SettingsBase.Synchronized(((global::System.Configuration.SettingsBase)(o)));
        }
    }
}
