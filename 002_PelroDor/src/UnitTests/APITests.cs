/*
 * Play-mode tests that call REST functions through the RESTService singleton and check the
 * responses. Each test loads the function list asset, constructs the service and waits one frame.
 * It then invokes a REST function and yields every frame until its callback sets a flag; the
 * asserts run inside that callback. One test instead points the service at a local listener that
 * answers with an error page, to check that failures reach the callback as null and that the call
 * still works a second time.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PelroDor.REST;
using PelroDor.REST.Functions;
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using NUnit.Framework;
using UnityEngine.TestTools;
using UnityEngine;

namespace PelroDor.UnitTests
{
    public class APITests : MonoBehaviour
    {
        [UnityTest]
        public IEnumerator SignInRequest()
        {
            var _ = new GameObject();
            // The asset is a RESTFunctionList, the same type built by hand further down with a
            // name and URL per function.
            var restFunctions = Resources.Load<PelroDor.REST.RESTFunctionList>("Data/RESTFunctions/RESTFunctions");
            var service = Singleton<RESTService>.Instance;
            service.Construct(restFunctions);


            yield return null;


            // Captured by the callback; the loop below yields until it is set, so the test ends
            // only once a response or null arrives.
            bool responseReceived = false;

            // Signs in with fixed test credentials and passes only if the response reports
            // success.
            var request = new SignInRequest {username = "TestAccount", password = "<test-password>"};
            SignInREST.Invoke(request, (boxedResponse) =>
            {
                responseReceived = true;
                var response = boxedResponse as SignInResponse;

                //Check for expected variables existing on response object.
                Assert.IsTrue(response.success, "Sign In Attempt Success: {0}", response.success);
            });

            // Without this loop the coroutine would finish before the callback and its asserts
            // ran.
            while (!responseReceived)
            {
                yield return null;
            }
        }

        [UnityTest]
        public IEnumerator GetLicensedApplicationsRequest()
        {
            var _ = new GameObject();
            var restFunctions = Resources.Load<PelroDor.REST.RESTFunctionList>("Data/RESTFunctions/RESTFunctions");
            var service = Singleton<RESTService>.Instance;
            service.Construct(restFunctions);


            yield return null;


            bool responseReceived = false;

            GetLicensedApplicationsREST.Invoke(new GetLicensedApplicationsRequest { username = "TestAccount" },
                (boxedResponse) =>
                {
                    responseReceived = true;
                    var response = boxedResponse as GetLicensedApplicationsResponse;

                    //Check for expected variables existing on response object.
                    Assert.IsTrue(response.success, "API Returned Success=False");
                    // The test account must hold at least one licence for this to pass.
                    Assert.IsTrue(response.applications.Length > 0, "Returned zero licensed applications for test account");
                });

            while (!responseReceived)
            {
                yield return null;
            }
        }

        [UnityTest]
        public IEnumerator GetHubReleaseInfoRequest()
        {
            var _ = new GameObject();
            var restFunctions = Resources.Load<PelroDor.REST.RESTFunctionList>("Data/RESTFunctions/RESTFunctions");
            var service = Singleton<RESTService>.Instance;
            service.Construct(restFunctions);


            yield return null;

            bool responseReceived = false;

            // This function takes no request object, only the callback.
            GetHubReleaseInfoREST.Invoke((boxedResponse) =>
            {
                // The flag is set first, so a null response (a failed call) still ends the wait
                // loop below.
                responseReceived = true;
                Assert.IsTrue(boxedResponse != null, "Response is null");

                var response = boxedResponse as GetHubReleaseInfoResponse;

                // The call must return a non-empty URL and version and an empty message.
                Assert.IsTrue(response.URL != "", "URL string was empty");
                Assert.IsTrue(response.version != "", "Version string was empty");
                Assert.IsTrue(response.message == "", "Message was not empty");
            });

            while (!responseReceived)
            {
                yield return null;
            }
        }

        [UnityTest]
        public IEnumerator ErrorPageAnswersNullAndTheRequestCanBeMadeAgain()
        {
            // Binding to port 0 makes the OS pick a free port; the listener is stopped right away
            // so HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // The port is read from the bound endpoint and built into the URL prefix that
            // HttpListener requires, ending in a slash.
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            // The using block stops the listener when the test ends.
            using (var errorPage = new HttpListener())
            {
                errorPage.Prefixes.Add(url);
                errorPage.Start();
                var _ = new GameObject();
                // The service gets a list with only GetHubReleaseInfo, aimed at the local
                // listener.
                Singleton<RESTService>.Instance.Construct(new RESTFunctionList { functions = new[] { new RESTFunctionList.FunctionData { name = "GetHubReleaseInfo", url = url } } });
                yield return null;

                // Two rounds: the second shows the service can make the same call again after a
                // failed one.
                for (int i = 0; i < 2; i++)
                {
                    bool responseReceived = false;
                    GetHubReleaseInfoREST.Invoke(boxedResponse =>
                    {
                        responseReceived = true;
                        Assert.IsNull(boxedResponse);
                    });
                    // Waits for the request to arrive before answering, so the reply is sent only
                    // once the call is actually in flight.
                    var context = errorPage.GetContextAsync();
                    while (!context.IsCompleted)
                    {
                        yield return null;
                    }
                    // A 502 with an HTML body; the callback must then get null, not a parsed
                    // response.
                    context.Result.Response.StatusCode = 502;
                    context.Result.Response.Close(Encoding.UTF8.GetBytes("<html><body>Bad Gateway</body></html>"), false);
                    while (!responseReceived)
                    {
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern with an empty request; it only checks that some response arrives.
        /// </summary>
        public IEnumerator GetStoreListingsRequest()
        {
            var _ = new GameObject();
            var restFunctions = Resources.Load<PelroDor.REST.RESTFunctionList>("Data/RESTFunctions/RESTFunctions");
            var service = Singleton<RESTService>.Instance;
            service.Construct(restFunctions);


            yield return null;

            var request = new GetStoreListingsRequest();

            bool responseReceived = false;

            GetStoreListingsREST.Invoke(request, (boxedResponse) =>
             {
                 responseReceived = true;
                 Assert.IsTrue(boxedResponse != null, "Response is null");
             });

            while (!responseReceived)
            {
                yield return null;
            }
        }

        public IEnumerator RefreshRequest()
        {
            var _ = new GameObject();
            var restFunctions = Resources.Load<PelroDor.REST.RESTFunctionList>("Data/RESTFunctions/RESTFunctions");
            var service = Singleton<RESTService>.Instance;
            service.Construct(restFunctions);


            yield return null;

            // Sends an empty refresh token and expects success with non-empty tokens back.
            var request = new RefreshRequest();
            request.username = "TestAccount";
            request.refreshToken = "";

            bool responseReceived = false;

            RefreshREST.Invoke(request, (boxedResponse) =>
            {
                responseReceived = true;
                Assert.IsTrue(boxedResponse != null, "Response is null");

                var response = boxedResponse as RefreshResponse;

                Assert.IsTrue(response.success, "Request returned false");
                Assert.IsTrue(response.idToken != "", "IDToken is null");
                Assert.IsTrue(response.accessToken != "", "AccessToken is null");
            });

            while (!responseReceived)
            {
                yield return null;
            }
        }

        [UnityTest]
        public IEnumerator SubmitFeedbackRequest()
        {
            var _ = new GameObject();
            var restFunctions = Resources.Load<PelroDor.REST.RESTFunctionList>("Data/RESTFunctions/RESTFunctions");
            var service = Singleton<RESTService>.Instance;
            service.Construct(restFunctions);


            yield return null;

            var request = new SubmitFeedbackRequest()
            {
                username = "TestAccount",
                accessToken = ""
            };

            // Putting the current time in the body makes each submitted feedback distinct.
            request.feedbackBody = "Unit Test: " + System.DateTime.Now.ToString();
            request.feedbackSubject = "";

            bool responseReceived = false;

            SubmitFeedbackREST.Invoke(request, (boxedResponse) =>
             {
                 responseReceived = true;
                 Assert.IsTrue(boxedResponse != null, "Response is null");

                 var response = boxedResponse as SubmitFeedbackResponse;

                 Assert.IsTrue(response.success, "Request returned false");
             });

            while (!responseReceived)
            {
                yield return null;
            }
        }

    }
}
