/*
 * Raises ModeChanged with the new mode string for any subscribers.
 */
using System;

namespace PelroDor.Mode
{
	public interface IModeSubject
	{
		event Action<string> ModeChanged;
	}
}
