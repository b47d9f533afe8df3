namespace DelegateBinding
{
    using System.Reflection;
    using System;
    using System.Runtime.CompilerServices;
    
    
    internal class DelegateInjector
    {
        
        internal static object currentModule;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindDelegateFields(int typemdt)
        {
            Type delegateType = ResolveTypeFromModule(currentModule, 33554432 + typemdt);
            FieldInfo[] fields = delegateType.GetFields();
            for (int index = 0; index < fields.Length; index++)
            {
                FieldInfo field = fields[index];
                object method = ResolveMethodFromModule(currentModule, GetMetadataToken(field) + 100663296);
                SetFieldValue(field, null, CreateDelegate(delegateType, method));
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DelegateInjector()
        {
            InitializeStatics();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DelegateInjector()
        {
            InitializeStatics();
            currentModule = GetManifestModule(GetTypeOf(typeof(DelegateInjector).TypeHandle).Assembly);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::System.Type ResolveTypeFromModule(object o, int p)
        {
            return ((global::System.Reflection.Module)(o)).ResolveType(p);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMetadataToken(object o)
        {
            return ((global::System.Reflection.MemberInfo)(o)).MetadataToken;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveMethodFromModule(object o, int p)
        {
            return ((global::System.Reflection.Module)(o)).ResolveMethod(p);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDelegate(Type o, object p)
        {
            return System.Delegate.CreateDelegate(o, ((global::System.Reflection.MethodInfo)(p)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFieldValue(object o, object p, object v)
        {
            ((global::System.Reflection.FieldInfo)(o)).SetValue(p, v);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            Startup.Initializer.Prepare();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::System.Type GetTypeOf(global::System.RuntimeTypeHandle o)
        {
            return System.Type.GetTypeFromHandle(o);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetManifestModule(object o)
        {
            return ((global::System.Reflection.Assembly)(o)).ManifestModule;
        }
        internal delegate void FieldSetterDelegate(object o);
    }
}
