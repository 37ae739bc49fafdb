/*
 * Mutable holder for one app subscription. SubscriptionsModel fills it with object initialisers
 * and hands it to observers as ISubscriptionData, which exposes only the getters. Subscribed
 * starts false.
 */
namespace PelroDor.Accounts.Subscription
{
    using UnityEngine;

    public class Subscription : ISubscriptionData
    {
        private Sprite thumbnail;
        private float cost;
        private int appID;
        private string appName;
        private bool subscribed = false;

        public Sprite Thumbnail { get { return thumbnail; } set { thumbnail = value; } }
        public float Cost { get { return cost; } set { cost = value; } }
        public int AppID { get { return appID; } set { appID = value; } }
        public string AppName { get { return appName; } set { appName = value; } }
        public bool Subscribed { get { return subscribed; } set { subscribed = value; } }
    }
}
