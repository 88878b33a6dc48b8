using System;

namespace Ralvevik.BlindUtilities.DebugUtilities
{
    /// <summary>
    /// Null guards that hand the checked value back, so they can wrap an assignment.
    /// </summary>
    public static class BlindAssertions
    {
        /// <summary>
        /// The one-argument form is not an extension, so `using static` callers can call it by its
        /// simple name; the extension form takes an optional message (usually nameof the argument).
        /// </summary>
        public static T AssertNotNull<T>(T value) => AssertNotNull(value, null);

        public static T AssertNotNull<T>(this T value, string message = null)
        {
            // A destroyed or missing Unity object only compares equal to null through its own ==.
            if (value == null || value is UnityEngine.Object unityObject && unityObject == null)
            {
                throw new ArgumentNullException(message, $"Expected a non-null {typeof(T).Name}.");
            }
            return value;
        }

        public static T AssertIsNotNull<T>(this T value, string message = null) => AssertNotNull(value, message);
    }
}
