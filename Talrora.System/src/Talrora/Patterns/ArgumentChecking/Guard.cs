using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Talrora.Patterns.ArgumentChecking
{
    /// <summary>
    /// Class which has the Guard Class methods for public methods(Defensive programming).
	/// This class is intended to make it easy for developers to include contract assertions in their code. 
	/// For more about design-by-contract and defensive programming, see:
	/// http://en.wikipedia.org/wiki/Defensive_programming
	/// http://en.wikipedia.org/wiki/Design_by_contract
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// To Check the argument Is Not null
		/// 
		/// Example:
		/// Guard.ArgumentNotNull(value, Argumentname);
        /// </summary>
        [DebuggerStepThrough]
        public static void ArgumentNotNull(object argument, string argumentName)
        {
            if (argument == null)
                throw new ArgumentNullException(argumentName);
        }

		/// <summary>
        /// To Check the string argument Is Not null or empty
		/// 
		/// Example:
		/// Guard.ArgumentNotNullOrEmpty(value, Argumentname);
        /// </summary>
		[DebuggerStepThrough]
        public static void ArgumentNotNullOrEmpty(string argument, string argumentName)
        {
			ArgumentNotNull(argument, argumentName);
		
            // Null was already rejected above, so this only fires for an empty string and throws
            // ArgumentOutOfRangeException rather than ArgumentNullException.
            if (argument.IsNullOrEmpty())
                throw new ArgumentOutOfRangeException(argumentName, "String expected to have a value");
        }

		 /// <summary>
        /// To Check the generic IEnumerable argument Is Not null or empty
		/// 
		/// Example:
		/// Guard.ArgumentNotNullOrEmpty(value, Argumentname);
        /// </summary>
		[DebuggerStepThrough]
		public static void ArgumentNotNullOrEmpty<T>(IEnumerable<T> argument, string argumentName)
        {
			ArgumentNotNull(argument, argumentName);
		
            // Any stops at the first element, but a lazy sequence is still started, so it may be
            // enumerated again by the caller.
            if (!argument.Any())
                throw new ArgumentOutOfRangeException(argumentName, "Collection expected to have values");
        }

		/// <summary>
        /// To Check the string argument Is Not null or empty or whitespace
		/// 
		/// Example:
		/// Guard.ArgumentNotNullOrWhiteSpace(value, Argumentname);
        /// </summary>
		[DebuggerStepThrough]
        public static void ArgumentNotNullOrWhiteSpace(string argument, string argumentName)
        {
			
			ArgumentNotNull(argument, argumentName);

            // Catches strings such as "   " that pass the null check; empty strings land here too.
            if (argument.IsNullOrWhiteSpace())
                throw new ArgumentOutOfRangeException(argumentName, "String expected to have a value");
        }


        /// <summary>
        /// To Check the argument Is Not equal to given value
		/// 
		/// Example:
		/// Guard.ArgumentNotEquals(Sender.Type, Argumentname, EnumSenderType.Email);
        /// </summary>
        [DebuggerStepThrough]
        public static void ArgumentNotEquals<T>(T argument, string argumentName, T value)
        {
             // Two nulls count as equal and are rejected; a null argument with a non-null
             // forbidden value passes, since Equals cannot be called on null.
             if ((argument == null && value == null) || (argument != null && argument.Equals(value)))
                 throw new ArgumentOutOfRangeException(argumentName, "Current value is not a valid value");
        }


        /// <summary>
        /// To Check the argument Is Not default value
		/// 
		/// Example:
		/// Guard.ArgumentNotDefaultValue(Int32, Argumentname);
		/// Guard.ArgumentNotDefaultValue(Long, Argumentname);
        /// </summary>
        [DebuggerStepThrough]
        public static void ArgumentNotDefaultValue<T>(T argument, string argumentName)
        {
			// Null reference types and null nullable values are rejected first with
			// ArgumentNullException.
			ArgumentNotNull(argument, argumentName);

			// Runs only after the null check, so a boxed null never reaches Equals; for reference
			// types default is null and this compares against null, which is never equal here.
			if (argument.Equals(default(T)))
                 throw new ArgumentOutOfRangeException(argumentName, "Default value is not a valid value");
        }
    }
}
