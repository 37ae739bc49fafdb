/*
 * Receives the new mode, as a string, when the mode changes.
 */
namespace PelroDor.Mode
{
	public interface IModeObserver
	{
		void NotifyModeChanged(string mode);
	}
}
