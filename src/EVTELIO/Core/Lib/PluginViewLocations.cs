using System;

namespace EVTELIO.Core.Lib
{
    /// <summary>
    /// Marks a plugin assembly: its view locations, and the link PluginHelper.GetPluginActions lists when addLink is set.
    /// e.g. [assembly: PluginViewLocations(viewLocations = new[] { "~/Plugins/MyPlugin.dll/MyPlugin.Views.{1}.{0}.aspx" }, addLink = true, name = "My plugin", controller = "Home", action = "Plugin", area = "")]
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PluginViewLocations : Attribute
    {
        public string[] viewLocations { get; set; }
        public bool addLink { get; set; }
        public string name { get; set; }
        public string controller { get; set; }
        public string action { get; set; }
        public string area { get; set; }
    }
}
