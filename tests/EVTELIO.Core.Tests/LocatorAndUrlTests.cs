using System.Linq;
using System.Web.Mvc;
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
            Assert.Equal("a$2fb+c_d-e.f$3f", UrlValueEncoderDecoder.EncodeString("a/b c_d-e.f?"));
            Assert.Equal("$c3$bc", UrlValueEncoderDecoder.EncodeObject("ü"));
            Assert.Equal("a/b c ü?", UrlValueEncoderDecoder.DecodeString(UrlValueEncoderDecoder.EncodeString("a/b c ü?")));
        }
    }
}
