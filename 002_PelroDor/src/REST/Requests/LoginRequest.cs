/*
 * Plain holder for a user, an email and a password.
 */
namespace PelroDor.REST.Requests {
    public class LoginRequest {

        public string user;

        public string email;

        public string password;
    }
}
