/*
 * A ViewController base that also carries a mode string set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.UI
{
    public abstract class ModalViewController : ViewController
    {
        [SerializeField]
        private string _mode;
        public string Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }
}
