/*
 * Registers an observer to receive text changes from this subject.
 */
using UnityEngine;

namespace PelroDor.UI
{
    public interface ITextSubject
    {
        void Attach(ITextObserver observer);
    }
}
