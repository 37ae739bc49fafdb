/*
 * Pairs an application's info with the path of its downloaded zip while it waits in
 * ApplicationInstaller's queue.
 */
using PelroDor.REST.Responses;

namespace PelroDor.Applications
{
    /// <summary>
    /// A data type that holds information necessary for a queued install.
    /// </summary>
    public class Installation
    {
        public ApplicationInfo appInfo;
        public string packageLocation;
    }
}
