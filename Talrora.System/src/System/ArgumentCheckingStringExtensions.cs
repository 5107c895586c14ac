using System;

namespace System
{
    /// <summary>
    /// Declared in the System namespace so these extensions resolve wherever System is imported,
    /// letting callers write value.IsNullOrEmpty() without an extra using.
    /// </summary>
    public static class ArgumentCheckingStringExtensions
    {
        /// <summary>
        /// Indicates whether a specified string is null or an empty string (""). 
        /// </summary>
        /// <param name="value">The string to test.</param>
        /// <returns><c>true</c> if the value 
        /// parameter is null or an empty string (""); otherwise, <c>false</c>.</returns>
        public static bool IsNullOrEmpty(this string value)
        {
            // Calling on a null reference is allowed here because extension methods are static
            // calls, so null reaches this line and returns true.
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Indicates whether a specified string is null, empty, 
        /// or consists only of white-space characters.
        /// </summary>
        /// <param name="value">The string to test.</param>
        /// <returns><c>true</c> if the <paramref name="value"/> parameter is 
        /// null or <see cref="System.String.Empty"/>, or if <paramref name="value"/>
        /// consists exclusively of white-space characters.</returns>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
