/*
 * Checks the input services without the hub. One test follows gaze values and events from a
 * simulated device through InputService to GazeService; the other checks that a held switch button
 * counts as one press.
 */
using System.Collections;
using NUnit.Framework;
using Player;
using Telbetra.Input;
using UnityEngine;
using UnityEngine.TestTools;

namespace PelroDor.UnitTests
{
    public class InputTests
    {
        [UnityTest]
        public IEnumerator GazeDeviceReachesInputService()
        {
            var inputObject = new GameObject("Input");
            var host = inputObject.AddComponent<SimulatedGazeDeviceHost>();
            var gaze = inputObject.AddComponent<InputService>().Gaze;
            bool blinked = false, calibrated = false;
            gaze.Blink += (s, e) => blinked = true;
            gaze.CalibrationComplete += (s, e) => calibrated = true;

            // The position is read only in GazeService.Update, so the position checks come after
            // one frame.
            host.Device.GazePosition = new Vector2(0.25f, 0.5f);
            host.Device.SimulateBlink();
            gaze.Calibrate();
            yield return null;

            Assert.AreEqual(new Vector2(0.25f, 0.5f), gaze.RawGazePosition);
            Assert.AreEqual(new Vector2(0.25f * Screen.width, 0.5f * Screen.height), gaze.GazePosition);
            Assert.IsTrue(blinked && calibrated);
            // Dropping the connection is expected to reach the service at once, through the host's
            // connection event, with no frame in between.
            host.Connected = false;
            Assert.IsFalse(gaze.IsGazeDeviceConnected);
        }

        [UnityTest]
        public IEnumerator SwitchButtonRaisesPressedOncePerPress()
        {
            var switchService = Singleton<InputService>.Instance.Switch;
            int presses = 0;
            switchService.Pressed += (s, e) => presses++;
            Assert.IsFalse(switchService.IsDeviceConnected);

            UnityEngine.Input.SetJoystickNames("Switch");
            UnityEngine.Input.SetKey(KeyCode.JoystickButton0, true);
            // Two frames pass with the key held, and a count of exactly 1 shows a held key raises
            // Pressed once, not once per frame.
            yield return null;
            yield return null;

            Assert.IsTrue(switchService.IsDeviceConnected);
            Assert.AreEqual(1, presses);
        }
    }
}
