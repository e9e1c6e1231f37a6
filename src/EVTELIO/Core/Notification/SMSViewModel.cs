/*
 * Plain data holders for an SMS (number and text) and an e-mail (subject, body, recipient, copy
 * lists and attachment), with no logic.
 */
namespace EVTELIO.Core.Notification
{
    public class SMSViewModel
    {
        public string mobileNo { get; set; }
        public string message { get; set; }
    }

    public class MailViewModel
    {
        public string subject { get; set; }
        public string body { get; set; }
        public string mailTo { get; set; }
        public string mailcc { get; set; }
        public string mailbcc { get; set; }
        public string attachment { get; set; }
    }
}
