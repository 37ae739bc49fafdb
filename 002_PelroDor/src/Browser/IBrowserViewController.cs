/*
 * Shows a browser view for a URL, with a second URL defaulting to empty, and raises Closed.
 */
using System;

namespace PelroDor.Browser
{
    public interface IBrowserViewController
    {
        void ShowView(string URL, string AutoCloseURL = "");
        event Action Closed;
    }
}
