/*
 * Deployment environment kinds; Undefined is 0 and therefore the default, followed by Developer
 * through Production.
 */
using Mobile.Common.Services.Sockets;
using Mobile.Common.Utils;

namespace Mobile.Common.Model.Config.Environment
{
    public enum EnvironmentType
    {
        Undefined,
        Developer,
        Testing,
        PrePoduction,
        Production
    }
}
