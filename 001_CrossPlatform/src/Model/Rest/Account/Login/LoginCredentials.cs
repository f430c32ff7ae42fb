/*
 * What the user enters to log in; LoginRequest sends it as form fields.
 */
namespace BLEApp.CrossPlatform.Model.Rest.Account.Login
{
    public class LoginCredentials
    {
        public IdentifierMode Mode { get; set; }
        public string Identifier { get; set; }
        public string Password { get; set; }
    }
}
