/*
 * Covers the Windsor-backed service locator and the $-escaping of route values, then runs
 * EncodedRedirectToRouteResult against hand-made HttpContextBase stubs. The stubs give an
 * application path of /, leave paths unchanged and record the redirect target instead of writing a
 * response, so the test can read the final URL. Routes are added to the global RouteTable.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator;
using Xunit;

namespace EVTELIO.Core.Tests
{
    public class LocatorAndUrlTests
    {
        public interface IGreeter { }
        public class Hello : IGreeter { }
        public class Hi : IGreeter { }

        [Fact]
        public void WindsorLocatesByTypeKeyAndAll()
        {
            var container = new WindsorContainer();
            container.Register(Component.For<IGreeter>().ImplementedBy<Hello>().Named("hello"),
                               Component.For<IGreeter>().ImplementedBy<Hi>().Named("hi"));
            var locator = new WindsorServiceLocator(container);

            // Without a key, Windsor returns the first registered component, here Hello.
            Assert.IsType<Hello>(locator.GetInstance<IGreeter>());
            Assert.IsType<Hi>(locator.GetInstance<IGreeter>("hi"));
            Assert.IsType<Hi>(locator.GetInstance(typeof(IGreeter), "hi"));
            Assert.Equal(2, locator.GetAllInstances<IGreeter>().Count());
            Assert.Equal(2, locator.GetAllInstances(typeof(IGreeter)).Count());

            ServiceLocator.SetLocatorProvider(() => locator);
            Assert.IsType<Hi>(ServiceLocator.Current.GetInstance<IGreeter>("hi"));
        }

        [Fact]
        public void RouteValuesEncodeAndDecode()
        {
            // The characters _ - . stay as they are and a space becomes +. Other bytes become $
            // plus two lower-case hex digits, e.g. / is $2f and ? is $3f.
            Assert.Equal("a$2fb+c_d-e.f$3f", UrlValueEncoderDecoder.EncodeString("a/b c_d-e.f?"));
            // Non-ASCII text is escaped per UTF-8 byte: ü has two bytes, and the emoji below has
            // four.
            Assert.Equal("$c3$bc", UrlValueEncoderDecoder.EncodeObject("ü"));
            Assert.Equal("a/b c ü?", UrlValueEncoderDecoder.DecodeString(UrlValueEncoderDecoder.EncodeString("a/b c ü?")));
            Assert.Equal("$f0$9f$98$80", UrlValueEncoderDecoder.EncodeString("\U0001F600"));
        }

        class Request : HttpRequestBase
        {
            public override string ApplicationPath { get { return "/"; } }
        }
        class Response : HttpResponseBase
        {
            public string Location;
            public override string ApplyAppPathModifier(string virtualPath) { return virtualPath; }
            public override void Redirect(string url, bool endResponse) { Location = url; }
        }
        class Context : HttpContextBase
        {
            /// <summary>
            /// One Response instance is kept so the test can read Location after the result runs,
            /// while Request is recreated on each access.
            /// </summary>
            public readonly Response Sent = new Response();
            public override HttpRequestBase Request { get { return new Request(); } }
            public override HttpResponseBase Response { get { return Sent; } }
        }
        class Home : Controller { }

        [Fact]
        public void RedirectUsesItsNamedRouteAndKeepsTheValues()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
            RouteTable.Routes.MapRoute("Value", "value/{id}", new { controller = "Home", action = "Show" });
            var context = new Context();
            var values = new RouteValueDictionary(new { controller = "Home", action = "Show", id = "a/b" });

            new EncodedRedirectToRouteResult("Value", values).ExecuteResult(new ControllerContext(context, new RouteData(), new Home()));
            // The named Value route folds controller and action into its fixed prefix, giving
            // /value/ plus the encoded id.
            Assert.Equal("/value/a$2fb", context.Sent.Location);
            // The dictionary passed in still holds its three entries after execution.
            Assert.Equal(3, values.Count);

            // Without a route name, the first matching route, Default, is used.
            new EncodedRedirectToRouteResult(values).ExecuteResult(new ControllerContext(context, new RouteData(), new Home()));
            Assert.Equal("/Home/Show/a$2fb", context.Sent.Location);
        }
    }
}
