/*
 * Identifier-keyed callbacks: one runs an action on an object, the other maps a string
 * asynchronously to objects.
 */
using System;

namespace Brarovo.Solrivik.Comun.Controls
{
    public interface IWebCallback
    {
        string Identifier { get; }

        Action<object> Action { get; }
    }

    public interface IWebFuncCallback
    {
        string Identifier { get; }

        Func<string, System.Threading.Tasks.Task<object[]>> Function { get; }
    }
}
