/*
 * Shows a block of text in a dialogue and hides it again.
 */
namespace PelroDor.Dialogues.TextReaderDialogue
{
    using PelroDor.REST;

    public interface ITextReaderDialogue
    {
        void Show(string text);
        void Hide();
    }
}
