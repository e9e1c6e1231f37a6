using System.Web.Mvc;

namespace EVTELIO.Core.Authentication
{
    /// <summary>
    /// Implemented by the application and handed to RequiresAuthenticationAttribute through the service locator.
    /// </summary>
    public interface IAuthenticationProvider
    {
        bool IsAuthenticated(ControllerContext context);
        bool IsPermitted(ActionExecutingContext context);
        void RedirectToLogin(ActionExecutingContext context);
        void RedirectToPermissionError(ActionExecutingContext context);
        string UserMasterPage(ControllerContext context);
        void SendSMS(string mobileNo, string message);
        void SendMAIL(string subject, string mailTo, string mailcc, string mailbcc, string body);
    }
}
