/*
 * Builds a root-relative URL for a controller and action. RouteHelper picks the route and merges
 * its defaults, the current route data and the explicit values. Each placeholder in the route
 * pattern gets an encoded value, and explicit values the pattern does not use become a query
 * string.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Text.RegularExpressions;
using System.Text;

namespace System.Web.Routing
{
    public static class EncodedUrlHelper
    {
        public static string GenerateUrl(RequestContext requestContext, string controllerName, string action, RouteValueDictionary explicitRouteValues, string routeName = null)
        {
            if (requestContext == null)
                throw new ArgumentNullException("RequestContext");

            //explicitRouteValues also might be null
            if (explicitRouteValues == null)
                explicitRouteValues = new RouteValueDictionary();

            //copy the ExplicitRouteValues to ensure that the GenerateUrl overload won't modify the passed in dictionary
            explicitRouteValues = new RouteValueDictionary(explicitRouteValues);
            RouteValueDictionary newRouteValues = RouteHelper.GetRouteValueDictionary(requestContext, controllerName, action, explicitRouteValues, routeName);

            Route route = RouteHelper.GetRoute(requestContext, controllerName, action, newRouteValues, routeName);

            //Get the  URL minus all the variables
            string targetUrl = route.Url.Replace("*id", "id");

            // The lazy match takes each {name} placeholder separately, and the earlier replace
            // turns a catch-all {*id} into {id} so its key is plain id.
            Regex re = new Regex(@"\{.+?\}");
            targetUrl = re.Replace(targetUrl, match => {
                string key = match.Value.Substring(1, match.Value.Length - 2);
                object obj;
                // Placeholder values come from the merged set, so defaults and current route data
                // can fill them, and a key missing from all of them throws.
                if (!newRouteValues.TryGetValue(key, out obj))
                    throw new ArgumentNullException("Cannot reconcile value for key: " + key);
                    string val;
                    if (obj == UrlParameter.Optional) val = "";
                    else val = UrlValueEncoderDecoder.EncodeObject(obj);
                // Consumed keys leave the explicit copy so they are not repeated in the query
                // string.
                explicitRouteValues.Remove(key);
                return val;
            });
            //Get rid of the controller/action
            explicitRouteValues.Remove("controller");
            explicitRouteValues.Remove("action");

            StringBuilder generatedUrl = new StringBuilder();
            generatedUrl.Append("/" + targetUrl);
            string queryStringOperator = "?";
            foreach (KeyValuePair<string, object> extra in explicitRouteValues)
            {
                // Leftover optional values are skipped and null ones give an empty value, so
                // page=2 and q=null yield ?page=2&q=.
                if (extra.Value != UrlParameter.Optional)
                {
                    generatedUrl.AppendFormat("{0}{1}={2}", queryStringOperator, extra.Key, extra.Value == null ? "" : System.Web.HttpUtility.UrlEncode(extra.Value.ToString()));
                    queryStringOperator = "&";
                }
            }
            return generatedUrl.ToString();
        }
    }

}
