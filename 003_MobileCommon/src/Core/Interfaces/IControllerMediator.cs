/*
 * Controller contract with two asynchronous entry points, LaunchApp and StartApp.
 */
using System.Threading.Tasks;

namespace Mobile.Common.Core.Interfaces
{
    public interface IControllerMediator
    {
        Task LaunchApp();
        Task StartApp();
    }
}
