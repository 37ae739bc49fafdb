/*
 * Registers an observer for changes to a single subscription.
 */
namespace PelroDor.Accounts.Subscription
{
    public interface ISubscriptionSubject
    {
        void Attach(ISubscriptionObserver observer);
    }
}
