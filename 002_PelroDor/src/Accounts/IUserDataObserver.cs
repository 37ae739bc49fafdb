/*
 * Callback a user object calls to report changed data; AccountManagement saves on it.
 */
namespace PelroDor.Accounts
{
    public interface IUserDataObserver
    {
        void NotifyUserDataChanged(IUserData userData);
    }
}
