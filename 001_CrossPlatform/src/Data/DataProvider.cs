/*
 * Exposes one shared DataProvider instance whose generic SafeExecuteAsync sends a REST request to
 * the base provider, together with an optional custom error handler.
 */
using System.Threading.Tasks;
using Mobile.Common.Data;
using Mobile.Common.Model.Rest;

namespace BLEApp.CrossPlatform.Data
{
    public class DataProvider : DataProviderBase
	{
		// singleton access
		private static readonly DataProvider _instance = new DataProvider();
		/// <summary>
		/// Created once when the class is first used. Every static provider wrapper in the app goes
		/// through this same object.
		/// </summary>
		public static DataProvider Instance => _instance;

		//safe execute async with generic type
		public new async Task<T> SafeExecuteAsync<T>(RestRequest request, bool tryGetToken = false, DataErrorHandler customErrorHandler = null)
		{
			// Hides the base method with `new`, so the override only takes effect when the call is
			// made through a DataProvider reference.
			return await base.SafeExecuteAsync<T>(request, customErrorHandler); 
		}
	}
}
