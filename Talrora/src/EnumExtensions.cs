/*
 * Parses a string into a TTarget enum value, giving default(TTarget) instead of failing when it is
 * null, empty or unrecognised.
 */
using System;

namespace Talrora
{
    public static class EnumExtensions
    {

        public static TTarget ToEnum<TTarget>(this string sourceString) where TTarget:struct
        {
            if (!string.IsNullOrEmpty(sourceString) && Enum.TryParse(sourceString, out TTarget result))
                return result;
            return default;

        }
        
    }
}
