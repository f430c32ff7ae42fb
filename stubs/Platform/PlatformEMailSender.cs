// Stands in for the Android e-mail sender (IEMailSender): records each e-mail it is asked to send.
using System.Collections.Generic;
using Mobile.Common.Services;

namespace BLEApp.Platform
{
    public class PlatformEMailSender : IEMailSender
    {
        public class EMail
        {
            public string Target { get; set; }
            public string Text { get; set; }
            public string Subject { get; set; }
            public string[] Attachments { get; set; }
        }

        public List<EMail> SentEMails { get; } = new List<EMail>();

        public bool SendEMail(string emailTarget, string sText, string sSubject = null, string[] attachments = null)
        {
            SentEMails.Add(new EMail { Target = emailTarget, Text = sText, Subject = sSubject, Attachments = attachments });

            return true;
        }
    }
}
