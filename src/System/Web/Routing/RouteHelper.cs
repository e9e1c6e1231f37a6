using System.Collections.Generic;

namespace System.Web.Routing
{
    public static class RouteHelper
    {
        /// <summary>
        /// Later merges win: route defaults, then current request values, then explicit values,
        /// then controller and action when given. A null value never replaces a value that is
        /// already set.
        /// </summary>
        public static RouteValueDictionary GetRouteValueDictionary(RequestContext requestContext, string controllerName, string action, RouteValueDictionary explicitRouteValues, string routeName = null)
        {
            RouteValueDictionary result = new RouteValueDictionary();
            //Get the current route in the configured RouteTable
            Route route = GetRoute(requestContext, controllerName, action, explicitRouteValues, routeName);

            //merge the Default values into the route
            MergeValues(route.Defaults, result);

            //merge the Route values
            MergeValues(requestContext.RouteData.Values, result);

            //merge the explicitly passed values
            if (explicitRouteValues != null)
                MergeValues(explicitRouteValues, result);

            //if controllerName is null, ignore
            if (controllerName != null)
                result["controller"] = controllerName;

            //if action is null, ignore
            if (action != null)
                result["action"] = action;

            return result;
        }


        public static Route GetRoute(RequestContext requestContext, string controllerName, string action, RouteValueDictionary explicitRouteValues, string routeName = null)
        {
            RouteValueDictionary newRouteValues = new RouteValueDictionary(requestContext.RouteData.Values);
            //merge the explicitly passed values
            if (explicitRouteValues != null)
                MergeValues(explicitRouteValues, newRouteValues);

            //if controllerName is null, ignore
            if (controllerName != null)
                newRouteValues["controller"] = controllerName;

            //if action is null, ignore
            if (action != null)
                newRouteValues["action"] = action;

            // GetVirtualPath returns null when no route matches these values, and the cast on the
            // next line then throws NullReferenceException.
            VirtualPathData vpd = RouteTable.Routes.GetVirtualPath(requestContext, routeName, newRouteValues);
            return (Route)vpd.Route;
        }


        /// <summary>
        /// Example: result {id: 5} merged with {id: null, page: null} gives {id: 5, page: null}.
        /// </summary>
        static void MergeValues(RouteValueDictionary routeValues, RouteValueDictionary result)
        {
            foreach (KeyValuePair<string, object> c in routeValues)
            {
                // A non-null value overwrites the existing one
                if (c.Value != null)
                    result[c.Key] = c.Value;
                
                // A null value is only added when there is no existing value for the key
                else
                {
                    object dummyValue;
                    if (!result.TryGetValue(c.Key, out dummyValue))
                        result[c.Key] = null;
                }
            }
        }

    }
}
