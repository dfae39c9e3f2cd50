// Stand-in for Unity's serialization and inspector attributes: SerializeField, RequireComponent, Space, Header.
using System;

namespace UnityEngine
{
    /// <summary>Marks a non-public field as serialized (copied by Instantiate).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first when it is missing and not abstract.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
            Required = requiredComponent;
        }

        internal Type Required { get; }
    }

    /// <summary>Inspector spacing; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
            this.height = height;
        }

        public readonly float height;
    }

    /// <summary>Inspector header; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
            this.header = header;
        }

        public readonly string header;
    }
}
