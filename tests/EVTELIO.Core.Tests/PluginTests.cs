/*
 * Checks plugin discovery with two plugins. One is this test assembly, marked with a linked
 * PluginViewLocations attribute; the other is an in-memory assembly built in the static
 * constructor without a link. The first test expects both to be found and only the linked one to
 * yield an action. The second expects the view engine to get the default WebForm locations
 * followed by both plugins' locations.
 */
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Web.Mvc;
using EVTELIO.Core.Lib;
using Xunit;

[assembly: PluginViewLocations(viewLocations = new[] { "~/Plugins/EVTELIO.Core.Tests.dll/EVTELIO.Core.Tests.{0}.aspx" },
    addLink = true, name = "Tests", controller = "Home", action = "Plugin", area = "")]

namespace EVTELIO.Core.Tests
{
    public class PluginTests
    {
        // A second plug-in, loaded beside the test assembly, that asks for no link.
        static readonly AssemblyBuilder Unlinked;

        static PluginTests()
        {
            var builder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Unlinked"), AssemblyBuilderAccess.Run);
            builder.DefineDynamicModule("Unlinked");
            var type = typeof(PluginViewLocations);
            // Only viewLocations, addLink and name are set, through the parameterless constructor.
            builder.SetCustomAttribute(new CustomAttributeBuilder(type.GetConstructor(new System.Type[0]), new object[0],
                new[] { type.GetProperty("viewLocations"), type.GetProperty("addLink"), type.GetProperty("name") },
                new object[] { new[] { "~/Plugins/Unlinked.dll/Unlinked.{0}.aspx" }, false, "Unlinked" }));
            // The static constructor runs before either test touches Unlinked, so the assembly
            // already exists when the helper looks for plugins.
            Unlinked = builder;
        }

        [Fact]
        public void PluginsAreFoundAndOnlyLinkedOnesListed()
        {
            Assert.Contains(Unlinked, PluginHelper.GetPluginAssemblies());
            Assert.Contains(typeof(PluginTests).Assembly, PluginHelper.GetPluginAssemblies());

            var action = Assert.Single(PluginHelper.GetPluginActions());
            Assert.Equal("Tests", action.Name);
            Assert.Equal("Home", action.Controller);
            Assert.Equal("Plugin", action.Action);
        }

        [Fact]
        public void ViewEngineGetsThePluginViewLocations()
        {
            PluginHelper.InitializePluginsAndLoadViewLocations();

            var engine = Assert.IsType<PluginViewEngine>(Assert.Single(ViewEngines.Engines));
            // Skipping the WebForm defaults leaves only the added locations, which are sorted
            // because their order is not fixed.
            var added = engine.ViewLocationFormats.Skip(new WebFormViewEngine().ViewLocationFormats.Length);
            Assert.Equal(new[] { "~/Plugins/EVTELIO.Core.Tests.dll/EVTELIO.Core.Tests.{0}.aspx", "~/Plugins/Unlinked.dll/Unlinked.{0}.aspx" },
                added.OrderBy(l => l));
            Assert.Equal(engine.ViewLocationFormats, engine.PartialViewLocationFormats);
        }
    }
}
