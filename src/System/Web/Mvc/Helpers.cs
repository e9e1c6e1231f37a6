/*
 * Provides ASP.NET MVC helpers: redirects built from route dictionaries, JSON and view-model data
 * shapes, an e-mail sender that works on a background thread, an upload store on disk, and Triple
 * DES string encryption. RequiresAuthenticationAttribute sends every decision to an injected
 * provider. Before an action runs, it checks sign-in and permission. Afterwards, it sets the
 * master page or rewrites permission JSON. Once the result is written, it sends SMS or mail that
 * the action left in TempData. A plugin view engine and a value-provider factory add lookup places
 * that MVC searches before or after its defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Net;
using System.Web.Mvc;
using System.Web.Routing;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Net.Mail;

namespace System.Web.Mvc
{
	/// <summary>
	/// Every overload forwards to the last one, passing null for a missing controller name or route
	/// values; an anonymous object is first turned into a RouteValueDictionary whose keys are its
	/// property names.
	/// </summary>
	public static class EncodedRedirectToRouteExtensions
    {
        #region EncodedRedirectToAction
        public static EncodedRedirectToRouteResult EncodedRedirectToAction(this IController controller, string actionName)
        {
            return EncodedRedirectToAction(controller, actionName, (string)null, (RouteValueDictionary)null);
        }

        public static EncodedRedirectToRouteResult EncodedRedirectToAction(this IController controller, string actionName, object routeValues)
        {
            return EncodedRedirectToAction(controller, actionName, (string)null, new RouteValueDictionary(routeValues));
        }

        public static EncodedRedirectToRouteResult EncodedRedirectToAction(this IController controller, string actionName, RouteValueDictionary routeValues)
        {
            return EncodedRedirectToAction(controller, actionName, (string)null, routeValues);
        }

        public static EncodedRedirectToRouteResult EncodedRedirectToAction(this IController controller, string actionName, string controllerName)
        {
            return EncodedRedirectToAction(controller, actionName, controllerName, (RouteValueDictionary)null);
        }

        public static EncodedRedirectToRouteResult EncodedRedirectToAction(this IController controller, string actionName, string controllerName, object routeValues)
        {
            return EncodedRedirectToAction(controller, actionName, controllerName, new RouteValueDictionary(routeValues));
        }

        /// <summary>
        /// Copies the caller's dictionary so it is never changed, then overwrites any "controller"
        /// or "action" keys it held. A null controllerName is still stored, e.g.
        /// EncodedRedirectToAction("Index") yields {controller: null, action: "Index"}.
        /// </summary>
        public static EncodedRedirectToRouteResult EncodedRedirectToAction(this IController controller, string actionName, string controllerName, RouteValueDictionary routeValues)
        {
            RouteValueDictionary temp;
            if (routeValues != null)
            {
                temp = new RouteValueDictionary(routeValues);
            }
            else
            {
                temp = new RouteValueDictionary();
            }

            temp["controller"] = controllerName;
            temp["action"] = actionName;
            return new EncodedRedirectToRouteResult(temp);
        }
        #endregion
    }
}
namespace EVTELIO.Core
{
    /// <summary>
    /// A plain data holder whose lowercase property names become the JSON keys when it is
    /// serialized, for example as an item of FlexJsonObject.results.
    /// </summary>
    public class JsonSelectObject
    {
		private int _i_value;
        private string _s_value;
        private string _caption;
        private int _value;
        private string _id;
        private string _name;
		
		public int i_value
        {
            get { return _i_value; }
            set { _i_value = value; }
        }

        public string s_value
        {
            get { return _s_value; }
            set { _s_value = value; }
        }

        public string caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public int value
        {
            get { return _value; }
            set { _value = value; }
        }
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
		
        public JsonSelectObject() { }
    }
    
}
namespace EVTELIO.Core.Notification
{
    /// <summary>
    /// Holds one message's fields, taken from a constructor or from the properties, and SendEMail
    /// sends it on a worker thread. Info can only be set through the parameterized constructors, so
    /// an instance made with the empty constructor fails inside SendAsyncEmail and the failure is
    /// only traced.
    /// </summary>
    public class MailCAPI : Controller
    {        
        #region variables
        private string subject;
        private string mailto;
        private string mailcc;
        private string mailbcc;
        private string body;
        /// <summary>
        /// Path of one file to attach; an empty or unreadable path simply sends the mail without an
        /// attachment.
        /// </summary>
        private string attachement;
        private MailPriority priority;
        /// <summary>
        /// Supplies the SMTP host, the account user name and the password; the user name also
        /// serves as the sender address.
        /// </summary>
        private EmailAndSMSInfo info;
        private string displayName;

        #endregion
        #region Accessor
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
        public string MailTo
        {
            get { return mailto; }
            set { mailto = value; }
        }
        public string MailCC
        {
            get { return mailcc; }
            set { mailcc = value; }
        }
        public string MailBCC
        {
            get { return mailbcc; }
            set { mailbcc = value; }
        }
        public MailPriority Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        public string Body
        {
            get { return body; }
            set { body = value; }
        }
        public string Attachment
        {
            get { return attachement; }
            set { attachement = value; }
        }
        private EmailAndSMSInfo Info
        {
            get { return info; }
            set { info = value; }
        }
        #endregion
        public MailCAPI()
        {
        }
        /// <summary>
        /// Leaves DisplayName null, so the From header carries only the account address.
        /// </summary>
        public MailCAPI(EmailAndSMSInfo info, string subject, string mailto, string mailcc, string mailbcc, string body,string attachement, MailPriority priority)
        {
            this.info = info;
            this.subject = subject;
            this.mailto = mailto;
            this.mailcc = mailcc;
            this.mailbcc = mailbcc;
            this.body = body;
            this.attachement = attachement;
            this.priority = priority;            
        }
        public MailCAPI(EmailAndSMSInfo info, string subject, string mailto, string mailcc, string mailbcc, string body,string attachement, MailPriority priority,string displayName)
        {
            this.info = info;
            this.subject = subject;
            this.mailto = mailto;
            this.mailcc = mailcc;
            this.mailbcc = mailbcc;
            this.body = body;
            this.attachement = attachement;
            this.priority = priority;
            this.displayName = displayName;
        }
        /// <summary>
        /// Builds the MailMessage from the fields and sends it synchronously through an SMTP client
        /// with SSL enabled. MailTo, MailCC and MailBCC must be non-null (use "" for none), because
        /// a null list throws on Split and the whole send is abandoned in the catch below.
        /// </summary>
        public void SendAsyncEmail()
        {
            MailMessage newmail = null;
            string exchangeServer = "";
            string Sender = "";
            string Password = "";            
            SmtpClient smtpclient = null;            
            try
            {
                Sender = Info.MailUserName;
                exchangeServer = Info.MailHost;
                Password = Info.MailPassword;                               
                newmail = new MailMessage();
                newmail.Subject = this.Subject;
                newmail.Body = this.Body;
                // Any failure while attaching, such as a null path or a missing file, is swallowed
                // so the message still goes out.
                try
                {
                    newmail.Attachments.Add(new Attachment(Attachment));
                }                
                catch (Exception)
                { }
                if (MailTo.Split(';').Length > 0)
                {
                    foreach (string newaddress in MailTo.Split(';'))
                    {
                        if (!newaddress.Trim().Equals(""))
                            newmail.To.Add(new MailAddress(newaddress));
                    }
                }
                if (MailCC.Split(';').Length > 0)
                {
                    foreach (string newaddress in MailCC.Split(';'))
                    {
                        // A CC address that is already in To is left out, so that recipient gets a
                        // single copy.
                        if (!newaddress.Trim().Equals(""))
                            if (newmail.To.Contains(new MailAddress(newaddress)) == false)
                            {
                                newmail.CC.Add(new MailAddress(newaddress));
                            }
                    }
                }
                if (MailBCC.Split(';').Length > 0)
                {
                    foreach (string newaddress in MailBCC.Split(';'))
                    {
                        // BCC entries are compared only with To, so an address listed in both CC
                        // and BCC is added to both.
                        if (!newaddress.Trim().Equals(""))
                            if (newmail.To.Contains(new MailAddress(newaddress)) == false)
                            {
                                newmail.Bcc.Add(new MailAddress(newaddress));
                            }
                    }
                }
                //Set priority
                newmail.Priority = this.Priority;
                //Set format of the body as HTML
                newmail.IsBodyHtml = true;
                //Set the server           
                newmail.Sender = new MailAddress(Sender, DisplayName);
                // Sender and From both use the account user name, so the mail appears to come from
                // the account whose credentials log in.
                newmail.From = new MailAddress(Sender, DisplayName);
                smtpclient = new SmtpClient(exchangeServer);
                smtpclient.EnableSsl = true;
                //Set your username here
                smtpclient.Credentials = new System.Net.NetworkCredential(Sender, Password);
                //Send            
                smtpclient.Send(newmail);
            }
            catch (Exception e)
            {
                // The mail is sent on its own thread, so the failure is reported to the trace listeners
                System.Diagnostics.Trace.TraceError("Mail \"{0}\" was not sent: {1}", Subject, e);
            }
            finally
            {
                // Disposing the message also releases the attachment's open file stream; both
                // objects are released whether the send worked or not.
                if (newmail != null) newmail.Dispose();
                if (smtpclient != null) smtpclient.Dispose();
            }
        }
        /// <summary>
        /// Starts SendAsyncEmail on a new thread at lowest priority and returns after blocking the
        /// caller for one second. The caller never learns whether the mail went out. Because the
        /// worker reads the fields only when it runs, changing this instance's properties after the
        /// call can change the mail being sent.
        /// </summary>
        public void SendEMail()
        {
            //In a new thread, send the mail 
            try
            {
                ThreadStart ts = new ThreadStart(SendAsyncEmail);
                Thread workerThread = new Thread(ts);
                workerThread.Priority = ThreadPriority.Lowest;
                workerThread.Start();
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception)
            {
            }
            
        }
    }
}
namespace EVTELIO.Core.Lib
{
    /// <summary>
    /// Saves uploaded files into a given directory; the path argument is combined as a directory,
    /// not checked or created here.
    /// </summary>
    public class DiskFileStore : IFileStore
    {
        /// <summary>
        /// The file keeps the client's name, without its directory part, and the returned Guid is
        /// fresh and is not part of that name.
        /// </summary>
        public Guid SaveUploadedFile(HttpPostedFileBase fileBase, string path)
        {
            var fileId = Guid.NewGuid();
            fileBase.SaveAs(GetDiskLocation(fileBase, path));
            return fileId;
        }
        /// <summary>
        /// With IsResultWithGuid the Guid is appended after the whole name, extension included,
        /// e.g. "report.pdf" becomes "report.pdf_&lt;guid&gt;"; without it, the supplied name is
        /// used as is.
        /// </summary>
        public Guid SaveUploadedFileByFileName(HttpPostedFileBase fileBase, string path,string fileName,bool IsResultWithGuid)
        {
            var fileId = Guid.NewGuid();            
            fileBase.SaveAs(IsResultWithGuid ? Path.Combine(path, fileName + "_" + fileId) : Path.Combine(path, fileName));
            return fileId;
        } 
        /// <summary>
        /// Path.GetFileName drops any client-side directory, e.g. "C:\docs\a.txt" sent by some
        /// browsers becomes "a.txt".
        /// </summary>
        public string GetDiskLocation(HttpPostedFileBase keyF, string path)
        {
            return Path.Combine(path, Path.GetFileName(keyF.FileName));
        }
    }    
    /// <summary>
    /// Encrypts strings with Triple DES into Base64 and back. The key is either the MD5 hash of
    /// securityKey (16 bytes) or its raw UTF-8 bytes. Decrypt needs the same key and the same
    /// useHashing value that Encrypt used. In ECB mode no IV takes part, so the same text and key
    /// always give the same ciphertext.
    /// </summary>
    public class MD5Crypt
    {
        /// <summary>
        /// With PKCS7 padding the cipher output is always a whole number of 8-byte blocks, and at
        /// least one. For example, 5 input bytes become 8 bytes, which is 12 Base64 characters,
        /// while 8 input bytes gain a full padding block and become 16 bytes, which is 24
        /// characters.
        /// </summary>
        public static string Encrypt(string toEncrypt, string securityKey, bool useHashing)
        {
            string encryptedString = String.Empty;
            try
            {
                byte[] keyArray;
                // GetBytes runs before validation, so a null toEncrypt throws from GetBytes, while
                // an empty string reaches ValidateInput and throws there.
                byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

                ValidateInput(toEncrypt);
                ValidateInput(securityKey);

                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

                    // MD5 yields 16 bytes, a two-key Triple DES key in which the first 8-byte key
                    // is reused as the third.
                    keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(securityKey));

                    hashmd5.Clear();
                }
                else
                {
                    // Without hashing, the key's UTF-8 form must be exactly 16 or 24 bytes, or the
                    // Key setter throws; a 10-character ASCII key, for example, is rejected.
                    keyArray = UTF8Encoding.UTF8.GetBytes(securityKey);
                }

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                tdes.Key = keyArray;

                tdes.Mode = CipherMode.ECB;

                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateEncryptor();

                byte[] resArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                tdes.Clear();

                encryptedString = Convert.ToBase64String(resArray, 0, resArray.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return encryptedString;
        }
        /// <summary>
        /// Reverses Encrypt: Base64 decode, Triple DES decrypt, strip PKCS7 padding, then read the
        /// bytes as UTF-8. Invalid Base64 throws before any validation, and a wrong key or wrong
        /// useHashing value usually fails at the padding check in TransformFinalBlock.
        /// </summary>
        public static string Decrypt(string cipherString, string securityKey, bool useHashing)
        {
            string decryptedString = String.Empty;
            try
            {
                byte[] keyArray;
                byte[] toDecryptArray = Convert.FromBase64String(cipherString);

                ValidateInput(cipherString);
                ValidateInput(securityKey);

                if (useHashing)
                {
                    MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

                    keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(securityKey));

                    hashmd5.Clear();
                }
                else
                {
                    //if hashing was not implemented get the byte code of the key

                    keyArray = UTF8Encoding.UTF8.GetBytes(securityKey);
                }

                TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

                tdes.Key = keyArray;

                tdes.Mode = CipherMode.ECB;

                tdes.Padding = PaddingMode.PKCS7;

                ICryptoTransform cTransform = tdes.CreateDecryptor();

                byte[] resArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

                tdes.Clear();

                decryptedString = UTF8Encoding.UTF8.GetString(resArray);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return decryptedString;
        }
        /// <summary>
        /// Throws a plain Exception for null or empty input, so whenever it returns, the result is
        /// false; callers ignore the value.
        /// </summary>
        private static bool ValidateInput(string inputValue)
        {
            bool ret = String.IsNullOrEmpty(inputValue);

            if (ret)
            {
                throw new Exception();
            }

            return ret;
        }
    }
}
namespace EVTELIO.Core
{
    /// <summary>
    /// An action filter that asks the injected authentication provider about sign-in, permission,
    /// master page and notifications at three points of the request.
    /// </summary>
    public class RequiresAuthenticationAttribute : ActionFilterAttribute
    {
        private readonly EVTELIO.Core.Authentication.IAuthenticationProvider _authenticationProvider;
        public RequiresAuthenticationAttribute(EVTELIO.Core.Authentication.IAuthenticationProvider provider)
        {
            _authenticationProvider = provider;
        }
        /// <summary>
        /// Resolves the provider from the service locator, which must be set up before any action
        /// carrying this attribute is reached.
        /// </summary>
        public RequiresAuthenticationAttribute()
            : this(CommonServiceLocator.ServiceLocator.Current.GetInstance<EVTELIO.Core.Authentication.IAuthenticationProvider>()) { }
        /// <summary>
        /// Action names that contain "upload" in any case, such as "UploadFile", skip the
        /// permission check when the user is signed in. Every other action needs sign-in first, and
        /// after that it needs permission.
        /// </summary>
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            #region Upload Action Checking
            // Upload actions skip the permission check, but not the sign-in check
            if (filterContext.ActionDescriptor.ActionName.ToLower().Contains("upload") && _authenticationProvider.IsAuthenticated(filterContext))
            {
                return;
            }
            #endregion
            // An upload action whose user is not signed in falls through to here and is sent to
            // login like any other action.
            if (_authenticationProvider.IsAuthenticated(filterContext))
            {
                if (!_authenticationProvider.IsPermitted(filterContext))
                {
                    _authenticationProvider.RedirectToPermissionError(filterContext);
                    // The "Permission" model error lets any code that later checks ModelState see
                    // the refusal.
                    filterContext.Controller.ViewData.ModelState.AddModelError("Permission", "No Permission");
                }
            }
            else
            {
                _authenticationProvider.RedirectToLogin(filterContext);
            }
        }

        /// <summary>
        /// Two paths: for an exact ViewResult (subclasses do not match) given to a signed-in user,
        /// the master page comes from the provider. For an AJAX JsonResult that carries permission
        /// data, the result is rewritten as shown below.
        /// </summary>
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var actionResult = filterContext.Result;
            if (actionResult.GetType() == typeof(ViewResult))
            {
                if (_authenticationProvider.IsAuthenticated(filterContext))
                {
                    var masterpagename = _authenticationProvider.UserMasterPage(filterContext);
                    if(actionResult!=null)
                    {
                        ViewResult viewResult = actionResult as ViewResult;
                        viewResult.MasterName = masterpagename;
                    }
                }
            }            
            else if (filterContext.HttpContext.Request.IsAjaxRequest())
            {
                var res = (filterContext.Result as JsonResult);
                if (res != null)
                {
                    var v = res.Data as Core.Authentication.PermissionJsonResult;
                    if (v != null)
                    {
                        // The match is case-insensitive on the type text, e.g. "NoPermission"
                        // matches.
                        if (v.type.ToLower().Contains("permission"))
                        {
                            // The rebuilt result allows GET, so the permission payload reaches the
                            // client even on a GET request, which a JsonResult with default
                            // settings refuses.
                            filterContext.Result = new JsonResult()
                            {
                                Data = v,
                                JsonRequestBehavior = JsonRequestBehavior.AllowGet
                            };
                        }
                    }
                }
            }
            base.OnActionExecuted(filterContext);
        }
        /// <summary>
        /// Runs after the response is written. It sends the SMS or mail that the action stored in
        /// TempData under "SMSMessage" or "MailMessage", and nothing is sent for a user who isn't
        /// signed in. Values stored under these keys must be the matching view-model types, or the
        /// casts throw.
        /// </summary>
        public override void OnResultExecuted(ResultExecutedContext ctx)
        {
            if (!_authenticationProvider.IsAuthenticated(ctx)) return;
            base.OnResultExecuted(ctx);
            var smsMessage = ctx.Controller.TempData["SMSMessage"];
            var mailMessage = ctx.Controller.TempData["MailMessage"];
            if (smsMessage != null)
            {
                var msg = (EVTELIO.Core.Notification.SMSViewModel)smsMessage;
                _authenticationProvider.SendSMS(msg.mobileNo ?? "", msg.message ?? "");
            }
            if(mailMessage!=null)
            { 
                var msg=(EVTELIO.Core.Notification.MailViewModel)mailMessage;
                // Null recipient lists become "", while subject and body are passed on as they
                // are, null included.
                _authenticationProvider.SendMAIL(msg.subject, msg.mailTo ?? "",msg.mailcc??"",msg.mailbcc??"", msg.body);
            }
        }
    } 
}
namespace EVTELIO.Core.Lib
{
    /// <summary>
    /// Adds extra view locations after MVC's WebForms defaults, so the defaults are searched first
    /// and the added locations act as fallbacks.
    /// </summary>
    public class PluginViewEngine : WebFormViewEngine
    {
        public PluginViewEngine(IList<string> viewLocations)
        {
            // With two extra locations, for example, the new array holds the default formats
            // followed by those two, in the order given.
            var viewLocationsArray = new string[base.ViewLocationFormats.Length + viewLocations.Count];
            base.ViewLocationFormats.CopyTo(viewLocationsArray, 0);
            for (var i = 0; i < viewLocations.Count; i++)
            {
                viewLocationsArray[base.ViewLocationFormats.Length + i] = viewLocations[i];
            }
            base.ViewLocationFormats = viewLocationsArray;
            // Partial views use the same combined list, while master page locations stay as the
            // defaults.
            base.PartialViewLocationFormats = base.ViewLocationFormats;
        }
        private static bool IsAppResourcePath(string virtualPath)
        {
            // ToAppRelative turns a rooted path such as "/App/Plugins/x.aspx" into
            // "~/Plugins/x.aspx", so rooted and app-relative forms both match, in any letter case.
            string checkPath = System.Web.VirtualPathUtility.ToAppRelative(virtualPath);
            return checkPath.StartsWith("~/Plugins/", System.StringComparison.InvariantCultureIgnoreCase);
        }
        protected override bool FileExists(System.Web.Mvc.ControllerContext controllerContext, string virtualPath)
        {
            // Plugin paths are checked directly against the hosting environment's
            // VirtualPathProvider; all other paths keep the base engine's check.
            return IsAppResourcePath(virtualPath) ? System.Web.Hosting.HostingEnvironment.VirtualPathProvider.FileExists(virtualPath) : base.FileExists(controllerContext, virtualPath);
        }
    }
}
namespace EVTELIO.Core
{
    /// <summary>
    /// Context-menu data sent to the client nests like this: ContextMenuCollection.list holds
    /// ContextMenuLocation entries, each of which has menus of ContextMenuViewModel, and each
    /// menu's props is a contextMenuProps.
    /// </summary>
    public class ContextMenuViewModel
    {
        private string _title;
        private string _name;
        private string _value;
        private string _cssClass;
        private contextMenuProps _props;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
        public string cssClass
        {
            get { return _cssClass; }
            set { _cssClass = value; }
        }
        public contextMenuProps props
        {
            get { return _props; }
            set { _props = value; }
        }
    }
    public class contextMenuProps
    {
        private bool _isajaxUrl;
        private string _action;
        private string _url;
        private bool _isNew;
        private bool _isRedirect;
        public bool isajaxUrl
        {
            get { return _isajaxUrl; }
            set { _isajaxUrl = value; }
        }
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }
        public bool isNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }
        public bool isRedirect
        {
            get { return _isRedirect; }
            set { _isRedirect = value; }
        }
    }
    /// <summary>
    /// Pairs an area, controller and action triple with its list of menus.
    /// </summary>
    public class ContextMenuLocation
    {
        private string _area;
        private string _controller;
        private string _action;
        private List<ContextMenuViewModel> _menus;
        public string area
        {
            get { return _area; }
            set { _area = value; }
        }
        public string controller
        {
            get { return _controller; }
            set { _controller = value; }
        }
        public string action
        {
            get { return _action; }
            set { _action = value; }
        }
        public List<ContextMenuViewModel> menus
        {
            get { return _menus; }
            set { _menus = value; }
        }
    }
    public class ContextMenuCollection
    {
        private List<ContextMenuLocation> _list;
        public List<ContextMenuLocation> list
        {
            get { return _list; }
            set { _list = value; }
        }
    }
    /// <summary>
    /// Writes raw bytes to the response. An empty content type leaves the response's own default in
    /// place, and null bytes produce an empty body; no file name header is added.
    /// </summary>
    public class BinaryContentResult : System.Web.Mvc.ActionResult
    {
        private string ContentType;
        private byte[] ContentBytes;

        public BinaryContentResult(byte[] contentBytes, string contentType)
        {
            this.ContentBytes = contentBytes;
            this.ContentType = contentType;
        }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            if (!String.IsNullOrEmpty(ContentType))
                response.ContentType = ContentType;
            if (ContentBytes != null)
                response.BinaryWrite(ContentBytes);
        }
    }
    /// <summary>
    /// Public fields serialize as "results" and "total"; total is set by the caller and is not
    /// derived from results.Count.
    /// </summary>
    public class FlexJsonObject
    {
        public List<JsonSelectObject> results;
        public int total;
    }
}
namespace System.Web.Mvc
{
	public class EncodedRouteValueProviderFactory : ValueProviderFactory
    {
        public override IValueProvider GetValueProvider(ControllerContext controllerContext)
        {
            return new EncodedRouteValueProvider(controllerContext);
        }

        public static void Register()
        {
            // Inserting at index 0 puts this provider ahead of the built-in ones, so its values
            // take precedence over values with the same key from other sources; each call adds one
            // more instance.
            ValueProviderFactories.Factories.Insert(0, new EncodedRouteValueProviderFactory());
        }
    }
}
