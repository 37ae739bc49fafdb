/*
 * Feedback body: the user's token and name, plus the subject and the text.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Requests {
    [Skip]
    public class SubmitFeedbackRequest {

        public string accessToken;
        public string username;
        public string feedbackSubject;
        public string feedbackBody;

    }
}
