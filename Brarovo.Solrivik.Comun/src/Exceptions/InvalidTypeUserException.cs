/*
 * Carries no message or data; only its type marks the failure.
 */
using System;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class InvalidTypeUserException : Exception
    {
        public InvalidTypeUserException()
        {
        }
    }
}
