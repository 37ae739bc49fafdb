using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Telbetra.Input.Keyboard
{
	/// <summary>
	/// An interface for navigating keyboard input from field to field.
	/// </summary>
	public interface FieldNavigator
	{
		/// <summary>
		/// Uses Unity InputField, not ITextField, so navigation works on concrete UI fields.
		/// </summary>
		InputField GetNextField(InputField currentField);
		InputField GetPreviousField(InputField currentField);
	}
}
