/*
 * Pairs a reflected method with one attribute instance of type TAttribute found on it, as an
 * immutable value, so both travel together through a single return value or collection entry.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;

namespace Ralvevik.BlindUtilities.ReflectionUtilities
{
    [PublicAPI]
    public readonly struct MethodWithAttribute<TAttribute> where TAttribute : Attribute
    {
        public readonly MethodInfo Method;
        public readonly TAttribute MethodAttribute;

        public MethodWithAttribute(MethodInfo method, TAttribute methodAttribute)
        {
            Method = method;
            MethodAttribute = methodAttribute;
        }
    }
}
