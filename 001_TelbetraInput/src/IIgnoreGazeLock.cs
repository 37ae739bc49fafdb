/*
 * Implementers expose a read-only Ignore flag; no setter is required.
 */
using UnityEngine;
namespace Telbetra.Input
{
    public interface IIgnoreGazeLock
    {
        bool Ignore { get; }
    }
}
