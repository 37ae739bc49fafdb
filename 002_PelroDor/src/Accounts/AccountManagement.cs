/*
 * Keeps the account alive inside a Unity scene. It loads a saved user on Awake, signs in, up and
 * out through REST calls, and refreshes the access token from Update once the stored expiry has
 * passed. Responses arrive as boxed objects in callbacks. The sign-in and refresh handlers copy
 * the tokens onto currentUser and save it to the userData file. Every method shares currentUser,
 * which Awake must set first, since only the per-frame refresh checks it for null. State changes
 * go out through UserStateChanged, and any change the user object reports is written back to disk.
 */
using System;
using UnityEngine;
using PelroDor.REST;
using PelroDor.REST.Functions;
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using TelemetryEvents = PelroDor.Services.Telemetry.Events;


namespace PelroDor.Accounts
{
    public class AccountManagement : MonoBehaviour, IUserDataObserver
    {
        /// <summary>
        /// Relative path used by LoadUser, SaveUser and the delete on sign-out, so it resolves
        /// against the process working directory.
        /// </summary>
        private const string UserDataLocation = "userData";
        private User currentUser;

        public event EventHandler<UserStateChangedEventArgs> UserStateChanged;

        public User CurrentUser
        {
            get { return currentUser; }
            private set { currentUser = value; }
        }
              
        /// <summary>
        /// Set when a refresh request is sent and cleared when OnRefreshResponseReceived runs, so
        /// Update does not send a new request every frame while one is pending.
        /// </summary>
        private bool refreshInProgress;

        /// <summary>
        /// Looked up through the singleton on each access rather than cached.
        /// </summary>
        private static Services.Telemetry.ITelemetry _telemetry => Singleton<Services.Telemetry.TelemetryService>.
            Instance.
            Telemetry;

        protected void Awake()
        {
            currentUser = User.LoadUser(UserDataLocation);
            // Registering as observer makes NotifyUserDataChanged save the user whenever the user
            // object reports a change.
            currentUser.Attach(this);
        }

        protected void Update()
        {
            UpdateTokenRefresh();
        }

        /// <summary>
        /// A missing user, a state other than SignedIn, or a pending request each skip the expiry
        /// check, so signed-out users never send refresh requests.
        /// </summary>
        private void UpdateTokenRefresh()
        {
            if(currentUser == null) return;
            if(currentUser.CurrentState != UserState.SignedIn) return;
            if(refreshInProgress) return;
            if (IsRefreshRequired())
            {
                RefreshToken(OnRefreshResponseReceived);
                refreshInProgress = true;
            }          
        }
        public string GetAccessToken()
        {
            return currentUser.AccessToken;
        }
        public UserState GetUserState()
        {
            return currentUser.CurrentState;
        }

        public string GetUsername()
        {
            return currentUser.Username;
        }
        public string GetEmailAddress()
        {
            return currentUser.Email;
        }

