using System;
using UnityEngine;

namespace Ralvevik.BlindUtilities.DataUtilities {
    public static class TypeUtils {
        public static Type GetValueType(this TypeCode code) {
            // Builds the name "System." plus the enum name, so TypeCode.Int32 maps to
            // System.Int32.
            return Type.GetType("System." + Enum.GetName(typeof(TypeCode), code));
        }
        
        public static bool IsSimpleType(this Type type) {
            // Nullable wrappers are peeled off, so int? counts as simple just like int.
            while (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) {
                type = type.GetGenericArguments()[0];
            }

            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }

        // Extended Type gettypeobjectprimitive methods, where it is more as when its primitive or not, and also adding a decimal.
        public static bool IsPrimitive(object obj) {
            // Every value whose type code is not Object counts, including string, decimal and
            // DateTime.
            return Convert.GetTypeCode(obj) != TypeCode.Object;
        }
        public static bool IsPrimitive(Type type) {
            return Type.GetTypeCode(type) != TypeCode.Object;
        }
    }
}
