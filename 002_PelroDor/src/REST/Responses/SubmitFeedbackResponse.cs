/*
 * Feedback reply: a success flag and a message.
 */
using Beebyte.Obfuscator;
namespace PelroDor.REST.Responses {
    [Skip]
    public class SubmitFeedbackResponse {

        public bool success;
        public string message;

    }
}
