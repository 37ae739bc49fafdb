/*
 * Describes a gaze source: a 2D position plus its timestamp.
 */
using UnityEngine;
namespace Telbetra.Input
{
    public interface IGazeInputProvider
    {
        float Timestamp { get; }
        Vector2 GazePosition { get; }
    }
}
