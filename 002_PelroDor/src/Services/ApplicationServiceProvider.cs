using PelroDor.Applications;

namespace PelroDor.Services
{
    /// <summary>
    /// Exposes the application services that sit on the same GameObject as this singleton.
    /// </summary>
    public class ApplicationServiceProvider : Singleton<ApplicationServiceProvider>
    {
        public ApplicationStorage Storage => GetComponent<ApplicationStorage>();
        public ApplicationUpdater Updater => GetComponent<ApplicationUpdater>();
        public ApplicationDownloader Downloader => GetComponent<ApplicationDownloader>();
        public ApplicationInstaller Installer => GetComponent<ApplicationInstaller>();
    }
}
