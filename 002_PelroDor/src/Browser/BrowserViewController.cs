/*
 * A MonoBehaviour providing IBrowserViewController: a Closed event and a ShowView method taking a
 * URL and an optional auto-close URL.
 */
using System;
using UnityEngine;

namespace PelroDor.Browser
{
    public class BrowserViewController : MonoBehaviour, IBrowserViewController
    {
        public event Action Closed;

        public void ShowView(string URL, string AutoCloseURL = "")
        {
        }
    }
}
