/*
 * A minimal ITextField for browser input: it holds a settable text value and always returns an
 * empty placeholder and the standard content type.
 */
using Telbetra.Input.Keyboard;
using UnityEngine.UI;

namespace PelroDor.Browser
{
    public class BrowserTextField : ITextField
    {
        private string text;
        public string PlaceHolder => "";

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public InputField.ContentType ContentType
        {
            get {
                return InputField.ContentType.Standard;
            }
        }
    }
}
