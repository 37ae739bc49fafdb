/*
 * Registers an observer for toggle value changes from this subject.
 */
using UnityEngine;

namespace PelroDor.UI
{
    public interface IToggleSubject
    {
        void Attach(IToggleObserver observer);
    }
}
