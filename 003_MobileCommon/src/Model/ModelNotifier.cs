/*
 * Per-type static update event: FireOnUpdated on any instance reaches every handler subscribed for
 * that T.
 */
using System;

namespace Mobile.Common.Model
{
    public abstract class ModelNotifier<T>
    {
        public void FireOnUpdated(T value)
        {
            OnUpdated?.Invoke(this, value);
        }

        public static event EventHandler<T> OnUpdated;
    }
}
