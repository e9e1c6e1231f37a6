/*
 * Finds plugin assemblies among those already loaded into the current AppDomain by looking for a
 * PluginViewLocations attribute, and uses that attribute's data in two ways.
 * InitializePluginsAndLoadViewLocations gathers the view locations and installs one
 * PluginViewEngine built from them. GetPluginActions turns attributes flagged with addLink into
 * PluginAction records. Both rely on GetPluginAssemblies, so assemblies loaded after a call are
 * not seen by it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using EVTELIO.Core.Lib;

namespace EVTELIO.Core.Lib
{
    public class PluginHelper
    {
        public static void InitializePluginsAndLoadViewLocations()
        {
            Assembly[] pluginAssemblies = GetPluginAssemblies();
            var viewLocations = new List<string>();
            //let's find the viewLocation and area attributes on the PluginViewLocations attributes
            foreach (PluginViewLocations p in pluginAssemblies.Select(plugin =>  plugin.GetCustomAttributes(typeof(PluginViewLocations), false).FirstOrDefault()).OfType<PluginViewLocations>())
            {
                // Only the first PluginViewLocations attribute of each assembly is read, and
                // OfType drops assemblies where FirstOrDefault gave null.
                viewLocations.AddRange(p.viewLocations);
            }

            // Any previously registered view engines, including the built-in ones, stop resolving
            // views once this runs.
            ViewEngines.Engines.Clear();

            //add the custom view engine
            ViewEngines.Engines.Add(new PluginViewEngine(viewLocations.ToArray()));
        }

        public static List<PluginAction> GetPluginActions() {
            Assembly[] pluginAssemblies = GetPluginAssemblies();
            var PluginActions = new List<PluginAction>() ;
            //let's find the viewLocation and area attributes on the PluginViewLocations attributes
            foreach (PluginViewLocations p in pluginAssemblies.Select(plugin => plugin.GetCustomAttributes(typeof(PluginViewLocations), false).FirstOrDefault()).OfType<PluginViewLocations>())
            {
                if (p.addLink)
                {
                    PluginActions.Add(new PluginAction() { Name = p.name, Action = p.action, Controller = p.controller, Area = p.area});
                }
            }
            return PluginActions;
        }

        public class PluginAction
        {
            public string Name { get; set; }
            public string Controller { get; set; }
            public string Action { get; set; }
            public string Area { get; set; }
        }
        //pulled out so we can use elsewhere
        public static Assembly[] GetPluginAssemblies()
        {
            IEnumerable<Assembly> pluginAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetCustomAttributes(typeof(PluginViewLocations), false).Count() > 0);

            // Assemblies with an equal manifest module ScopeName count as one, and Distinct keeps
            // the first in AppDomain order.
            return pluginAssemblies.Distinct(new DLLComparer()).ToArray();
        }

        class DLLComparer : IEqualityComparer<Assembly>
        {
            public bool Equals(Assembly x, Assembly y)
            {
                return x.ManifestModule.ScopeName == y.ManifestModule.ScopeName;
            }

            public int GetHashCode(Assembly obj)
            {
                return obj.ManifestModule.ScopeName.GetHashCode();
            }
        }

    }
}
