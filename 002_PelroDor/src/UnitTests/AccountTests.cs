/*
 * Drives the account flow through the running interface and checks both what it shows and what the
 * userData file holds. The tests cover sign-up then sign-in through the login view, a session
 * restored at start and ended by sign-out, and a short-lived access token being replaced.
 */
using System.Collections;
using System.IO;
using NUnit.Framework;
using PelroDor.Accounts;
using PelroDor.Services;
using UnityEngine;
using UnityEngine.TestTools;

namespace PelroDor.UnitTests
{
    public class AccountTests : HubTest
    {
        private static AccountManagement Accounts => Singleton<AccountService>.Instance.Accounts;

        [UnityTest]
        public IEnumerator SignUpThenSignInThroughTheLoginView()
        {
            StartHub();
            yield return null;
            // While signed out, the Feedback mode is expected to be not interactable; after
            // sign-in it becomes interactable.
            Assert.IsFalse(Interactable("MainInterface/ModeMenu/Feedback"));
            Do("click MainInterface/Library/SignedOut/SignUpButton", "type Login/UsernameField new@example.com",
                "type Login/PasswordField secret", "click Login/SignUpButton");
            yield return Until(() => Shown("Login/SuccessLabel"));
            Assert.AreEqual("Sign Up Succeeded", TextAt("Login/SuccessLabel"));

            // Only the password is retyped, so the sign-up username is reused with a wrong
            // password and the state must stay SignedOut.
            Do("type Login/PasswordField wrong", "click Login/SignInButton");
            yield return Until(() => Shown("Login/FailureLabel"));
            Assert.AreEqual("Sign In Failed", TextAt("Login/FailureLabel"));
            Assert.AreEqual(UserState.SignedOut, Accounts.GetUserState());

            Do("type Login/PasswordField secret", "click Login/SignInButton");
            yield return Until(() => Shown("MainInterface/Library/SignedIn"));
            Assert.IsFalse(Shown("Login"));
            Assert.IsFalse(Shown("MainInterface/Library/SignedOut"));
            Assert.IsTrue(Interactable("MainInterface/ModeMenu/Feedback"));
            // The file written at sign-in is read back directly to check that the signed-in state
            // was saved.
            Assert.AreEqual(UserState.SignedIn, User.LoadUser("userData").CurrentState);
        }

        [UnityTest]
        public IEnumerator SavedSessionIsRestoredAndSignOutEndsIt()
        {
            StartHub(TestEnvironment.TestAccount);
            yield return null;
            Assert.AreEqual(TestEnvironment.TestAccount, Accounts.GetUsername());
            Assert.IsTrue(Shown("MainInterface/Library/SignedIn"));

            Do("click MainInterface/Library/User/SignOutButton");
            yield return null;
            Assert.IsTrue(Shown("MainInterface/Library/SignedOut"));
            Assert.IsFalse(Interactable("MainInterface/ModeMenu/Feedback"));
            // Signing out is expected to remove the saved user file rather than store a signed-out
            // state.
            Assert.IsFalse(File.Exists("userData"));
        }

        [UnityTest]
        public IEnumerator ExpiredAccessTokenIsRefreshed()
        {
            StartHub();
            // A short expiry of 30 makes the replacement happen within the test; finally puts 3600
            // back so later tests are unaffected.
            TestEnvironment.Settings.TokenExpiration = 30;
            try
            {
                yield return null;
                Accounts.SignIn(TestEnvironment.TestAccount, TestEnvironment.TestPassword, response => { });
                yield return Until(() => Accounts.GetUserState() == UserState.SignedIn);
                string signInToken = Accounts.GetAccessToken();
                // The test waits until a new access token replaces the one from sign-in, then
                // checks that the saved file holds the new token.
                yield return Until(() => Accounts.GetAccessToken() != signInToken);
                Assert.AreEqual(Accounts.GetAccessToken(), User.LoadUser("userData").AccessToken);
            }
            finally
            {
                TestEnvironment.Settings.TokenExpiration = 3600;
            }
        }
    }
}
