/*
 * Empty services section; AppConfig holds it without change notification.
 */
namespace Mobile.Common.Model.Config
{
    public class ServiceConfig
    {

    }
}
