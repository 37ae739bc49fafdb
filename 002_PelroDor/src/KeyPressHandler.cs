/*
 * Receives a key press as a string, together with the object that raised it.
 */
namespace PelroDor
{
    public interface KeyPressHandler
    {
        void HandleKeyPress(object sender, string key);
    }
}
