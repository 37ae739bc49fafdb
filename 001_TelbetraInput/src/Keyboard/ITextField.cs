using UnityEngine;
using UnityEngine.UI;

namespace Telbetra.Input.Keyboard
{
	/// <summary>
	/// An interface for UI Text Fields.
	/// </summary>
	public interface ITextField
	{
		string PlaceHolder { get; }

		/// <summary>
		/// Settable so an on-screen keyboard can write typed text back into the field.
		/// </summary>
		string Text { get; set; }

		InputField.ContentType ContentType { get; }
	}
}
