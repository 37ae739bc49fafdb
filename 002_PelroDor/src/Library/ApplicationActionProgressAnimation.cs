/*
 * Drives a download or install progress widget. The label text comes from the action type, and
 * each progress value swaps in a matching sprite and a percentage string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PelroDor.Library {
    public class ApplicationActionProgressAnimation : MonoBehaviour {
        public string AnimationFilePrefix = "Art/Library/Installation/instalation_loading__";
        public Image ProgressSpriteContainer;
        public Text ProgressText;
        public Text SequenceLabel;

        public void SetActionType(ApplicationActionType actionType) {
            // Any other action type leaves the label as it was.
            switch (actionType) {
                case ApplicationActionType.Downloading:
                    SequenceLabel.text = "DOWNLOADING";
                    break;
                case ApplicationActionType.Installing:
                    SequenceLabel.text = "INSTALLING";
                    break;
            }
        }

        public void SetProgress(int progress) {
            ProgressSpriteContainer.sprite = GetSpriteForProgress(progress);
            ProgressText.text = string.Format("{0}%", progress);
        }

        private Sprite GetSpriteForProgress(int progress) {
            // Progress 42 loads the sprite named by the prefix followed by "42" from a Resources
            // folder; Resources.Load gives null when no such sprite exists.
            return Resources.Load<Sprite>(string.Format("{0}{1}", AnimationFilePrefix, progress));
        }
    }
}
