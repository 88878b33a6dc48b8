/*
 * Declares an empty internal sealed attribute with no members of its own.
 */
namespace Microsoft.CodeAnalysis
{
   using System;

   internal sealed class EmbeddedAttribute : Attribute
   {
   }
}
