/*
 * Minimal contract for a view that can be shown and hidden.
 */
namespace PelroDor.UI
{
    public interface IViewController
    {
        void Show();
        void Hide();
    }
}
