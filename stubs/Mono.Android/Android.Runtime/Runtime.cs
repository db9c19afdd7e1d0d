// Stand-in for the Android platform (Mono.Android): Android.Runtime (binding attributes, resource id update, .NET object wrapper).
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AndroidHost")]

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        private static bool done;

        // Calls the app's Resource.UpdateIdValues once, which hands resource ids to the libraries.
        public static void UpdateIdValues()
        {
            if (done)
                return;
            done = true;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android")))
            {
                foreach (var type in assembly.GetTypes().Where(t => t.Name == "Resource" && t.GetNestedType("Id") != null))
                    type.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
            }
        }
    }

    // A .NET object handed to Java (an adapter item); Instance holds it.
    public sealed class JavaObject : Java.Lang.Object
    {
        public JavaObject(object instance)
        {
            Instance = instance;
        }

        public object Instance { get; }

        public override string ToString() => Instance?.ToString();
    }
}
