/*
 * Contract with a single parameterless UpdateConfiguration method and no return value.
 */
using System;

namespace Mobile.Common.Services.Environment
{
    public interface IEnvironmentDataProvider
    {
        void UpdateConfiguration();
    }
}
