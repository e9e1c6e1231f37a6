/*
 * Extension on ControllerContext that reads the current area, controller and action from routing
 * data and asks ContextMenuHelper for the context-menu string of the given table id.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using EVTELIO.Core;
using EVTELIO.Core.Helpers;

namespace System
{
    public static class ContextMenu
    {
        public static string GetMenu(this ControllerContext Context, string TableId)
        {
            string result = "";
            // Any exception during lookup or building is swallowed, so the caller gets an empty
            // string, as with a null Context.
            try
            {
                //get context menu Items
                if (Context != null)
                {
                    string Controller = Context.RouteData.Values["Controller"] == null ? "" : Context.RouteData.Values["Controller"].ToString();
                    string Action = Context.RouteData.Values["Action"] == null ? "" : Context.RouteData.Values["Action"].ToString();
                    string Area = Context.RouteData.DataTokens["Area"] == null ? "" : Context.RouteData.DataTokens["Area"].ToString();

                    List<ContextMenuViewModel> Items = ContextMenuHelper.getContextMenus(Area, Controller, Action);
                    result = ContextMenuHelper.ContextMenu(TableId, Items);
                }
            }
            catch
            {
            }
            return result;
        }
    }
}
