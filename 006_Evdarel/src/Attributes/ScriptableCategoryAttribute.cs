/*
 * Class-only attribute that carries one category string in its public readonly Category field.
 */
using System;

namespace Evdarel.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScriptableCategoryAttribute : Attribute
    {
        public readonly string Category;

        public ScriptableCategoryAttribute(string category)
        {
            Category = category;
        }
    }
}
