<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
  <% var login = CookieSetUp.ReadCookie(ViewContext.HttpContext.Request, "LoginUser");
     var prefs = CookieSetUp.ReadCookie(ViewContext.HttpContext.Request, "Prefs"); %>
  <p>LoginUser: <%: login == null ? "none" : login.Value %></p>
  <p>Prefs: <%: prefs == null ? "none" : prefs.Value %></p>

  <table id="grid"><tr><td>Right-click for the menu</td></tr></table>
  <%= ViewContext.Controller.ControllerContext.GetMenu("grid") %>

  <%= Html.RenderTemplate(Angular.GetHtmlFromTemplate("<table><tr ng-repeat=\"item in contents\" on-last-repeat><td>{item.name}</td></tr></table>"),
          Url.Action("Data"), null, true, false, false, "", true) %>

  <ul>
  <% foreach (var plugin in PluginHelper.GetPluginActions()) { %>
    <li><a href="<%= Url.Action(plugin.Action, plugin.Controller) %>"><%: plugin.Name %></a></li>
  <% } %>
  </ul>
</asp:Content>
