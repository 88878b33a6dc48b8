using System;

namespace Evdarel.Utilities
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action on the value and returns the value, for use inside expressions.
        /// </summary>
        public static T Also<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }
    }
}
