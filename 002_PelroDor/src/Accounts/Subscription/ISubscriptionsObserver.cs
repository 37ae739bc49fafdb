/*
 * Receives the whole subscription array; SubscriptionsView implements it to redraw its slots.
 */
namespace PelroDor.Accounts.Subscription
{
    public interface ISubscriptionsObserver
    {
        void NotifySubscriptionsChanged(ISubscriptionData[] subscriptions);
    }
}
