// Stand-in for the Unity engine's script attributes (UnityEngine); see README.
// They carry data only; RequireComponent is read by AddComponent.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute { }

    public sealed class SerializePrivateVariables : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>
    /// Header, Tooltip and Range derive straight from Attribute here, whereas in Unity they derive
    /// from PropertyAttribute, so code that looks for PropertyAttribute on a field finds none of
    /// them in this stub.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
        }

        /// <summary>The required types, in order, without the empty slots.</summary>
        public Type[] Types
        {
            get
            {
                if (m_Type2 != null) return new[] { m_Type0, m_Type1, m_Type2 };
                if (m_Type1 != null) return new[] { m_Type0, m_Type1 };
                return m_Type0 != null ? new[] { m_Type0 } : new Type[0];
            }
        }
    }
}
