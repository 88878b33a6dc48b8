// Stand-in for Zenject's attributes, InjectContext, ZenjectException and ModestTree.Assert.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter
        | AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class InjectAttributeBase : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
    }

    public class InjectAttribute : InjectAttributeBase
    {
    }

    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute()
        {
            Optional = true;
        }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }

        public ZenjectException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>What is being resolved: the member type and id, and the object it is injected into.</summary>
    public class InjectContext
    {
        internal InjectContext(DiContainer container, Type memberType, object identifier, Type objectType,
            object objectInstance, bool optional)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
            ObjectType = objectType;
            ObjectInstance = objectInstance;
            Optional = optional;
        }

        public DiContainer Container { get; }
        public Type MemberType { get; }
        public object Identifier { get; }
        public Type ObjectType { get; }
        public object ObjectInstance { get; }
        public bool Optional { get; }
    }

    /// <summary>An extra argument with the type it is matched by.</summary>
    public readonly struct TypeValuePair
    {
        public readonly Type Type;
        public readonly object Value;

        public TypeValuePair(Type type, object value)
        {
            Type = type;
            Value = value;
        }

        // Runtime type when known, else the static one (so null arguments still match).
        internal static TypeValuePair Of<T>(T value) => new TypeValuePair(value?.GetType() ?? typeof(T), value);
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition, string message = null)
        {
            if (!condition)
            {
                throw new Zenject.ZenjectException("Assert hit! " + (message ?? ""));
            }
        }

        public static void IsNotNull(object value, string message = null)
        {
            // Here a destroyed Unity object also fails the check; Zenject's own IsNotNull compares
            // only the reference, so such an object passes there.
            That(value != null && !(value is UnityEngine.Object o && o == null), message ?? "Unexpected null value");
        }
    }
}
