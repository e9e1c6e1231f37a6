/*
 * Builds the HTML for a context menu bound to one page element, and loads menu entries for an
 * area, controller and action from a JSON file. getContextMenus supplies the ContextMenuViewModel
 * list that either ContextMenu overload turns into a script block plus a hidden ul; both overloads
 * emit the same markup, one wrapped for Razor and one as a plain string. Each item becomes an li
 * holding hidden inputs, one per public property of its props object, followed by an anchor.
 * Failures in these methods yield empty output instead of an exception.
 */
namespace EVTELIO.Core.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Web;
    using System.Web.Mvc;
    using Newtonsoft.Json;

    public static class ContextMenuHelper
    {
        /// <summary>
        /// Extension form for views; wrapping the markup in MvcHtmlString stops Razor from encoding
        /// it a second time.
        /// </summary>
        public static MvcHtmlString ContextMenu(this HtmlHelper helper, string tableElement, List<ContextMenuViewModel> items)
        {
            // Any exception while building, such as null items, a null cssClass or a null props on
            // an item, drops the whole menu and returns empty markup.
            try
            {
                // An empty list renders nothing, not even the script reference.
                if (items.Count() > 0)
                {
                    //Generate all the new HTML markup
                    StringBuilder html = new StringBuilder();

                    //Add a little bit of context menu mojo with jQuery
                    StringBuilder scripts = new StringBuilder();

                    //Reference script
                    scripts.AppendLine(@"<script src='/Scripts/MyContextMenu.js' type='text/javascript'></script>");

                    scripts.AppendLine("<script type='text/javascript'>");
                    // Opens a DOM-ready handler that passes the jQuery object for #tableElement to
                    // the plug-in; tableElement is pasted in as is, and the handler is closed only
                    // after the items loop.
                    scripts.AppendLine("$(function(){ $.MyContextMenu($('#" + tableElement + "')); ");

                    //<ul>
                    TagBuilder ul = new TagBuilder("ul");
                    // The id, class and starting position are the same for every call; display:
                    // none keeps the list hidden when the page first renders.
                    ul.MergeAttribute("id", "myContextMenu");
                    ul.MergeAttribute("class", "contextMenu");
                    ul.MergeAttribute("style", "top: 3151px; left: 558px; display: none;");

                    //loop                    
                    StringBuilder sbLis = new StringBuilder();
                    foreach (ContextMenuViewModel li in items)
                    {
                        // The item's value serves as the li class, the anchor href fragment, the
                        // alt text and part of the anchor id.
                        TagBuilder liTag = new TagBuilder("li");
                        liTag.MergeAttribute("class", li.value);
                        liTag.MergeAttribute("title", li.title);

                        //Anchor
                        TagBuilder liatag = new TagBuilder("a");
                        // An empty cssClass leaves the anchor with no class attribute at all.
                        if (!li.cssClass.Equals(""))
                        {
                            liatag.MergeAttribute("class", li.cssClass);
                        }
                        liatag.MergeAttribute("href", "#" + li.value);
                        liatag.MergeAttribute("alt", li.value);
                        liatag.SetInnerText(li.name);
                        // For example, table "grid" and value "edit" give the id "grid_edit", so
                        // ids stay distinct within a table only while values differ.
                        string elementid = tableElement + "_" + li.value;
                        liatag.MergeAttribute("id", elementid);

                        //get the properties of the menu item
                        var propsType = li.props.GetType();

                        // Each public instance property of the props object's runtime type,
                        // anonymous types included, becomes one hidden input whose class is the
                        // property name.
                        foreach (var prop in propsType.GetProperties())
                        {
                            TagBuilder inputTag = new TagBuilder("input");
                            inputTag.MergeAttribute("type", "hidden");
                            inputTag.MergeAttribute("class", prop.Name);
                            // Matching "bool" in the lower-cased full type name catches both bool
                            // and bool?, because the nullable's full name contains System.Boolean.
                            if (prop.PropertyType.FullName.ToLower().Contains("bool"))
                            {
                                object myVal = prop.GetValue(li.props, null);
                                // A null boolean is written as "False"; a set one is written as
                                // "True" or "False".
                                inputTag.MergeAttribute("value", (myVal == null ? false : myVal) + "");
                            }
                            else
                            {
                                object myVal = prop.GetValue(li.props, null);
                                // A null non-boolean value is written as two single quotes rather
                                // than an empty string; other values use ToString, so 42 gives
                                // "42".
                                inputTag.MergeAttribute("value", (myVal == null ? "''" : myVal) + "");
                            }
                            // Inputs are appended as raw HTML ahead of the anchor, so each li
                            // holds its hidden inputs first and the link last.
                            liTag.InnerHtml += inputTag.ToString();
                        }

                        liTag.InnerHtml += liatag.ToString();
                        sbLis.AppendLine(liTag.ToString());
                    }

                    // Closes the DOM-ready function opened before the loop; the scripts are then
                    // placed before the ul in the output.
                    scripts.AppendLine("});</script>");
                    ul.InnerHtml = sbLis.ToString();

                    //Output it
                    html.Append(scripts).Append(ul);
                    return MvcHtmlString.Create(html.ToString());
                }
                return MvcHtmlString.Create("");
            }
            catch (Exception)
            {
                return MvcHtmlString.Create("");
            }
        }

        /// <summary>
        /// Reads ~/Content/contextMenu.json on every call and returns the menus of all entries
        /// whose area, controller and action equal the arguments, flattened in file order; MapPath
        /// needs HttpContext.Current.
        /// </summary>
        public static List<ContextMenuViewModel> getContextMenus(string area, string controller , string action)
        {
            StreamReader streamReader = null;
            // Starts empty, so the catch block and a null deserialization result both return an
            // empty list.
            List<ContextMenuViewModel> contextMenuViewModels = new List<ContextMenuViewModel>();
            try
            {
                //read file from Content/contextMenu.json
                streamReader = new StreamReader(HttpContext.Current.Server.MapPath("~/Content/contextMenu.json"));
                var contents = streamReader.ReadToEnd();

                //bind all contextMenu to viewmodel
                ContextMenuCollection listContextMenus = JsonConvert.DeserializeObject<ContextMenuCollection>(contents);

                if (listContextMenus != null)
                {
                    if (listContextMenus.list.Count() > 0)
                    {
                        //get all context menus base on area , controller and action
                        var rltMenus = listContextMenus.list.Where(x => (x.area.Equals(area) && x.controller.Equals(controller) && x.action.Equals(action)));

                        //Convert to list contextMenu for easy listing
                        contextMenuViewModels = rltMenus.SelectMany(x => x.menus).ToList();
                    }
                }
                return contextMenuViewModels;
            }
            catch (Exception)
            {
                // A missing file, unreadable JSON, or a null list or menus collection all land
                // here and yield an empty list.
                return contextMenuViewModels;
            }
            finally
            {
                // Runs on both paths; the reader is null only when opening the file failed.
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Emits the same markup as the MvcHtmlString overload, returned as a plain string.
        /// </summary>
        public static string ContextMenu(string tableElement, List<ContextMenuViewModel> items)
        {
            try
            {
                if (items.Count() > 0)
                {
                    //Generate all the new HTML markup
                    StringBuilder html = new StringBuilder();

                    //Add a little bit of context menu mojo with jQuery
                    StringBuilder scripts = new StringBuilder();

                    //Reference script
                    scripts.AppendLine(@"<script src='/Scripts/MyContextMenu.js' type='text/javascript'></script>");

                    scripts.AppendLine("<script type='text/javascript'>");
                    scripts.AppendLine("$(function(){ $.MyContextMenu($('#" + tableElement + "')); ");

                    //<ul>
                    TagBuilder htmlUL = new TagBuilder("ul");
                    htmlUL.MergeAttribute("id", "myContextMenu");
                    htmlUL.MergeAttribute("class", "contextMenu");
                    htmlUL.MergeAttribute("style", "top: 3151px; left: 558px; display: none;");

                    //loop                    
                    StringBuilder sbLis = new StringBuilder();
                    foreach (ContextMenuViewModel li in items)
                    {
                        TagBuilder htmlLi = new TagBuilder("li");
                        htmlLi.MergeAttribute("class", li.value);
                        htmlLi.MergeAttribute("title", li.title);

                        //Anchor
                        TagBuilder htmlATag = new TagBuilder("a");
                        if (!li.cssClass.Equals(""))
                        {
                            htmlATag.MergeAttribute("class", li.cssClass);
                        }
                        htmlATag.MergeAttribute("href", "#" + li.value);
                        htmlATag.MergeAttribute("alt", li.value);
                        htmlATag.SetInnerText(li.name);
                        string elementid = tableElement + "_" + li.value;
                        htmlATag.MergeAttribute("id", elementid);

                        //get the properties of the menu item
                        var propsType = li.props.GetType();

                        foreach (var prop in propsType.GetProperties())
                        {
                            TagBuilder htmlInputTag = new TagBuilder("input");
                            htmlInputTag.MergeAttribute("type", "hidden");
                            htmlInputTag.MergeAttribute("class", prop.Name);
                            if (prop.PropertyType.FullName.ToLower().Contains("bool"))
                            {
                                object myVal = prop.GetValue(li.props, null);
                                htmlInputTag.MergeAttribute("value", (myVal == null ? false : myVal) + "");
                            }
                            else
                            {
                                object myVal = prop.GetValue(li.props, null);
                                htmlInputTag.MergeAttribute("value", (myVal == null ? "''" : myVal) + "");
                            }

                            htmlLi.InnerHtml += htmlInputTag.ToString();

                        }

                        htmlLi.InnerHtml += htmlATag.ToString();
                        sbLis.AppendLine(htmlLi.ToString());


                    }

                    scripts.AppendLine("});</script>");
                    htmlUL.InnerHtml = sbLis.ToString();

                    //Output it
                    html.Append(scripts).Append(htmlUL);
                    return html.ToString();
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
