// Stand-in for the Beebyte obfuscator's attribute: it only marks a class to be left as it is.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SkipAttribute : Attribute
    {
    }
}
