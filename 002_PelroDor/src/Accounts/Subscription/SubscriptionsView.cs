/*
 * Shows subscriptions in a fixed set of slot views assigned in the scene, and relays each slot's
 * unsubscribe request through its own Unsubscribe event. Data arrives either through
 * SetSubscriptions or as an observer notification. Both replace the stored array and redraw every
 * slot.
 */
namespace PelroDor.Accounts.Subscription
{
    using PelroDor.Library;
    using System;
    using UnityEngine;

    public class SubscriptionsView : MonoBehaviour, ISubscriptionsObserver
    {
        public event Action<ISubscriptionData> Unsubscribe;

        [SerializeField] private SubscriptionView[] subscriptionViews;

        private ISubscriptionData[] subscriptions;

        private void Start()
        {
            foreach (SubscriptionView sv in subscriptionViews)
            {
                // Raises Unsubscribe as it is when a slot asks, so handlers added later hear it too.
                sv.Unsubscribe += subscription => Unsubscribe?.Invoke(subscription);
            }
        }

        public void SetSubscriptions(ISubscriptionData[] subscriptions)
        {
            this.subscriptions = subscriptions;
            UpdateView();
        }

        public void NotifySubscriptionsChanged(ISubscriptionData[] subscriptions)
        {
            this.subscriptions = subscriptions;
            UpdateView();
        }

        /// <summary>
        /// Slots beyond the data get a NullSubscription, and data beyond the slot count is not
        /// shown. With three slots and two subscriptions, slot 2 gets the placeholder.
        /// </summary>
        private void UpdateView()
        {
            for (int i = 0; i < subscriptionViews.Length; i++)
            {
                if (i >= subscriptions.Length)
                {
                    subscriptionViews[i].SetSubscriptionData(new NullSubscription());
                }
                else
                {
                    subscriptionViews[i].SetSubscriptionData(subscriptions[i]);
                }
            }
        }
    }
}
