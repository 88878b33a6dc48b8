/*
 * Declares sealed, internal IsReadOnlyAttribute and EmbeddedAttribute in the namespaces C# uses
 * when marking readonly structs, in parameters and ref readonly returns.
 */
using System;

namespace System.Runtime.CompilerServices {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Module | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    sealed class IsReadOnlyAttribute : Attribute { }
}

namespace Microsoft.CodeAnalysis {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    sealed class EmbeddedAttribute : Attribute { }
}