        public void SignIn(string username, string password, Action<object> callback)
        {
            _telemetry.LogEvent(new TelemetryEvents.UserSignInEvent());

            // Appends the internal handler to the caller's delegate. The caller's callback
            // therefore runs first and sees the response before currentUser is updated and the
            // state becomes SignedIn. A null callback leaves only the internal handler.
            callback += OnSignInResponseReceived;

            SignInRequest signInRequest = new SignInRequest();
            signInRequest.username = username;
            signInRequest.password = password;

            // Stored before the server answers, so the username stays set even when sign-in fails.
            currentUser.Username = username;

            SignInREST.Invoke(signInRequest, (boxedResponseData) =>
            {
                // A response of any other type becomes null and is passed on as null, which
                // OnSignInResponseReceived ignores.
                SignInResponse signInResponse = boxedResponseData as SignInResponse;
                callback(signInResponse);
            });
        }
        public void SignUp(string email, string password, Action<object> callback)
        {
            _telemetry.LogEvent(new TelemetryEvents.UserSignUpEvent());

            SignUpRequest request = new SignUpRequest()
            {
                Email = email,
                Password = password
            };

            // The caller gets the raw response; sign-up changes neither currentUser nor the state.
            SignUpREST.Invoke(request, callback);
        }
        public bool IsRefreshRequired()
        {
            // Compares against local time, the same clock the handlers use to write the expiry.
            // For example, an expiry of 10:00:00 with the clock at 10:00:01 returns true.
            bool requiresRefresh = currentUser.AccessTokenExpiry < DateTime.Now;
            if (requiresRefresh)
            {
                Debug.Log("Token has expired");
            }
            return requiresRefresh;
        }
        /// <summary>
        /// Only OnRefreshResponseReceived, the handler UpdateTokenRefresh passes, copies new tokens
        /// onto currentUser. Any other callback gets the response without the stored tokens being
        /// touched here.
        /// </summary>
        public void RefreshToken(Action<object> callback)
        {
            RefreshRequest request = new RefreshRequest()
            {
                refreshToken = currentUser.RefreshToken,
                username = currentUser.Username
            };

            RefreshREST.Invoke(request, callback);

        }
        public void SignOut()
        {
            _telemetry.LogEvent(new TelemetryEvents.UserSignOutEvent());

            // Listeners hear about the sign-out before the saved file is removed. File.Delete does
            // not throw when the file is already absent.
            SetUserState(UserState.SignedOut);
            System.IO.File.Delete(UserDataLocation);
        }


        /// <summary>
        /// Each state change in this class goes through here, so UserStateChanged is raised for it.
        /// </summary>
        private void SetUserState(UserState userState)
        {
            currentUser.CurrentState = userState;
            OnUserStateChanged();
        }

        #region REST Callback Receivers

        private void OnRefreshResponseReceived(object boxedResponse)
        {
            // Cleared first, so every outcome, including null and failed responses, lets a later
            // frame try again.
            refreshInProgress = false;
            if (boxedResponse == null)
            {
                print("Refresh Response is null");
                return;
            }

            RefreshResponse response = boxedResponse as RefreshResponse;
            Debug.Log("Refresh Response Received - " + response.success.ToString());
            // On failure the expiry stays in the past, so the next Update sends another request.
            if (response.success == false)
            {
                return;
            }
            currentUser.AccessToken = response.accessToken;
            // The expiry is set 60 seconds short of the server lifetime so that refresh starts
            // early. With expiresIn 3600 at 12:00:00, the expiry is 12:59:00. The refresh token is
            // kept as it is.
            currentUser.AccessTokenExpiry = DateTime.Now.AddSeconds(response.expiresIn - 60);          
            currentUser.IDToken = response.idToken;
            currentUser.SaveUser(UserDataLocation);
        }

        private void OnSignInResponseReceived(object boxedResponse)
        {
            // A null argument, or an argument of another type, stops here and changes nothing.
            SignInResponse response = boxedResponse as SignInResponse;
            if (response == null) return;

            if (response.success)
            {
                currentUser.Email = response.email;
                currentUser.AccessToken = response.accessToken;
                currentUser.RefreshToken = response.refreshToken;
                currentUser.IDToken = response.idToken;
                currentUser.AccessTokenExpiry = DateTime.Now.AddSeconds(response.expiration - 60);
                // The state is set before saving, so UserStateChanged listeners run before the
                // file is written.
                SetUserState(UserState.SignedIn);
                currentUser.SaveUser(UserDataLocation);
            }
        }

        #endregion

        #region Event Notifiers

        private void OnUserStateChanged()
        {
            // No subscribers means no event.
            if (UserStateChanged != null)
            {
                UserStateChanged(this, new UserStateChangedEventArgs(currentUser.CurrentState));
            }
        }

        #endregion

        /// <summary>
        /// The argument is ignored; the whole currentUser is saved on each reported change.
        /// </summary>
        public void NotifyUserDataChanged(IUserData userData)
        {
            currentUser.SaveUser(UserDataLocation);
        }
    }
    /// <summary>
    /// Carries the state that was reached, read from currentUser when the event fires.
    /// </summary>
    public class UserStateChangedEventArgs : EventArgs
    {
        public UserState state;

        public UserStateChangedEventArgs(UserState state)
        {
            this.state = state;
        }
    }
}
