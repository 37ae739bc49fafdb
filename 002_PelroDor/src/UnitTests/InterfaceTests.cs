/*
 * Exercises the hub's shared interface pieces after StartHub: the mode menu, the subscriptions
 * list, feedback, the update notice, and the confirmation, auto-calibration and text-reader
 * dialogues. Each test acts through Do commands and reads the scene back by object path. It waits
 * with Until where a result comes a frame or a server answer later.
 */
using System.Collections;
using System.IO;
using NUnit.Framework;
using PelroDor.Accounts.Subscription;
using PelroDor.Calibration;
using PelroDor.Dialogues.TextReaderDialogue;
using PelroDor.Services;
using GazePointer = Telbetra.Input.GazePointer;
using InputService = Telbetra.Input.InputService;
using UnityEngine;
using UnityEngine.TestTools;

namespace PelroDor.UnitTests
{
    public class InterfaceTests : HubTest
    {
        [UnityTest]
        public IEnumerator ModeMenuShowsTheSelectedView()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return null;
            Do("click MainInterface/ModeMenu/Store");
            Assert.IsTrue(Shown("MainInterface/Store"));
            // The view switch is expected at once, with no frame between the click and the checks.
            Assert.IsFalse(Shown("MainInterface/Library"));
            Do("click MainInterface/ModeMenu/Library");
            Assert.IsTrue(Shown("MainInterface/Library"));
            Assert.IsFalse(Shown("MainInterface/Store"));
        }

        [UnityTest]
        public IEnumerator UnsubscribeRemovesTheSubscription()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return null;
            Do("click MainInterface/ModeMenu/Subscriptions");
            yield return null;
            const string list = "MainInterface/Subscriptions/List/";
            Assert.AreEqual("Frontier", TextAt(list + "Slot1/Name"));
            Assert.AreEqual("Atmosphere", TextAt(list + "Slot2/Name"));
            // With two subscriptions, the third slot is empty and its unsubscribe button is
            // expected to be disabled.
            Assert.IsFalse(Interactable(list + "Slot3/UnsubscribeButton"));

