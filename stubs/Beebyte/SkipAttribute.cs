// Stand-in for Beebyte Obfuscator's [Skip] marker: a build-time attribute with no runtime effect.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipAttribute : Attribute
    {
    }
}
