namespace VelnoVik.Properties
{
    using System.Runtime.CompilerServices;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static object resourceManager;
        
        private static object resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {
            InitializeResources();
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager Manager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (object.ReferenceEquals(resourceManager, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("VelnoVik.Properties.Resources", GetTypeFromHandle(typeof(Resources).TypeHandle).Assembly);
                    resourceManager = temp;
                }
                return ((global::System.Resources.ResourceManager)(resourceManager));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Globalization.CultureInfo GetCulture()
        {
            return ((System.Globalization.CultureInfo)(resourceCulture));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCulture(object o)
        {
            resourceCulture = o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetResourceString()
        {
            return ((string)(GetLocalizedString(GetResourceManager(), GetLookupString(65510), resourceCulture)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeResources()
        {
            Startup.Initializer.Prepare();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle o)
        {
            return System.Type.GetTypeFromHandle(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceManager()
        {
            return Manager;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLookupString(int o)
        {
            return Lookup.IndexLookup.GetString(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocalizedString(object o, object p, object v)
        {
            return ((global::System.Resources.ResourceManager)(o)).GetString(((string)(p)), ((global::System.Globalization.CultureInfo)(v)));
        }
    }
}
