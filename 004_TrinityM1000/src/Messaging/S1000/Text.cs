namespace LORVEVIK.Embedded.Messaging.S1000
{
    /// <summary>
    /// Texts used in message descriptions.
    /// </summary>
    public static class Text
    {
        /// <summary>
        /// These are const strings, so their values are copied into callers when those are
        /// compiled.
        /// </summary>
        public const string Active = "Active";
        public const string Restored = "Restored";
    }
}
