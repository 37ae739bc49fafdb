/*
 * Registers an observer to be told of data security state changes.
 */
namespace PelroDor.Accounts
{
    public interface IUserDataSecuritySubject
    {
        void Attach(IUserDataSecurityObserver observer);
    }
}
