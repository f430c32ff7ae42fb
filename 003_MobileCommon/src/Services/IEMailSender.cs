/*
 * Sends an email and returns a bool; the subject and attachments are optional and default to null.
 */
namespace Mobile.Common.Services
{
    public interface IEMailSender
    {
        bool SendEMail(string emailTarget, string sText, string sSubject = null, string[] attachments = null);
    }

}
