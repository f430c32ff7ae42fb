/*
 * Groups REST calls into static facades that never hold state of their own. Login, site, events
 * and firmware-info calls pass through DataProvider.Instance.SafeExecuteAsync with a class-wide
 * ErrorHandler. Logout uses no custom handler. Firmware binaries and release notes skip
 * SafeExecuteAsync and fetch the request URI directly.
 */
using System.Collections.Generic;
using BLEApp.CrossPlatform.Localization;
using BLEApp.CrossPlatform.Model.Rest;
using BLEApp.CrossPlatform.Model.Rest.Account.Events;
using BLEApp.CrossPlatform.Model.Rest.Account.Login;
using BLEApp.CrossPlatform.Model.Rest.Account.Site;
using BLEApp.CrossPlatform.Model.Rest.Firmware;
using Mobile.Common.Data;
using System.Threading.Tasks;

namespace BLEApp.CrossPlatform.Data.Provider
{
    public abstract class BrireliaDataProvider
    {
	    /// <summary>
	    /// Shared by every caller of this class's methods. Assign it before calling them, because
	    /// each call reads the value current at that moment.
	    /// </summary>
	    public static DataErrorHandler ErrorHandler
	    {
		    get; set;
	    }
		
		// Logs in the account
        public static async Task<LoginResponse> LoginAsync(LoginRequest request)
        {
            // Each method awaits the shared provider and returns the deserialized response typed
            // by the generic argument.
            return await DataProvider.Instance.SafeExecuteAsync<LoginResponse>(request, true, ErrorHandler);
        }

		// Gets the current site by current gateway address
        public static async Task<GetSiteByGatewayResponse> GetSiteByGateway(GetSiteByGatewayRequest request)
        {
            return await DataProvider.Instance.SafeExecuteAsync<GetSiteByGatewayResponse>(request, true, ErrorHandler);
        }

		// Gets the events from account
        public static async Task<IEnumerable<EventData>> GetEvents(GetEventsRequest request)
        {
            return await DataProvider.Instance.SafeExecuteAsync<IEnumerable<EventData>>(request, true, ErrorHandler);
        }
    }

    public abstract class LogoutDataProvider
	{
		// logout request 
		public static Task<Model.Rest.Account.Logout.LogoutResponse> LogoutAsync(Model.Rest.Account.Logout.LogoutRequest request)
		{
		    // Returns the task without awaiting it. No error handler is passed, so the parameter's
		    // null default applies.
		    return DataProvider.Instance.SafeExecuteAsync<Model.Rest.Account.Logout.LogoutResponse>(request);
		}
	}
	
	public abstract class FirmwareDataProvider
    {
	    /// <summary>
	    /// Separate from BrireliaDataProvider.ErrorHandler, so setting one does not affect the
	    /// other.
	    /// </summary>
	    public static DataErrorHandler ErrorHandler
	    {
		    get; set;
	    }
		
        public static async Task<IEnumerable<FirmwareInfoResponse>> GetFirmwareInfo(FirmwareInfoRequest request)
	    {
		    return await DataProvider.Instance.SafeExecuteAsync<IEnumerable<FirmwareInfoResponse>>(request, true, ErrorHandler);
	    }
	    
	    public static async Task<byte[]> GetFirmwareBinary(FirmwareBinaryRequest request)
	    {
		    // Uses the URI string only, so this download does not use the ErrorHandler set on this
		    // class.
		    return await DataProvider.Instance.GetDataAsByteArrayAsync(request.RequestUri.ToString());
	    }
	    
	    public static async Task<string> GetFirmwareReleaseNotes(FirmwareReleaseNotesRequest request)
	    {
		    // Reads the body as text from the request URI, like the binary download above, without
		    // going through SafeExecuteAsync.
		    return await DataProvider.Instance.GetDataAsStringAsync(request.RequestUri.ToString());
	    }
	}
}
