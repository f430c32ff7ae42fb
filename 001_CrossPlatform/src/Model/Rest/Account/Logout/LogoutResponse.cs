/*
 * Reply of the logout request; it adds no fields to RestResponse.
 */
using Mobile.Common.Model.Rest;

namespace BLEApp.CrossPlatform.Model.Rest.Account.Logout
{
    public class LogoutResponse : RestResponse
    {
    }
}