            ISubscriptionData heard = null;
            Object.FindObjectOfType<SubscriptionsView>().Unsubscribe += subscription => heard = subscription;
            Do("click " + list + "Slot1/UnsubscribeButton");
            Assert.AreEqual("Atmosphere", TextAt(list + "Slot1/Name"));
            // After removal the list is expected to close up: Atmosphere moves to slot 1, and
            // Frontier is reported to the event with AppID 0.
            Assert.AreEqual("", TextAt(list + "Slot2/Name"));
            Assert.AreEqual(0, heard.AppID);
        }

        [UnityTest]
        public IEnumerator FeedbackIsSubmittedAndAnEmptyOneRefused()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return null;
            const string feedback = "MainInterface/Feedback/";
            Do("click MainInterface/ModeMenu/Feedback", "type " + feedback + "TitleField Hello",
                "type " + feedback + "DescriptionField Nice hub", "click " + feedback + "SubmitFeedbackButton");
            Assert.AreEqual("Submitting Feedback", TextAt("Dialogues/Loading/Message"));
            yield return Until(() => Shown(feedback + "SuccessLabel"));
            // The title and description are expected as one tab-separated line in the data
            // folder's feedback.txt.
            StringAssert.Contains("Hello\tNice hub", File.ReadAllText(Path.Combine(TestEnvironment.Settings.DataFolder, "feedback.txt")));

            // The second submit, which the test's name calls an empty one, is expected to be
            // refused, and the loading dialogue must not stay open after the failure.
            Do("click " + feedback + "SubmitFeedbackButton");
            yield return Until(() => Shown(feedback + "FailureLabel"));
            Assert.AreEqual("Feedback Submission Failed", TextAt(feedback + "FailureLabel"));
            Assert.IsFalse(Shown("Dialogues/Loading"));
        }

        [UnityTest]
        public IEnumerator NewerHubReleaseIsToldAndTheSameOneIsNot()
        {
            StartHub();
            // With the default HubVersion the release info matches the hub, so once it has been
            // logged no notification is expected.
            yield return Until(() => File.Exists("log.txt") && File.ReadAllText("log.txt").Contains("Hub release info received"));
            Assert.IsFalse(Shown("Dialogues/Notification"));

            // The player loop is cleared and a new data folder used before the second StartHub,
            // which now reports HubVersion 1.1.0; finally puts 1.0.0 back.
            PlayerLoop.Clear();
            UseNewDataFolder();
            TestEnvironment.Settings.HubVersion = "1.1.0";
            try
            {
                StartHub();
                yield return null;
                yield return Until(() => Shown("Dialogues/Notification"));
                StringAssert.Contains("1.1.0", TextAt("Dialogues/Notification/Message"));
            }
            finally
            {
                TestEnvironment.Settings.HubVersion = "1.0.0";
            }
        }

        [UnityTest]
        public IEnumerator ConfirmationDialogueAnswersNoAndYes()
        {
            StartHub();
            yield return null;
            bool? answer = null;
            // A nullable starting at null shows whether the callback ran at all, as well as which
            // answer it gave.
            Singleton<UIServices>.Instance.ConfirmationDialogue.Show("Proceed?", yes => answer = yes);
            Assert.AreEqual("Proceed?", TextAt("Dialogues/Confirmation/Message"));
            Do("click Dialogues/Confirmation/NoButton");
            Assert.AreEqual(false, answer);
            Assert.IsFalse(Shown("Dialogues/Confirmation"));

            Singleton<UIServices>.Instance.ConfirmationDialogue.Show("Proceed?", yes => answer = yes);
            Do("click Dialogues/Confirmation/YesButton");
            Assert.AreEqual(true, answer);
        }

        [UnityTest]
        public IEnumerator CountdownCancelsOrCalibratesTheDevice()
        {
            StartHub();
            var dialogue = Object.FindObjectOfType<AutoCalibrationDialogue>();
            bool calibrated = false;
            Singleton<InputService>.Instance.Gaze.CalibrationComplete += (s, e) => calibrated = true;
            yield return null;
            // The countdown is expected to show by itself after the first frame.
            Assert.IsTrue(Shown("Dialogues/AutoCalibration/Countdown"));
            Do("click Dialogues/AutoCalibration/Countdown/Cancel");
            Assert.IsFalse(Shown("Dialogues/AutoCalibration/Countdown"));

            // A countdown of 0.1 left to run out is expected to open the calibration tool behind a
            // loading dialogue, calibrate the device and leave the gaze pointer locked.
            dialogue.Show(0.1f);
            yield return Until(() => Shown("Dialogues/Loading"));
            Assert.AreEqual("Loading Calibration Tool", TextAt("Dialogues/Loading/Message"));
            yield return Until(() => !Shown("Dialogues/Loading"));
            Assert.IsTrue(calibrated);
            Assert.IsFalse(Shown("Dialogues/AutoCalibration/Countdown"));
            Assert.IsTrue(Object.FindObjectOfType<GazePointer>().IsLocked);
        }

        [UnityTest, Timeout(120000)]
        public IEnumerator TextReaderPagesByButtonAndArrowKey()
        {
            StartHub();
            var reader = Object.FindObjectOfType<TextReaderDialogue>();
            yield return null;
            // In the page area's current size, 2000 characters are expected to fill four pages.
            reader.Show(new string('a', 2000));
            Assert.AreEqual("1/4", TextAt("Dialogues/TextReader/PageNumber"));
            Do("click Dialogues/TextReader/NextPageButton");
            Assert.AreEqual("2/4", TextAt("Dialogues/TextReader/PageNumber"));

            // Holding the right arrow across two frames must turn only one page, from 2 to 3.
            UnityEngine.Input.SetKey(KeyCode.RightArrow, true);
            yield return null;
            yield return null;
            Assert.AreEqual("3/4", TextAt("Dialogues/TextReader/PageNumber"));

            reader.Show("A short text");
            Assert.AreEqual("1/1", TextAt("Dialogues/TextReader/PageNumber"));
            Assert.AreEqual("A short text", TextAt("Dialogues/TextReader/Page"));

            // A zero-size page area checks that showing text before layout still gives one page,
            // not none and not an error.
            GameObject.Find("Dialogues/TextReader/Page").GetComponent<RectTransform>().rect = new Rect(0, 0, 0, 0);
            reader.Show("Before layout");
            Assert.AreEqual("1/1", TextAt("Dialogues/TextReader/PageNumber"));
            Do("click Dialogues/TextReader/CloseButton");
            Assert.IsFalse(Shown("Dialogues/TextReader"));
        }
    }
}
