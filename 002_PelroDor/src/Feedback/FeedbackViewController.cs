/*
 * Runs a modal form that submits a feedback title and description for the signed-in account.
 * Submit sends a REST request that carries the account's access token and username, then shows the
 * shared loading dialogue. The response handler hides that dialogue, shows a success or failure
 * label, and always clears both fields. The two fields also act as a keyboard field chain for
 * FieldNavigator: the title leads forward to the description.
 */
using System;
using PelroDor.Accounts;
using PelroDor.REST.Functions;
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using Telbetra.Input.Keyboard;
using UnityEngine.UI;

namespace PelroDor.Feedback {

    public class FeedbackViewController : ModalViewController, FieldNavigator {

        public FieldView TitleField;
        public FieldView DescriptionField;

        public Text SucessLabel;
        public Text FailureLabel;

        private GameObject mainInterface;
        private AccountManagement accounts;

        /// <summary>
        /// The account manager is taken from the account service singleton once. The view then
        /// hides itself until it is opened.
        /// </summary>
        protected override void Start() {
            base.Start();
            mainInterface = GameObject.FindGameObjectWithTag("MainInterface");
            accounts = Singleton<AccountService>.Instance.Accounts;
            gameObject.SetActive(false);
        }

        protected override void OnButtonPressed(object sender, EventArgs e) {
            string buttonName = (sender as ButtonView).name;

            if (buttonName == "SubmitFeedbackButton") {
                SubmitFeedback();
            }
        }

        /// <summary>
        /// Only the title field has a next field. Every other field returns null, which ends
        /// forward navigation.
        /// </summary>
        public InputField GetNextField(InputField currentField) {
            if (TitleField.InputField == currentField) {
                return DescriptionField.InputField;
            }
            return null;
        }

        /// <summary>
        /// Only the description field leads back, to the title. Every other field returns null.
        /// </summary>
        public InputField GetPreviousField(InputField currentField) {
            if (currentField == DescriptionField.InputField) {
                return TitleField.InputField;
            }
            return null;
        }

        /// <summary>
        /// The request is started before the loading dialogue is shown. The response callback hides
        /// that dialogue.
        /// </summary>
        private void SubmitFeedback() {
            SubmitFeedbackREST.Invoke(new SubmitFeedbackRequest {
                accessToken = accounts.GetAccessToken(),
                feedbackSubject = TitleField.Text,
                feedbackBody = DescriptionField.Text,
                username = accounts.GetUsername()
            }, OnSubmitFeedbackResponseReceived);

            Singleton<UIServices>.Instance.LoadingDialogue.Show("Submitting Feedback");
        }

        private void ClearUI() {
            TitleField.Text = "";
            DescriptionField.Text = "";
        }

        /// <summary>
        /// If the response is null or not a SubmitFeedbackResponse, the "Internet required" message
        /// is shown. A response with success set to false gets the plain failure text instead. Each
        /// label goes to ShowElementForDuration with a duration of 3.
        /// </summary>
        private void OnSubmitFeedbackResponseReceived(object boxedResponse) {
            Singleton<UIServices>.Instance.LoadingDialogue.Hide();

            SubmitFeedbackResponse response = boxedResponse as SubmitFeedbackResponse;

            if (response == null) {
                FailureLabel.text = "Feedback Submission Failed. Internet required.";
                StartCoroutine(ShowElementForDuration(FailureLabel.gameObject, 3f));
            } else if (response.success == false) {
                FailureLabel.text = "Feedback Submission Failed";
                StartCoroutine(ShowElementForDuration(FailureLabel.gameObject, 3f));
            } else {
                StartCoroutine(ShowElementForDuration(SucessLabel.gameObject, 3f));
            }

            // The fields are cleared on every outcome, including failures, so a failed submission
            // has to be typed again.
            ClearUI();
        }
    }
}
