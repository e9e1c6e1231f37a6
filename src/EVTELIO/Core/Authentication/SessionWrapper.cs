/*
 * Keeps the signed-in LogInProcess object in the ASP.NET session of the current request under one
 * fixed key. Reads go through GetObjectFromSession, which yields null when there is no request or
 * no session. Assigning null removes the entry, and any other value stores it.
 */
using System.Web;
using Castle.Windsor;

namespace EVTELIO.Core.Authentication
{
    public static class SessionWrapper
    {
        private const string c_account = "Account";
        public static LogInProcess Account
        {
            get
            {
                // The as-cast returns null both when nothing is stored and when the stored object
                // is not a LogInProcess.
                return GetObjectFromSession(c_account) as LogInProcess;
            }
            set
            {
                if (value == null) ClearItemFromSession(c_account);
                else SetItemInSession(value, c_account);
            }
        }

        #region Get Item
        private static string GetStringFromSession(string key)
        {
            return GetObjectFromSession(key).ToString();
        }
        private static int GetIntFromSession(string key)
        {
            return (int)GetObjectFromSession(key);
        }
        private static object GetObjectFromSession(string key)
        {
            if (HttpContext.Current != null &&
                HttpContext.Current.Session != null)
            {
                return HttpContext.Current.Session[key];
            }
            else
            {
                return null;
            }
        }
        #endregion


        #region Set Item
        /// <summary>
        /// Writes and removals dereference HttpContext.Current.Session directly, so they need a
        /// live request with session state enabled.
        /// </summary>
        private static void SetItemInSession(object item, string key)
        {
            HttpContext.Current.Session.Add(key, item);
        }
        #endregion

        #region Clear Item
        private static void ClearItemFromSession(string key)
        {
            HttpContext.Current.Session.Remove(key);
        }
        #endregion

    }
}
