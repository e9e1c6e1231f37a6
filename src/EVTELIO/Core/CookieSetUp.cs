/*
 * Static helpers that add, expire, read and edit HTTP cookies through the MVC request and response
 * wrappers; a cookie written here holds several name/value pairs under one cookie name.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace EVTELIO.Core
{
    using System.Web.Mvc;

    public class CookieSetUp
    {
        /// <summary>
        /// Create a cookie 
        /// </summary>
        public static void CreateCookie(HttpResponseBase response, string CookieName, string[] KeyNames, string[] KeyValues)
        {
            var objCookie = new HttpCookie(CookieName);
 
            // Names and values are paired by index, so KeyValues must be at least as long as
            // KeyNames.
            for (int i = 0; i < KeyNames.Length; i++)
            {
                objCookie.Values.Add(KeyNames[i], KeyValues[i]);
            }
   
            // The cookie lives one day from server local time and applies to the whole site.
            objCookie.Expires = DateTime.Now.AddDays(1);
            objCookie.Path = "/";
            
            response.SetCookie(objCookie);
 
        }

        /// <summary>
        /// Delete Cookie
        /// </summary>
        public static void DeleteCookie(HttpResponseBase response, string CookieName)
        {
            // An expiry in the past makes the browser discard the cookie once this response
            // arrives.
            response.Cookies[CookieName].Expires = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Read cookie value
        /// </summary>
        public static HttpCookie ReadCookie(HttpRequestBase request, string CookieName)
        {
            return request.Cookies[CookieName];
        }

        public static void DeleteKeyValue(HttpResponseBase response, string CookieName, string Key)
        {
            response.Cookies[CookieName].Values.Remove(Key);
        } 
    }
}
