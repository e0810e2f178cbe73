/*
 * Throws ArgumentNullException for a null argument and, for strings, ArgumentException for an
 * empty one, each naming the parameter.
 */
using System;

namespace LINQPad.OpenAccess.Helpers
{
    public static class Guard
    {
        public static void ArgumentNotNull(Object argument, String argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ArgumentNotNullOrEmpty(String argument, String argumentName)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            // Only zero length is rejected, so a whitespace-only string such as "  " passes.
            if (argument.Length == 0)
            {
                throw new ArgumentException("The argument must not be empty !", argumentName);
            }
        }
    }
}
