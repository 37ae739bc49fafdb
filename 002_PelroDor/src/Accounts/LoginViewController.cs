/*
 * Sends the form's username and password to the account service to sign in or sign up, chosen by
 * the pressed button's GameObject name, and shows the outcome in a success or failure label for
 * three seconds. The view hides itself in Start. Only a successful sign-in hides it again, so
 * after a sign-up the user stays on the form to sign in.
 */
using System;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.UI;
using UnityEngine.UI;

namespace PelroDor.Accounts
{
    /// <summary>
    /// Sign-in and sign-up form; it hides itself once the user is signed in.
    /// </summary>
    public class LoginViewController : ViewController
    {
        public FieldView UsernameField;
        public FieldView PasswordField;

        public Text SuccessLabel;
        public Text FailureLabel;

        private AccountManagement Accounts => Singleton<AccountService>.Instance.Accounts;

        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        protected override void OnButtonPressed(object sender, EventArgs e)
        {
            // Button names other than these two are ignored.
            switch ((sender as ButtonView).name)
            {
                case "SignInButton":
                    Accounts.SignIn(UsernameField.Text, PasswordField.Text, OnSignInResponseReceived);
                    break;
                case "SignUpButton":
                    Accounts.SignUp(UsernameField.Text, PasswordField.Text, OnSignUpResponseReceived);
                    break;
            }
        }

        private void OnSignInResponseReceived(object boxedResponse)
        {
            var response = boxedResponse as SignInResponse;
            // A response of another type or none at all counts as failure, so TellOutcome gets
            // null and shows the no-connection text.
            TellOutcome("Sign In", response, response != null && response.success);
            if (response != null && response.success)
            {
                Hide();
            }
        }

        private void OnSignUpResponseReceived(object boxedResponse)
        {
            var response = boxedResponse as SignUpResponse;
            TellOutcome("Sign Up", response, response != null && response.success);
        }

        /// <summary>
        /// No answer is told as no connection, a refusal as a plain failure, each for 3 seconds.
        /// </summary>
        private void TellOutcome(string action, object response, bool success)
        {
            // The no-connection text always goes to the failure label, because success is false
            // whenever response is null.
            Text label = success ? SuccessLabel : FailureLabel;
            if (response == null)
            {
                label.text = action + " Failed. Internet required.";
            }
            else
            {
                label.text = action + (success ? " Succeeded" : " Failed");
            }
            StartCoroutine(ShowElementForDuration(label.gameObject, 3f));
        }
    }
}
