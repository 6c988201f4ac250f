// Stand-in for Boo.Lang (the Boo runtime that UnityScript's compiled code calls), served by no registry.
// Only the members the scripts call.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, string right)
        {
            return left + right;
        }

        // Converts a value to the type; a value already of it passes as it is.
        public static object Coerce(object value, Type toType)
        {
            return toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
        }
    }
}
