/*
 * Tells whether a collision event is an enter or an exit.
 */
namespace PelroDor
{
    public enum CollisionEventType
    {
        Entered,
        Exited
    }
}
