/*
 * Read-only view of one app subscription, implemented by Subscription and the NullSubscription
 * placeholder.
 */
namespace PelroDor.Accounts.Subscription
{
    using UnityEngine;

    public interface ISubscriptionData
    {
        Sprite Thumbnail { get; }
        float Cost { get; }
        int AppID { get; }
        string AppName { get; }
        bool Subscribed { get; }
    }
}
