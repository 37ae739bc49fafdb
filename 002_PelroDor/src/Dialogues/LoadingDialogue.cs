/*
 * Shows a modal loading message over the scene and hides it again. It starts hidden, and Show
 * brings it back with new text and restarts its animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.Dialogues {
    public class LoadingDialogue : MonoBehaviour, ILoadingDialogue {

        [SerializeField] Text messageView;
        [SerializeField] Animator loadingAnimation;


        private void Start() {
            loadingAnimation.SetTrigger("start");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The "start" trigger fires again here because the object was inactive while hidden, so
        /// each Show replays the animation.
        /// </summary>
        public void Show(string messageText) {
            gameObject.SetActive(true);
            messageView.text = messageText;
            loadingAnimation.SetTrigger("start");
        }

        public void UpdateText(string messageText) {
            messageView.text = messageText;
        }

        /// <summary>
        /// Hiding an object that is already inactive returns early, so extra calls do nothing.
        /// </summary>
        public void Hide() {
            if (!gameObject.activeSelf)
                return;

            gameObject.SetActive(false);
        }

    }
}
