// Stands in for every Android screen (the activities, fragments and overlays of 002_BLEAppDroid that implement the
// view interfaces of 001): one generic view for whichever view interface the scene is asked for. It keeps the values
// set on its properties, records the calls made to its methods, and lets a caller raise the interface's events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace BLEApp.Platform
{
    public class PlatformView : DispatchProxy
    {
        public class Call
        {
            public string Name { get; set; }
            public object[] Arguments { get; set; }
        }

        private readonly object _lock = new object();
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly Dictionary<string, Delegate> _events = new Dictionary<string, Delegate>();
        private readonly List<Call> _calls = new List<Call>();

        // The view interface this view stands for
        public Type Interface { get; private set; }

        public static object Create(Type viewInterface)
        {
            var view = (PlatformView)Create(viewInterface, typeof(PlatformView));
            view.Interface = viewInterface;

            return view;
        }

        // The generic view behind a view the scene handed out
        public static PlatformView Of(object view) => (PlatformView)view;

        public List<Call> Calls
        {
            get
            {
                lock (_lock)
                {
                    return _calls.ToList();
                }
            }
        }

        public List<Call> CallsOf(string name) => Calls.Where(call => call.Name == name).ToList();

        public T Get<T>(string property)
        {
            lock (_lock)
            {
                return _properties.TryGetValue(property, out var value) ? (T)value : default(T);
            }
        }

        public void Set(string property, object value)
        {
            lock (_lock)
            {
                _properties[property] = value;
            }
        }

        public bool HasHandlers(string eventName)
        {
            lock (_lock)
            {
                return _events.ContainsKey(eventName);
            }
        }

        // Raises the event on the calling thread, as the screen does on the UI thread: EventHandler gets
        // EventArgs.Empty when no argument is given, EventHandler<T> gets the argument
        public void Raise(string eventName, object argument = null)
        {
            if (!Interface.GetInterfaces().Prepend(Interface).Any(type => type.GetEvent(eventName) != null))
            {
                throw new ArgumentException(Interface.Name + " has no event " + eventName);
            }

            Delegate handlers;

            lock (_lock)
            {
                _events.TryGetValue(eventName, out handlers);
            }

            if (handlers == null)
            {
                return;
            }

            if (handlers is EventHandler eventHandler)
            {
                eventHandler(this, (EventArgs)argument ?? EventArgs.Empty);
                return;
            }

            try
            {
                handlers.DynamicInvoke(this, argument);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        public override string ToString() => Interface?.Name ?? base.ToString();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            string name = targetMethod.Name;

            if (targetMethod.IsSpecialName && name.StartsWith("get_"))
            {
                lock (_lock)
                {
                    return _properties.TryGetValue(name.Substring(4), out var value) ? value : DefaultOf(targetMethod.ReturnType);
                }
            }

            if (targetMethod.IsSpecialName && name.StartsWith("set_"))
            {
                Set(name.Substring(4), args[0]);

                return null;
            }

            if (targetMethod.IsSpecialName && name.StartsWith("add_"))
            {
                AddHandler(name.Substring(4), (Delegate)args[0]);

                return null;
            }

            if (targetMethod.IsSpecialName && name.StartsWith("remove_"))
            {
                lock (_lock)
                {
                    string eventName = name.Substring(7);
                    _events.TryGetValue(eventName, out var handlers);
                    handlers = Delegate.Remove(handlers, (Delegate)args[0]);

                    if (handlers == null)
                    {
                        _events.Remove(eventName);
                    }
                    else
                    {
                        _events[eventName] = handlers;
                    }
                }

                return null;
            }

            lock (_lock)
            {
                _calls.Add(new Call { Name = name, Arguments = args });
            }

            return DefaultOf(targetMethod.ReturnType);
        }

        // A handler already subscribed is not added again: a controller resubscribes on OnViewRestored to the view
        // it already listens to, and the restored screen delivers each event once
        private void AddHandler(string eventName, Delegate handler)
        {
            lock (_lock)
            {
                _events.TryGetValue(eventName, out var handlers);

                if (handlers == null || !handlers.GetInvocationList().Contains(handler))
                {
                    _events[eventName] = Delegate.Combine(handlers, handler);
                }
            }
        }

        private static object DefaultOf(Type type)
        {
            if (type == typeof(void))
            {
                return null;
            }

            if (type == typeof(Task))
            {
                return Task.CompletedTask;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var result = type.GetGenericArguments()[0];

                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result).Invoke(null, new[] { DefaultOf(result) });
            }

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
