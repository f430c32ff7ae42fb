namespace Mobile.Common.Application.Interfaces
{
    /// <summary>
    /// What a dialog shows and which results its buttons give. The platform keeps each shown dialog under its
    /// DialogParams object (compared by reference) to update or dismiss it.
    /// </summary>
    public class DialogParams
    {
        /// <summary>
        /// NONE is the zero value, so a dialog whose Icon is never set shows no icon.
        /// </summary>
        public enum DialogIcon
        {
            NONE,
            INFO,
            ALERT,
            CAUTION
        }

        public string Title { get; set; }
        public string Message { get; set; }

        public DialogResult PositiveButton { get; set; }
        public DialogResult NegativeButton { get; set; }
        public DialogResult NeutralButton { get; set; }

        // Touching outside the dialog (or Back) closes it
        public bool ActiveBackground { get; set; } = true;
        public bool ShowLoading { get; set; }
        public DialogIcon Icon { get; set; }
    }
}
