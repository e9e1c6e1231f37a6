/*
 * Drives the example site's sign-in flow, its cookies and a set of demo actions. Login stores a
 * new account in the session and a LoginUser cookie, which the RequiresAuthentication actions then
 * need. Logout clears both, along with the Prefs cookie. The remaining actions exercise the
 * library: encoded redirects, binary downloads, uploads and notifications queued in TempData.
 */
using System.Web;
using System.Web.Mvc;
using EVTELIO.Core;
using EVTELIO.Core.Authentication;
using EVTELIO.Core.Lib;
using EVTELIO.Core.Notification;

namespace Example.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Login()
        {
            return Content("<form method='post'><input name='name' value='guest' /><button>Sign in</button></form>", "text/html");
        }

        [HttpPost]
        public ActionResult Login(string name)
        {
            // Any posted name signs in; the session account alone is what IsAuthenticated checks.
            SessionWrapper.Account = new LogInProcess();
            CookieSetUp.CreateCookie(Response, "LoginUser", new[] { "name" }, new[] { name });
            return RedirectToAction("Index");
        }

        public ActionResult Logout()
        {
            SessionWrapper.Account = null;
            CookieSetUp.DeleteCookie(Response, "LoginUser");
            CookieSetUp.DeleteCookie(Response, "Prefs");
            return RedirectToAction("Login");
        }

        public ActionResult Remember()
        {
            CookieSetUp.CreateCookie(Response, "Prefs", new[] { "theme", "lang" }, new[] { "dark", "en" });
            // Deleting the lang key right after creating the cookie leaves Prefs holding only
            // theme=dark, as WebTests expect.
            CookieSetUp.DeleteKeyValue(Response, "Prefs", "lang");
            return RedirectToAction("Index");
        }

        [RequiresAuthentication, CompressFilter]
        public ActionResult Index()
        {
            return View();
        }

        [RequiresAuthentication]
        public ActionResult Notify(string id)
        {
            // The TempData entries are not sent here. WebTests see the SMS line in sms.txt and the
            // mail delivered after the Content result returns.
            TempData["SMSMessage"] = new SMSViewModel { mobileNo = "0123456789", message = "Hello " + id };
            TempData["MailMessage"] = new MailViewModel { subject = "Notify " + id, mailTo = "user@example.com", body = "<p>Hello " + id + "</p>" };
            return Content("Sent " + id);
        }

        [RequiresAuthentication]
        public ActionResult Admin()
        {
            // The provider's IsPermitted refuses this action by name, so requests get a redirect
            // or the permission JSON instead.
            return Content("Admin");
        }

        public ActionResult Go()
        {
            // The id a/b c?d leaves as a$2fb+c$3fd and reaches Show decoded again.
            return this.EncodedRedirectToAction("Show", "Home", new { id = "a/b c?d" });
        }

        public ActionResult Show(string id)
        {
            return Content("Value: " + id);
        }

        public ActionResult Plugin()
        {
            return View();
        }

        public ActionResult Download()
        {
            return new BinaryContentResult(new byte[] { 0, 1, 2, 254, 255 }, "application/octet-stream");
        }

        [HttpPost, RequiresAuthentication]
        public ActionResult Upload(HttpPostedFileBase file)
        {
            // The returned Guid is dropped; the file is saved under App_Data by its uploaded name.
            new DiskFileStore().SaveUploadedFile(file, Server.MapPath("~/App_Data"));
            return Content("Saved " + file.FileName);
        }
    }
}
