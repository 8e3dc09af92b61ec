// Replacement of the Realm database: the attributes the models carry (PrimaryKey, Indexed, Backlink, MapTo, Ignored, Preserve, Woven, WovenProperty).
using System;

namespace Realms
{
    /// <summary>Marks the property that identifies an object; Realm.Find looks objects up by it.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PrimaryKeyAttribute : Attribute { }

    /// <summary>Marks a property as indexed (no effect in memory).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IndexedAttribute : Attribute { }

    /// <summary>Marks a property that is not stored.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoredAttribute : Attribute { }

    /// <summary>Stores a property under another name (no effect in memory).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class MapToAttribute : Attribute
    {
        public MapToAttribute(string mapping) { Mapping = mapping; }
        public string Mapping { get; }
    }

    /// <summary>An IQueryable property holding the objects whose <see cref="Property"/> links to this one.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BacklinkAttribute : Attribute
    {
        public BacklinkAttribute(string property) { Property = property; }
        public string Property { get; }
    }

    /// <summary>Keeps members from the linker (no effect here).</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public PreserveAttribute() { }
        public PreserveAttribute(bool allMembers, bool conditional) { AllMembers = allMembers; Conditional = conditional; }
        public bool AllMembers;
        public bool Conditional;
    }

    /// <summary>Marks a model class whose accessors were woven; names its helper.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WovenAttribute : Attribute
    {
        public WovenAttribute(Type helperType) { HelperType = helperType; }
        public Type HelperType { get; }
    }

    /// <summary>Marks a woven property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class WovenPropertyAttribute : Attribute { }
}
