namespace EVTELIO.Core.Notification
{
    /// <summary>
    /// SMTP settings read by MailCAPI.
    /// </summary>
    public class EmailAndSMSInfo
    {
        public string MailHost { get; set; }
        public string MailUserName { get; set; }
        public string MailPassword { get; set; }
    }
}
