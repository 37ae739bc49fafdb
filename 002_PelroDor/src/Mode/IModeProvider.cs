/*
 * Exposes the current mode as a read-only string for callers to query.
 */
namespace PelroDor.Mode
{
	public interface IModeProvider
	{
		string CurrentMode { get; }
	}
}
