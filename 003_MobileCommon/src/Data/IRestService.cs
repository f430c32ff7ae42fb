/*
 * Executes a RestRequest asynchronously and returns its result as the type T chosen by the caller.
 */
using System.Threading.Tasks;
using Mobile.Common.Model.Rest;

namespace Mobile.Common.Data
{
    public interface IRestService
    {
        Task<T> ExecuteAsync<T>(RestRequest request);
	}
}
