/*
 * Pairs a reflected member with one attribute instance of type TAttribute found on it, as an
 * immutable value, so both travel together through a single return value or collection entry.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;

namespace Ralvevik.BlindUtilities.ReflectionUtilities
{
    [PublicAPI]
    public readonly struct MemberWithAttribute<TAttribute> where TAttribute : Attribute
    {
        public readonly MemberInfo Member;
        public readonly TAttribute MemberAttribute;

        public MemberWithAttribute(MemberInfo member, TAttribute memberAttribute)
        {
            Member = member;
            MemberAttribute = memberAttribute;
        }
    }
}
