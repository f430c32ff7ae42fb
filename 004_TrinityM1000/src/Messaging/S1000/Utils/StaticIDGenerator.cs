/*
 * Hands out process-wide IDs for commands and events from two separate counters.
 * Interlocked.Increment gives concurrent callers distinct values, and each sequence starts at 1.
 */
using System;
using System.Threading;

namespace LORVEVIK.Embedded.Messaging.S1000.Utils
{
    public static class StaticIDGenerator
    {
        private static long lastCommandId = 0;
        private static long lastEventId = 0;

        public static UInt64 GenNextCommandID()
        {
            return (UInt64)Interlocked.Increment(ref lastCommandId);
        }

        public static UInt64 GenNextEventID()
        {
            return (UInt64)Interlocked.Increment(ref lastEventId);
        }
    }
}
