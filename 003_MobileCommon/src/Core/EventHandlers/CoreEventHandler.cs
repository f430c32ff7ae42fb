/*
 * Adapts a .NET event to a callback with no argument or one typed argument that always runs on the
 * UI thread through AppCore.Instance.Application.RunOnUIThread. The constructor passes the private
 * OnEventHandler to the sender delegate, which attaches it to the event, so the wrapper is live as
 * soon as it is built.
 */
using System;

namespace Mobile.Common.Core.EventHandlers
{
    public class CoreEventHandler
    {
        private Action _receiver;
        private Action<EventHandler> _sender;

        protected CoreEventHandler()
        {

        }

        public CoreEventHandler(Action<EventHandler> sender, Action receiver)
        {
            _sender   = sender;
            _receiver = receiver;

            sender(OnEventHandler);
        }

        private void OnEventHandler(object sender, EventArgs e)
        {
            AppCore.Instance.Application.RunOnUIThread(() => _receiver?.Invoke());
        }

        /// <summary>
        /// Attaching again while already attached adds a second subscription, so the receiver then
        /// runs twice per event.
        /// </summary>
        public virtual void Subscribe()
        {
            if (_sender != null && _receiver != null)
                _sender(OnEventHandler);
        }

        /// <summary>
        /// Only clears the delegates; OnEventHandler stays attached, but with _receiver null the
        /// invoke does nothing and Subscribe can no longer reattach.
        /// </summary>
        public virtual void Unsubscribe()
        {
            _sender   = null;
            _receiver = null;
        }
    }

    public class CoreEventHandler<T> : CoreEventHandler
    {
        private Action<T> _receiver;
        private Action<EventHandler<T>> _sender;

        /// <summary>
        /// Uses the protected base constructor, so the base fields stay null and only these typed
        /// fields are used.
        /// </summary>
        public CoreEventHandler(Action<EventHandler<T>> sender, Action<T> receiver)
        {
            _sender   = sender;
            _receiver = receiver;

            sender(OnEventHandler);
        }

        private void OnEventHandler(object sender, T parameter)
        {
            AppCore.Instance.Application.RunOnUIThread(() => _receiver?.Invoke(parameter));
        }

        public override void Subscribe()
        {
            if (_sender != null && _receiver != null)
                _sender(OnEventHandler);
        }

        public override void Unsubscribe()
        {
            _sender = null;
            _receiver = null;
        }
    }
}
