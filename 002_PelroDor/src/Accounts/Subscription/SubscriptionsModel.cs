/*
 * Holds the list of app subscriptions and pushes a fresh array copy to attached observers. This
 * happens once on Attach and again after each delete or data load. Because observers get arrays
 * rather than the list, they cannot add or remove entries in the model, though they share the
 * Subscription objects inside.
 */
namespace PelroDor.Accounts.Subscription
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SubscriptionsModel : ISubscriptionsSubject
    {
        private List<Subscription> subscriptions = new List<Subscription>();
        private List<ISubscriptionsObserver> observers = new List<ISubscriptionsObserver>();

        public SubscriptionsModel()
        {
            UpdateSubscriptions();
        }

        public void Attach(ISubscriptionsObserver observer)
        {
            observers.Add(observer);
            // A new observer gets the current list at once rather than waiting for the next
            // change.
            observer.NotifySubscriptionsChanged(subscriptions.ToArray());
        }

        /// <summary>
        /// With duplicate app IDs the loop keeps the last match, so only that entry is removed.
        /// Observers are notified even when no ID matched.
        /// </summary>
        public void DeleteSubscription(int appID)
        {
            Subscription deleteSubscription = null;
            foreach (Subscription s in subscriptions)
            {
                if (s.AppID == appID)
                {
                    deleteSubscription = s;
                }
            }
            if (deleteSubscription != null)
            {
                subscriptions.Remove(deleteSubscription);
            }
            OnSubscriptionsChanged();
        }

        /// <summary>
        /// Adds two fixed entries with IDs 0 and 1 and sprites loaded from Resources. Calling it
        /// twice adds duplicates.
        /// </summary>
        public void SetDummyData()
        {
            subscriptions.AddRange(new[]
            {
                new Subscription
                {
                    AppID = 0,
                    AppName = "Frontier",
                    Cost = 50,
                    Subscribed = true,
                    Thumbnail = Resources.Load<Sprite>("Art/App-Thumbnails/Frontier_icon")
                },
                new Subscription
                {
                    AppID = 1,
                    Cost = 20,
                    AppName = "Atmosphere",
                    Subscribed = true,
                    Thumbnail = Resources.Load<Sprite>("Art/App-Thumbnails/Atmosphere_icon")
                }
            });
            OnSubscriptionsChanged();
        }

        private void UpdateSubscriptions()
        {
        }

        private void OnSubscriptionsChanged()
        {
            foreach (ISubscriptionsObserver o in observers)
            {
                o.NotifySubscriptionsChanged(subscriptions.ToArray());
            }
        }
    }
}
