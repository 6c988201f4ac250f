// Stand-in for UnityScript.Lang (the UnityScript runtime that compiled scripts call), served by no registry.
// Only the members the scripts call.
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object enumerable)
        {
            return ((IEnumerable) enumerable).GetEnumerator();
        }

        // Writes the current element back where the collection needs it. The scripts walk a Transform's
        // children, which are references, so there is nothing to write back.
        public static void Update(IEnumerator enumerator, object newValue)
        {
        }
    }
}
