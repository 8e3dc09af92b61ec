// Stand-in for the manifest attributes of Mono.Android (Activity, Application, IntentFilter, MetaData) and Android.App.Result.
using System;
using Android.Content.PM;

namespace Android.App
{
    /// <summary>
    /// Unlike Mono.Android, this enum has no FirstUser = 1 value.
    /// </summary>
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>
    /// Unlike Mono.Android's, this attribute takes no properties such as Label or Icon.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string _Name) { Name = _Name; }
        public string Name { get; }
        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] _Actions) { Actions = _Actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataHost { get; set; }
        public string[] DataMimeTypes { get; set; }
        public string[] DataPathPatterns { get; set; }
        public string[] DataSchemes { get; set; }
    }

}
