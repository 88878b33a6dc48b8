using System;
using System.Linq;

namespace Ralvevik.BlindUtilities.ConversionUtilities {
    public static class TypeExtensions {
        /// <summary>
        /// This extension method converts the type using a syntax similar to the one you use when you write
        /// types within the code itself
        /// </summary>
        public static string ToReadableString(this Type type) {
            // Non-generic types use Type.ToString, which gives the full name.
            if (!type.IsGenericType)
                return type.ToString();

            // The backtick and arity are cut off the definition name, so List`1 becomes List.
            string typeName = type.GetGenericTypeDefinition().FullName?.Split('`')[0];
            string[] genericTypes = type.GetGenericArguments().Select(p => p.FullName).ToArray();

            return $"{typeName}<{string.Join(", ", genericTypes)}>";
        }
    }
}
