/*
 * Callback type that receives a code string and returns nothing.
 */
using System;

namespace Brarovo.Solrivik.Comun.Services
{
    public delegate void CodeActivationDelegate(String code);
}
