/*
 * Supplies the site's answers to the authentication contract. A request counts as signed in while
 * the session holds an account, and every action is permitted except one whose action name is
 * Admin. Refused requests are redirected to the login or error page, or get a JSON result when
 * they come from AJAX. SendSMS appends one line per message to a file. SendMAIL builds SMTP
 * settings from appSettings and sends the message at once, with no attachment and normal priority.
 */
using System.Configuration;
using System.IO;
using System.Net.Mail;
using System.Web.Hosting;
using System.Web.Mvc;
using EVTELIO.Core.Authentication;
using EVTELIO.Core.Notification;

namespace Example
{
    /// <summary>
    /// The application's part of RequiresAuthentication. SendSMS is a stand-in: there is no SMS gateway
    /// here, so each message is appended to App_Data/sms.txt.
    /// </summary>
    public class AuthenticationProvider : IAuthenticationProvider
    {
        public bool IsAuthenticated(ControllerContext context)
        {
            return SessionWrapper.Account != null;
        }

        public bool IsPermitted(ActionExecutingContext context)
        {
            return context.ActionDescriptor.ActionName != "Admin";
        }

        public void RedirectToLogin(ActionExecutingContext context)
        {
            context.Result = new RedirectResult("~/Home/Login");
        }

        public void RedirectToPermissionError(ActionExecutingContext context)
        {
            // IsAjaxRequest looks for the X-Requested-With: XMLHttpRequest header. AllowGet is
            // needed because MVC's JsonResult otherwise throws on GET requests.
            if (context.HttpContext.Request.IsAjaxRequest())
                context.Result = new JsonResult { Data = new PermissionJsonResult { type = "permission" }, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
            else
                context.Result = new RedirectResult("~/NoPermission.html");
        }

        public string UserMasterPage(ControllerContext context)
        {
            return "Site";
        }

        public void SendSMS(string mobileNo, string message)
        {
            // Each call adds one line, e.g. 0123456789: Hello x followed by a newline.
            // AppendAllText creates the file on first use.
            File.AppendAllText(HostingEnvironment.MapPath("~/App_Data/sms.txt"), mobileNo + ": " + message + "\n");
        }

        public void SendMAIL(string subject, string mailTo, string mailcc, string mailbcc, string body)
        {
            var settings = ConfigurationManager.AppSettings;
            var info = new EmailAndSMSInfo { MailHost = settings["MailHost"], MailUserName = settings["MailUserName"], MailPassword = settings["MailPassword"] };
            new MailCAPI(info, subject, mailTo, mailcc, mailbcc, body, null, MailPriority.Normal).SendEMail();
        }
    }
}
