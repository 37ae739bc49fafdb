/*
 * Loading dialogue: show it with a message, change its text while shown, then hide it.
 */
namespace PelroDor.Dialogues
{
    public interface ILoadingDialogue
    {
        void Show(string message);
        void UpdateText(string message);
        void Hide();
    }
}
