using System;

namespace Ralvevik.MVRP.Attributes {
    /// <summary>
    /// Which way a dispose travels along a reference marked with CascadeDispose.
    /// </summary>
    public enum CascadeDirection {
        Down,
        Inwards,
        Outwards,
        Both,
        SenderToModel,
        ModelAndSender,
        ToAllLinked
    }

    // Markers read by the model generator from the model interfaces; the runtime only carries them.
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CascadeDisposeAttribute : Attribute {
        public CascadeDisposeAttribute(CascadeDirection direction) {
            Direction = direction;
        }

        public CascadeDirection Direction { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class AdditionalParametersAttribute : Attribute {
        public AdditionalParametersAttribute(params Type[] types) {
            Types = types;
        }

        public Type[] Types { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotInitAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PutToStubAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class InitExplicitlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public sealed class SingletonAttribute : Attribute { }
}
