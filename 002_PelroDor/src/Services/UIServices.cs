/*
 * Exposes the scene's shared dialogues through one singleton: the notification and loading
 * dialogues behind interfaces, and the confirmation dialogue as its concrete type, each a
 * serialized field assigned in the Inspector.
 */
using PelroDor.Dialogues;
using PelroDor.Dialogues.NotificationDialogue;
using UnityEngine;

namespace PelroDor.Services
{
    /// <summary>
    /// The shared dialogues, set in the scene.
    /// </summary>
    public class UIServices : Singleton<UIServices>
    {
        [SerializeField] private NotificationDialogue notificationDialogue;
        [SerializeField] private LoadingDialogue loadingDialogue;
        [SerializeField] private ConfirmationDialogue confirmationDialogue;

        public INotificationDialogue NotificationDialogue => notificationDialogue;
        public ILoadingDialogue LoadingDialogue => loadingDialogue;
        public ConfirmationDialogue ConfirmationDialogue => confirmationDialogue;
    }
}
