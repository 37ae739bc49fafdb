/*
 * Tells whether an application action is downloading or installing.
 */
namespace PelroDor.Library
{
    public enum ApplicationActionType
    {
        Downloading,
        Installing
    }
}
