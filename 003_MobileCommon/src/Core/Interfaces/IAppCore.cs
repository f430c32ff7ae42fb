/*
 * Core application contract: Create receives the application, the native component provider and
 * the controller mediator. The properties expose the application, scene, dialog, services and
 * native components, and three events report foreground, background and inactivity changes.
 */
using System;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Framework.Interfaces;

namespace Mobile.Common.Core.Interfaces
{
    public interface IAppCore
    {
        void Create(IApplication application, INativeComponentProvider nativeComponentProvider, IControllerMediator mediator);

        IApplication Application { get; }
        IScene Scene { get; }
        IDialog Dialog { get; }
        /// <summary>
        /// The name is qualified because `using System;` brings System.IServiceProvider into scope,
        /// which would otherwise shadow this interface.
        /// </summary>
        Services.IServiceProvider Services { get; }
        INativeComponentProvider NativeComponents { get; }

        event EventHandler OnAppEnteredForeground;
        event EventHandler OnAppEnteredBackground;
        event EventHandler OnUserInactivityDetected;
    }
}
