/*
 * Receives the new on or off value of a toggle.
 */
using UnityEngine;

namespace PelroDor.UI
{
    public interface IToggleObserver
    {
        void NotifyToggleChanged(bool value);
    }
}
