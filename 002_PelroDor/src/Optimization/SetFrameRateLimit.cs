/*
 * Applies the inspector's frameRate as Unity's target frame rate once, when the component wakes.
 */
using UnityEngine;

namespace PelroDor.Optimization {
    public class SetFrameRateLimit : MonoBehaviour {

        [SerializeField]
        private int frameRate;

        void Awake() {
            Application.targetFrameRate = frameRate;
        }
    }
}
