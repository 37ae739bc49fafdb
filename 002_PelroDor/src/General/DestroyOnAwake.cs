/*
 * Destroys its own GameObject as soon as it awakes.
 */
using UnityEngine;

namespace PelroDor.General {
    public class DestroyOnAwake : MonoBehaviour {

        void Awake() {
            Destroy(this.gameObject);
        }
    }
}
