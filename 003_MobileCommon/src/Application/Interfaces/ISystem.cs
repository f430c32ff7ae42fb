/*
 * Platform actions: place a phone call to a number, or open a URL.
 */
namespace Mobile.Common.Application.Interfaces
{
    public interface ISystem
    {
        void CallPhone(string phoneNumber);
        void OpenLink(string url);
    }
}
