using UnityEngine;

namespace Telbetra.Input
{
    /// <summary>
    /// The on-screen pointer that follows the gaze each frame.
    /// </summary>
    public class GazePointer : MonoBehaviour
    {
        public bool IsLocked { get; set; }

        private void Update()
        {
            transform.position = Singleton<InputService>.Instance.Gaze.GazePosition;
        }
    }
}
