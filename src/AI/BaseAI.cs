/*
 * Declares an interface whose implementers expose a single parameterless Run method.
 */
using UnityEngine;

namespace AI
{
    public interface BaseAI {
        void Run();
    }
}
