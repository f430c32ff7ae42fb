/*
 * Wraps a value that starts as a new default T and announces each real replacement.
 */
using System;

namespace Mobile.Common.Model
{
    public class ModelValue<T>
    {
        public event EventHandler<T> OnUpdated;

        public ModelValue()
        {
            // For reference types, T needs a public parameterless constructor, or
            // Activator.CreateInstance throws.
            _value = (T)Activator.CreateInstance(typeof(T));
        }

        private T _value;

        public T Value
        {
            get { return _value; }
            set
            {
                // Null and Equals-equal values are ignored; a real change raises this wrapper's
                // event first, then the type-wide ModelNotifier event.
                if (value != null && !value.Equals(_value))
                {
                    _value = value;
                    OnUpdated?.Invoke(this, _value);
                    var notifier = _value as ModelNotifier<T>;
                    notifier?.FireOnUpdated(_value);
                }
            }
        }
    }
}
