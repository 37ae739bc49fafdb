/*
 * Wraps a sibling InputField so that clicking or submitting it selects the field and raises
 * FieldEntered, with the InputField itself, not this component, as the sender.
 */
using System;
using Telbetra.Input.Keyboard;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PelroDor.UI
{
    public class FieldView : MonoBehaviour, ITextField, IPointerClickHandler, ISubmitHandler
    {
        public event EventHandler<EventArgs> FieldEntered;

        /// <summary>
        /// Filled in Awake, while the private field used by every property is filled only in Start,
        /// so the properties work only after Start.
        /// </summary>
        [HideInInspector]
        public InputField InputField;

        private InputField field;

        public string PlaceHolder
        {
            get { return field.placeholder.GetComponent<Text>().text; }
        }

        public string Text
        {
            get { return field.text;}
            set { field.text = value; }
        }

        public InputField.ContentType ContentType
        {
            get { return field.contentType; }
        }

        private void Awake()
        {
            InputField = GetComponent<InputField>();
        }

        private void Start()
        {
            field = GetComponent<InputField>();
        }

        /// <summary>
        /// Selection happens before the event, so handlers see the field already selected.
        /// </summary>
        private void Interact()
        {
            field.Select();
            OnFieldEnter();
        }

        private void OnFieldEnter()
        {
            FieldEntered?.Invoke(field, new EventArgs());
        }

        public void OnSubmit(BaseEventData e)
        {
            Interact();
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
           Interact();
        }
    }
}
