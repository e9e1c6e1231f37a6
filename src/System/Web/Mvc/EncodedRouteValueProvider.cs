/*
 * Decodes route values written with UrlValueEncoderDecoder before model binding reads them. The
 * provider never supplies a value itself; its first query rewrites each value named in the route's
 * URL pattern and patches the controller's ValueProvider result for that key.
 */
using System.Text.RegularExpressions;
using System.Web.Routing;

namespace System.Web.Mvc {

    public class EncodedRouteValueProvider : IValueProvider {

        // Holds the ControllerContext of the current request
        private readonly ControllerContext ControllerContext;
        /// <summary>
        /// Set at the start of decoding, so decoding runs at most once per instance, even if the
        /// controller's ValueProvider calls back into this provider.
        /// </summary>
        private bool Activated = false;

        public EncodedRouteValueProvider(ControllerContext controllerContext) {
            this.ControllerContext = controllerContext;
        }

        // Satisfies IValueProvider
        public bool ContainsPrefix(string prefix) {

            // Parse and seed actual action parameter
            if (!Activated)
                DecodeRouteValues();

            // Reporting no prefix leaves binding to the other providers, which now see decoded
            // values.
            return false;

        }

        // Satisfies IValueProvider
        public ValueProviderResult GetValue(string key) {

            // Parse and seed actual action parameter
            if (!Activated)
                DecodeRouteValues();

            return null;

        }

        private void DecodeRouteValues() {
            Activated = true;
            // Only a Route has a URL pattern; any other RouteBase type throws InvalidCastException
            // here.
            var route = (Route)this.ControllerContext.RouteData.Route;
            string url = route.Url;
            var tokens = new System.Collections.Generic.HashSet<string>();
            var regex = new Regex(@"\{.+?\}");
            // Collects placeholder names, so "{controller}/{action}/{id}" gives controller, action
            // and id; the set drops repeats.
            foreach(Match match in regex.Matches(url)) tokens.Add(match.Value.Substring(1, match.Value.Length - 2));
            foreach (string token in tokens)
            {
                var valueObject = this.ControllerContext.RequestContext.RouteData.Values[token];
                if (valueObject != null)
                {
                    var value = valueObject.ToString();
                    value = UrlValueEncoderDecoder.DecodeString(value);
                    this.ControllerContext.RouteData.Values[token] = value;

                    var controller = this.ControllerContext.Controller;
                    ValueProviderResult valueProviderResult = controller.ValueProvider.GetValue(token);
                    if (valueProviderResult != null)
                    {
                        // Both properties are set through reflection, so that result reports the
                        // decoded string.
                        System.Reflection.PropertyInfo AttemptedValueProperty = valueProviderResult.GetType().GetProperty("AttemptedValue");
                        AttemptedValueProperty.SetValue(valueProviderResult, value, null);
                        System.Reflection.PropertyInfo RawValueProperty = valueProviderResult.GetType().GetProperty("RawValue");
                        RawValueProperty.SetValue(valueProviderResult, value, null);
                    }
                }
            }
        }
    }
}
