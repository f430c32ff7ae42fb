/*
 * How a login identifies the user; Username is the default 0.
 */
namespace BLEApp.CrossPlatform.Model.Rest.Account.Login
{
    public enum IdentifierMode {
        Username = 0,
        Email,
        AccountNumber,
        Anonymous
    }
}
