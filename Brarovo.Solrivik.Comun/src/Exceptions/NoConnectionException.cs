using System;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    /// <summary>
    /// Carries no message or data; the type itself is the signal.
    /// </summary>
    public class NoConnectionException  : Exception
    {
        public NoConnectionException()
        {
        }
    }
}
