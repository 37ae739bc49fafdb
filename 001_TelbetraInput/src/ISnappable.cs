/*
 * Implementers expose a read-only Snappable flag that callers only read.
 */
using UnityEngine;

namespace Telbetra.Input
{
    public interface ISnappable
    {
        bool Snappable { get; }
    }
}
