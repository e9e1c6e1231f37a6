/*
 * Checks the markup and script that the HTML helpers generate by comparing strings. The Angular
 * tests cover template rewriting, the rendered result region and how the script generator's
 * options change its output. The context-menu test checks that both ContextMenu overloads emit the
 * same markup and that an empty item list gives an empty string. Brace counts serve as a quick
 * check that the generated script is balanced.
 */
using System.Collections.Generic;
using System.Linq;
using EVTELIO.Core;
using EVTELIO.Core.HelperClasses;
using EVTELIO.Core.Helpers;
using EVTELIO.Core.Helpers.MyAngular;
using Xunit;

namespace EVTELIO.Core.Tests
{
    public class HelperTests
    {
        [Fact]
        public void AngularTemplateUsesContent()
        {
            // Each {model.x} placeholder becomes an Angular binding on content, e.g. {model.age}
            // becomes {{content.age}}.
            Assert.Equal("<td>{{content.name}}</td><td>{{content.age}}</td>",
                Angular.GetHtmlFromTemplate("<td>{model.name}</td><td>{model.age}</td>"));
        }

        [Fact]
        public void RenderTemplateWritesTemplateTargetAndScript()
        {
            var html = MyAngularHelper.RenderTemplate(null, "<table></table>", "/Home/Data", null, false, false, false, "f", false).ToString();

            // The template goes into a hidden divResultShow, followed by an empty RenderTemplate
            // target and then the script.
            Assert.StartsWith("<Div Id=\"divResultShow\" style=\"display: none;\"><table></table></Div><Div Id=\"RenderTemplate\"></Div><script", html);
            Assert.Contains("$http({ method: 'POST', url: '/Home/Data'}).", html);
            // With these false flags, neither the if gate nor the angExample table code is
            // emitted.
            Assert.DoesNotContain("if(", html);
            Assert.DoesNotContain("angExample", html);
            Assert.Equal(html.Count(c => c == '{'), html.Count(c => c == '}'));
        }

        [Fact]
        public void AngularScriptParamGateAndTableOptions()
        {
            var param = new Dictionary<string, string> { { "id", "5" }, { "name", "'x'" } };

            var script = MyAngularHelper.GenreateAngularScript("/u", param, true, true, true, "report", false);
            // Values are inserted as written: 5 stays a number and 'x' keeps its own quotes, while
            // the keys are quoted.
            Assert.Contains("var param={'id':5,'name':'x'};", script);
            Assert.Contains("if(false){", script);
            Assert.Contains("data: param", script);
            Assert.Contains("$('#RenderTemplate #angExample tbody tr').remove();", script);
            Assert.Contains("$.MyDataTable($('#RenderTemplate #angExample'), 'report', true);", script);
            Assert.Equal(script.Count(c => c == '{'), script.Count(c => c == '}'));

            // Only the fourth and last arguments change from the first call. The output now reads
            // if(true){ and the data-table call is gone.
            script = MyAngularHelper.GenreateAngularScript("/u", param, true, false, true, "report", true);
            Assert.Contains("if(true){", script);
            Assert.Contains("$('#angExample').append(menu)", script);
            Assert.DoesNotContain("MyDataTable", script);
        }

        [Fact]
        public void ContextMenuMarkupFromBothOverloads()
        {
            var items = new List<ContextMenuViewModel>
            {
                new ContextMenuViewModel { title = "Edit row", name = "Edit", value = "edit", cssClass = "",
                    props = new contextMenuProps { isajaxUrl = true, action = "Edit", url = null } }
            };

            var html = ContextMenuHelper.ContextMenu("grid", items);
            // The HtmlHelper overload accepts a null helper and must render the same string as the
            // plain overload.
            Assert.Equal(html, ContextMenuHelper.ContextMenu(null, "grid", items).ToString());
            Assert.Contains("$.MyContextMenu($('#grid'));", html);
            Assert.Contains("<ul class=\"contextMenu\" id=\"myContextMenu\"", html);
            Assert.Contains("<a alt=\"edit\" href=\"#edit\" id=\"grid_edit\">Edit</a>", html);
            Assert.Contains("<input class=\"isajaxUrl\" type=\"hidden\" value=\"True\">", html);
            Assert.Contains("<input class=\"action\" type=\"hidden\" value=\"Edit\">", html);
            // A null url is written as two HTML-encoded single quotes, and an unset isNew as
            // False.
            Assert.Contains("<input class=\"url\" type=\"hidden\" value=\"&#39;&#39;\">", html);
            Assert.Contains("<input class=\"isNew\" type=\"hidden\" value=\"False\">", html);

            Assert.Equal("", ContextMenuHelper.ContextMenu("grid", new List<ContextMenuViewModel>()));
            Assert.Equal("", ContextMenuHelper.ContextMenu(null, "grid", new List<ContextMenuViewModel>()).ToString());
        }
    }
}
