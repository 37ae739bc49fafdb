/*
 * Registers an observer for the whole subscription list, as SubscriptionsModel does.
 */
namespace PelroDor.Accounts.Subscription
{
    public interface ISubscriptionsSubject
    {
        void Attach(ISubscriptionsObserver observer);
    }
}
