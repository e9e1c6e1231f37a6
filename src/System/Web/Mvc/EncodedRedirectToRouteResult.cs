using System.Web.Routing;

namespace System.Web.Mvc{

    public class EncodedRedirectToRouteResult : ActionResult{
        private readonly string RouteName;
        private readonly RouteValueDictionary RouteValues;

        public EncodedRedirectToRouteResult(RouteValueDictionary routeValues) : 
            this(null /* routeName */, routeValues){
        }

        public EncodedRedirectToRouteResult(string routeName, RouteValueDictionary routeValues){

            // A null name becomes empty and null values become an empty dictionary, so URL
            // generation never receives null for either.
            RouteName = routeName ?? "";
            RouteValues = routeValues != null ? routeValues : new RouteValueDictionary();

        }

        public override void ExecuteResult(ControllerContext context){

            // Generate the appropriate route URL out of the route parameters
            string url = EncodedUrlHelper.GenerateUrl(context.RequestContext, null /* controllerName */, null /* actionName */, RouteValues, RouteName);

            // Don't remove this... the Action, if part of a chain, might need the information
            context.Controller.TempData.Keep();

            // Passing false lets the request finish normally instead of ending it with a
            // ThreadAbortException.
            context.HttpContext.Response.Redirect(url, false);

        }
    }
}
