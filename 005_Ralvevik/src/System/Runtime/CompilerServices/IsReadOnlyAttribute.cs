/*
 * Declares an empty internal attribute marked with the Embedded attribute.
 */
namespace System.Runtime.CompilerServices
{
    using System;
    using Microsoft.CodeAnalysis;

   [Embedded]
   internal sealed class IsReadOnlyAttribute : Attribute
   {
   }
}
