// Stand-in for Android.Runtime of Mono.Android (attributes, the Java object interface, the resource id updater).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable { }

    /// <summary>Names the generated Resource class of an assembly.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string _FullName) { FullName = _FullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public enum JniHandleOwnership { }

    /// <summary>
    /// Finds the application's Resource class and copies its ids, by name, into the
    /// Resource classes of the libraries (their fields are static, not const), as the build does on a phone.
    /// </summary>
    public static class ResourceIdManager
    {
        private static readonly object s_Lock = new object();
        private static Type s_AppResource;
        private static readonly HashSet<Assembly> s_Updated = new HashSet<Assembly>();

        /// <summary>The application's generated Resource class (assembly marked IsApplication = true).</summary>
        public static Type ApplicationResource
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_AppResource == null)
                    {
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            var type = FindResource(assembly, true);
                            if (type != null) { s_AppResource = type; break; }
                        }
                    }
                    return s_AppResource;
                }
            }
        }

        internal static Type FindResource(Assembly _Assembly, bool _IsApplication)
        {
            if (_Assembly.IsDynamic) return null;
            foreach (var attribute in _Assembly.GetCustomAttributes<ResourceDesignerAttribute>())
            {
                if (attribute.IsApplication == _IsApplication)
                {
                    var type = _Assembly.GetType(attribute.FullName);
                    if (type != null) return type;
                }
            }
            return null;
        }

        /// <summary>Makes the given assembly the application (when it carries the application Resource) and fills the libraries' ids.</summary>
        public static void UpdateIdValues(Assembly _AppAssembly = null)
        {
            lock (s_Lock)
            {
                if (_AppAssembly != null && s_AppResource == null)
                {
                    s_AppResource = FindResource(_AppAssembly, true);
                }
            }
            var app = ApplicationResource;
            if (app == null) return;

            var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (var name in app.Assembly.GetReferencedAssemblies())
            {
                try { assemblies.Add(Assembly.Load(name)); } catch (Exception) { }
            }
            foreach (var assembly in assemblies.Distinct())
            {
                var library = FindResource(assembly, false);
                if (library == null) continue;
                lock (s_Lock)
                {
                    if (!s_Updated.Add(assembly)) continue;
                }
                foreach (var nested in library.GetNestedTypes())
                {
                    var appNested = app.GetNestedType(nested.Name);
                    if (appNested == null) continue;
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.IsLiteral || field.IsInitOnly) continue;
                        var source = appNested.GetField(field.Name, BindingFlags.Public | BindingFlags.Static);
                        if (source != null && source.FieldType == field.FieldType)
                        {
                            field.SetValue(null, source.GetValue(null));
                        }
                    }
                }
            }
        }
    }
}
