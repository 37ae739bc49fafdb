/*
 * Receives text that an observed subject reports as changed.
 */
using UnityEngine;

namespace PelroDor.UI
{
    public interface ITextObserver
    {
        void NotifyTextChanged(string text);
    }
}
