/*
 * Service lifecycle contract with Start, Stop and Resume.
 */
namespace Mobile.Common.Services
{
    public interface IService
    {
        void Start();
        void Stop();
        void Resume();
    }
}
