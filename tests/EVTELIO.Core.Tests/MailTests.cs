/*
 * Sends messages through MailCAPI to an SMTP server and reads them back from the maildir folder
 * named by EVTELIO_MAILDIR. Each test puts a fresh Guid in the subject so Delivered can pick out
 * its own message among earlier ones. The tests cover the HTML body, attachment, priority and
 * sender name, splitting of semicolon lists, a missing attachment, and the traced failure on a
 * wrong password.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using EVTELIO.Core.Notification;
using Xunit;

namespace EVTELIO.Core.Tests
{
    // Needs the SMTP server of stubs/smtp, started by tests/run.sh.
    public class MailTests
    {
        static readonly string Maildir = Environment.GetEnvironmentVariable("EVTELIO_MAILDIR");
        /// <summary>
        /// xUnit builds a new instance per test, so the wrong-password test's change to this field
        /// does not reach the others.
        /// </summary>
        readonly EmailAndSMSInfo info = new EmailAndSMSInfo
        {
            MailHost = "localhost",
            MailUserName = Environment.GetEnvironmentVariable("EVTELIO_MAIL_USER"),
            MailPassword = Environment.GetEnvironmentVariable("EVTELIO_MAIL_PASSWORD")
        };

        // The delivered message whose subject is given, or null after a bounded wait.
        public static string Delivered(string subject, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                var dir = Path.Combine(Maildir, "new");
                // Only the new subfolder is read; until it exists, the loop keeps waiting.
                var found = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).Where(m => m.Contains(subject)).ToList() : null;
                // Assert.Single fails the test if more than one delivered message carries the
                // subject.
                if (found != null && found.Count > 0) return Assert.Single(found);
                Thread.Sleep(200);
            } while (watch.Elapsed.TotalSeconds < seconds);
            return null;
        }

        [Fact]
        public void SendEMailDeliversHtmlMailWithAttachment()
        {
            var subject = "Report " + Guid.NewGuid();
            // Substring(7) drops the 7 characters of Report plus the space, so the attachment is
            // named after the Guid alone.
            var attachment = Path.Combine(Path.GetTempPath(), "report-" + subject.Substring(7) + ".txt");
            File.WriteAllText(attachment, "attached text");

            new MailCAPI(info, subject, "a@example.com;b@example.com", "", "", "<p>Hello <b>there</b></p>", attachment, MailPriority.High, "Example Sender").SendEMail();

            var mail = Delivered(subject);
            Assert.NotNull(mail);
            Assert.Contains("To: a@example.com, b@example.com", mail);
            Assert.Contains("From: \"Example Sender\" <" + info.MailUserName + ">", mail);
            // MailPriority.High shows up as X-Priority: 1.
            Assert.Contains("X-Priority: 1", mail);
            Assert.Contains("content-type: text/html", mail);
            Assert.Contains("<p>Hello <b>there</b></p>", mail);
            Assert.Contains("name=" + Path.GetFileName(attachment), mail);
            Assert.Contains(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("attached text")), mail);
        }

        [Fact]
        public void AddressListsAndMissingAttachment()
        {
            var subject = "Lists " + Guid.NewGuid();

            new MailCAPI(info, subject, "a@example.com;;", "a@example.com; ;c@example.com", ";d@example.com", "body", "/no/such/file.txt", MailPriority.Normal).SendAsyncEmail();

            var mail = Delivered(subject);
            Assert.NotNull(mail);
            Assert.Contains("To: a@example.com\n", mail);
            Assert.Contains("Cc: c@example.com\n", mail);
            Assert.Contains("X-RcptTo: a@example.com, c@example.com, d@example.com\n", mail);
            // Splitting on the address and skipping the first piece leaves one piece per
            // occurrence, so the blind copy appears exactly once, in X-RcptTo.
            Assert.Single(mail.Split(new[] { "d@example.com" }, StringSplitOptions.None).Skip(1));
            Assert.DoesNotContain("attachment", mail);
        }

        [Fact]
        public void WrongPasswordDeliversNothingAndIsTraced()
        {
            var subject = "Refused " + Guid.NewGuid();
            info.MailPassword += "wrong";
            var traced = new StringWriter();
            var listener = new TextWriterTraceListener(traced);
            Trace.Listeners.Add(listener);

            new MailCAPI(info, subject, "a@example.com", "", "", "body", null, MailPriority.Normal).SendAsyncEmail();

            // The listener is removed before asserting, so the trace must already be written when
            // SendAsyncEmail returns.
            Trace.Listeners.Remove(listener);
            Assert.Contains("Mail \"" + subject + "\" was not sent", traced.ToString());
            // A short 2-second wait is enough, since no message is expected.
            Assert.Null(Delivered(subject, 2));
        }
    }
}
