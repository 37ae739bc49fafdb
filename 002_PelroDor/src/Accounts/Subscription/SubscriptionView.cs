namespace PelroDor.Accounts.Subscription
{
    using System;
    using PelroDor.UI;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// One slot of the subscriptions list; its button asks to unsubscribe from what it shows.
    /// </summary>
    public class SubscriptionView : MonoBehaviour
    {
        public event Action<ISubscriptionData> Unsubscribe;

        [SerializeField] private Image thumbnail;
        [SerializeField] private Text appName;
        [SerializeField] private Text cost;
        [SerializeField] private ButtonView unsubscribeButton;

        private ISubscriptionData subscriptionData = new NullSubscription();

        private void Awake()
        {
            unsubscribeButton.Pressed += (sender, e) => Unsubscribe?.Invoke(subscriptionData);
        }

        /// <summary>
        /// The unsubscribe button is usable only while the slot shows a subscription.
        /// </summary>
        public void SetSubscriptionData(ISubscriptionData subscriptionData)
        {
            this.subscriptionData = subscriptionData;
            thumbnail.sprite = subscriptionData.Thumbnail;
            appName.text = subscriptionData.AppName;
            cost.text = string.Format("{0:0.00}", subscriptionData.Cost);
            unsubscribeButton.Button.interactable = subscriptionData.Subscribed;
        }
    }
}
