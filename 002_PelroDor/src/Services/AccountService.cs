using PelroDor.Accounts;

namespace PelroDor.Services
{
    /// <summary>
    /// Exposes the AccountManagement component that sits on the same GameObject as this singleton.
    /// </summary>
    public class AccountService : Singleton<AccountService>
    {
        public AccountManagement Accounts => GetComponent<AccountManagement>();
    }
}
