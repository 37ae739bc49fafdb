/*
 * Counts down before launching gaze calibration. Start unlocks the gaze pointer, subscribes to the
 * gaze source's CalibrationComplete event and calls Show with timeToWait from the Inspector.
 * Update then lowers the timer each frame, and at zero StartCalibration shows a loading dialogue
 * and calls Calibrate; with no gaze device connected, it only closes the countdown. When
 * calibration completes, the event just sets a flag, and on a later frame Update calls Hide, which
 * relocks the pointer and closes the dialogues.
 */
namespace PelroDor.Calibration
{
    using Services;
    using UI;
    using UnityEngine;
    using UnityEngine.UI;
    using Telbetra.Input;

    /// <summary>
    /// Class responsible for the onscreen representation of the Auto Calibration Dialogue.
    /// </summary>
    public class AutoCalibrationDialogue : ViewController, ICalibrationDialogue
    {
        [SerializeField] private Text timerLabel;
        [SerializeField] private float timeToWait;
        [SerializeField] private GameObject countdownView;
        /// <summary>
        /// Seconds remaining. It can dip slightly below zero on the last frame, e.g. -0.006, which
        /// CeilToInt displays as 0.
        /// </summary>
        private float _timerValue;
        private bool _isTimerCounting;
        private GazePointer _gazePointer;
        //External builds crash if Hide() is called directly from an event. Use this value instead.
        private bool _hideQueued;

        protected override void Start()
        {
            base.Start();
            _gazePointer = FindObjectOfType<GazePointer>();
            _gazePointer.IsLocked = false;
            Telbetra.Input.Singleton<InputService>.Instance.Gaze.CalibrationComplete += OnCalibrationFinished;
            Show(timeToWait);
        }

        public void Show(float seconds)
        {
            countdownView.SetActive(true);
            _isTimerCounting = true;
            _timerValue = seconds; 
            // The first label shows the raw float, e.g. 2.5, while Update later shows whole
            // seconds rounded up.
            timerLabel.text = _timerValue.ToString();
            // A wait of zero or less starts calibration right away instead of a frame later.
            if (seconds <= 0)
            {
                StartCalibration();
            }
        }

        public override void Hide()
        {
            // Relocks the gaze pointer that Start unlocked; reached through the Cancel button or
            // after calibration completes.
            _isTimerCounting = false;
            _gazePointer.IsLocked = true;
            countdownView.SetActive(false);
            Services.Singleton<UIServices>.Instance.LoadingDialogue.Hide();
        }

        protected override void OnButtonPressed(object sender, System.EventArgs e)
        {
            var button = sender as ButtonView;
            var buttonName = button?.name;
            // Only a ButtonView named Cancel hides the dialogue. Other buttons, and senders that
            // are not ButtonViews (whose name comes out null), are ignored.
            if (buttonName != "Cancel")
            {
                return;
            }
            Hide();
        }

        private void Update()
        {
            if (_isTimerCounting)
            {
                UpdateCountdownTimer();
            }
            if (_hideQueued)
            {
                Hide();
                _hideQueued = false;
            }
        }

        private void UpdateCountdownTimer()
        {
            // Worked case: a timeToWait of 3 shows 3, 2 and 1 as the timer falls. On the first
            // Update after it reaches zero or below, StartCalibration runs and stops the
            // countdown.
            if (_timerValue > 0)
            {
                _timerValue -= Time.deltaTime;
            }
            else
            {
                StartCalibration();
            }
            timerLabel.text = Mathf.CeilToInt(_timerValue).ToString();
        }

        /// <summary>
        /// Sets up the countdown and immediately starts calibrating
        /// </summary>
        private void StartCalibration()
        {
            _isTimerCounting = false;
            // With no gaze device, the countdown and loading dialogue close without calling
            // Calibrate, and the gaze pointer stays unlocked.
            if (!Telbetra.Input.Singleton<InputService>.Instance.Gaze.IsGazeDeviceConnected)
            {
                countdownView.SetActive(false);
                Services.Singleton<UIServices>.Instance.LoadingDialogue.Hide();
                return;
            }
            countdownView.SetActive(false);
            // The loading dialogue stays up until Hide runs after CalibrationComplete.
            Services.Singleton<UIServices>.Instance.LoadingDialogue.Show("Loading Calibration Tool");
            Telbetra.Input.Singleton<InputService>.Instance.Gaze.Calibrate();
        }

        private void OnCalibrationFinished(object sender, System.EventArgs e)
        {
            _hideQueued = true;
        }
    }
}
