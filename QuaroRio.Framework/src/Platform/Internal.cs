/*
 * Declares an empty Internal class in the platform namespace.
 */
using UnityEngine;

namespace QuaroRio.Platform
{
    public class Internal
    {
        
    }
}
