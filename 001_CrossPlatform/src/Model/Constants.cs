/*
 * String constants for building HTTP requests: a base domain, plus header names and the values
 * paired with them, such as the form-encoded and JSON content types.
 */
namespace BLEApp.CrossPlatform.Model
{
    public static class Constants
    {
		public const string LORVEVIK_MAIN_DOMAIN = "http://alpha.controls.example/";

		// Http request information
		public const string CONTENT_TYPE = "Content-Type";
		public const string APP_URL_ENCODED = "application/x-www-form-urlencoded";
		public const string ACCEPT = "Accept";
		public const string APP_JSON = "application/json";
		public const string USER_AGENT = "User-Agent";
		public const string ASIHTTP_REQUEST = "ASIHTTPRequest";
		public const string AUTHORIZATION = "Authorization";

	}
}
