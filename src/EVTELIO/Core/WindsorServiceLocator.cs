/*
 * Adapts a Castle Windsor container to the CommonServiceLocator IServiceLocator interface,
 * forwarding each lookup and release to that container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Castle.Windsor;
using Castle.MicroKernel.Registration;
using CommonServiceLocator;

namespace EVTELIO.Core
{
    
    public class WindsorServiceLocator : IServiceLocator
    {
        /// <summary>
        /// Static, so all instances and users of the Container property share one container, and
        /// every constructor call replaces it for all of them.
        /// </summary>
        private static IWindsorContainer _Container;

        /// <summary>
        /// Without an argument a new, empty WindsorContainer is created, which replaces any
        /// container set before.
        /// </summary>
        public WindsorServiceLocator() : this(new WindsorContainer()) { }
        public WindsorServiceLocator(IWindsorContainer container)
        {
            Container = container;
        }

        public static IWindsorContainer Container
        {
            get { return _Container; }
            private set { _Container = value; }
        }
        public Object GetService(Type serviceType)
        {
            return Container.Resolve(serviceType);
        }

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            return Container.ResolveAll<TService>();
        }

        /// <summary>
        /// ResolveAll(Type) returns an untyped Array, so Cast&lt;object&gt; adapts it to the
        /// interface's sequence type.
        /// </summary>
        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return Container.ResolveAll(serviceType).Cast<object>();
        }

        public TService GetInstance<TService>()
        {
            return Container.Resolve<TService>();
        }

        public TService GetInstance<TService>(string key)
        {
            return Container.Resolve<TService>(key);
        }

        public object GetInstance(Type serviceType)
        {
            return GetService(serviceType);
        }

        public object GetInstance(Type serviceType, string key)
        {
            // Windsor takes the component key first and the service type second.
            return Container.Resolve(key, serviceType);
        }

      
        /// <summary>
        /// Hands the instance back to Windsor so it can end its tracking according to the
        /// component's lifestyle.
        /// </summary>
        public void Release(object instance)
        {
            Container.Release(instance);
        }
    }


}
