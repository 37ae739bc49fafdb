/*
 * Told separately when the page count changes and when the current page index changes.
 */
using UnityEngine;

namespace PelroDor.UI
{
    public interface IPageControlObserver
    {
        void NotifyPageCountChanged(int pageCount);
        void NotifyPageIndexChanged(int pageIndex);
    }
}
