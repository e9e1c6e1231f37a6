/*
 * Wires the site together at startup: the default route, a Windsor container behind the global
 * service locator so the authentication provider can be resolved, decoding of $-encoded route
 * values, serving of resources embedded in plugin assemblies, and the plugin view engine. The
 * assembly attribute makes this site's own DLL a linked plugin.
 */
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator;
using EVTELIO.Core;
using EVTELIO.Core.Authentication;
using EVTELIO.Core.Lib;

// The site's own assembly is its plug-in: its embedded view is found under ~/Plugins/Example.dll/.
[assembly: PluginViewLocations(viewLocations = new[] { "~/Plugins/Example.dll/Example.Views.{1}.{0}.aspx" },
    addLink = true, name = "Plugin page", controller = "Home", action = "Plugin", area = "")]

namespace Example
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });

            var container = new WindsorContainer();
            container.Register(Component.For<IAuthenticationProvider>().ImplementedBy<AuthenticationProvider>());
            var locator = new WindsorServiceLocator(container);
            // The lambda returns the same locator instance on every call.
            ServiceLocator.SetLocatorProvider(() => locator);

            EncodedRouteValueProviderFactory.Register();
            HostingEnvironment.RegisterVirtualPathProvider(new AssemblyResourceProvider());
            PluginHelper.InitializePluginsAndLoadViewLocations();
        }
    }
}
