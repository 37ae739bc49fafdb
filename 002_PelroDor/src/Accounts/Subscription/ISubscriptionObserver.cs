/*
 * Receives a single subscription's data when that subscription reports a change.
 */
namespace PelroDor.Accounts.Subscription
{
    public interface ISubscriptionObserver
    {
        void NotifySubscriptionChanged(ISubscriptionData subscriptionData);
    }
}
