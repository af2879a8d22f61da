/*
 * A plain exception type with an optional message and no other data.
 */
using System;

namespace RaldaNix.MyDealer.Core
{
    public class NoNetworkException : Exception
    {
        public NoNetworkException()
        {

        }

        public NoNetworkException(string message)
            : base(message)
        {

        }
    }
}
