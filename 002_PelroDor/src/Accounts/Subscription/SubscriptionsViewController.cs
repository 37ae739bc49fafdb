namespace PelroDor.Accounts.Subscription
{
    using System;
    using PelroDor.UI;
    using UnityEngine;

    /// <summary>
    /// The Subscriptions mode: creates the model, shows it, and turns an unsubscribe into a
    /// deletion.
    /// </summary>
    public class SubscriptionsViewController : ModalViewController
    {
        [SerializeField] private SubscriptionsView subscriptionsView;

        private SubscriptionsModel model;

        protected override void Start()
        {
            base.Start();
            model = new SubscriptionsModel();
            model.SetDummyData();
            model.Attach(subscriptionsView);
            subscriptionsView.Unsubscribe += subscription => model.DeleteSubscription(subscription.AppID);
        }

        protected override void OnButtonPressed(object sender, EventArgs e)
        {
        }
    }
}
