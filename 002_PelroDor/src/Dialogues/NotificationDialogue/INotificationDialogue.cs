/*
 * Shows a message, with an optional callback that defaults to null.
 */
using System;

namespace PelroDor.Dialogues.NotificationDialogue
{
    public interface INotificationDialogue
    {
        void Show(string message, Action callback = null);
    }
}
