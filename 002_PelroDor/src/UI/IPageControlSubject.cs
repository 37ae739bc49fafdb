/*
 * Registers an observer for page count and page index changes.
 */
using UnityEngine;

namespace PelroDor.UI
{
    public interface IPageControlSubject
    {
        void AttachPageControlObserver(IPageControlObserver observer);
    }
}
