/*
 * Empty marker attribute; it carries no data, only its presence on a target.
 */
using System;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class NotCloned : Attribute
    {

    }
}
