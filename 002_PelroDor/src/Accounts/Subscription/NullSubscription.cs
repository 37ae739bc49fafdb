/*
 * Placeholder data that SubscriptionsView gives to empty slots. It has no thumbnail, zero cost, an
 * empty name and Subscribed false. Its AppID of -1 differs from the IDs 0 and 1 that SetDummyData
 * assigns, so it matches none of those entries.
 */
namespace PelroDor.Accounts.Subscription
{
    using UnityEngine;

    public class NullSubscription : ISubscriptionData
    {
        public Sprite Thumbnail
        {
            get
            {
                return null;
            }
        }
        public float Cost
        {
            get
            {
                return 0;
            }
        }
        public int AppID
        {
            get
            {
                return -1;
            }
        }
        public string AppName
        {
            get
            {
                return "";
            }
        }
        public bool Subscribed
        {
            get
            {
                return false;
            }
        }
    }
}
