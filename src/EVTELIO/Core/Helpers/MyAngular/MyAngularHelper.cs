/*
 * Emits markup and an inline AngularJS script that fetch JSON by POST and render it through a
 * hidden template. RenderTemplate writes a hidden div holding the template, an empty div with id
 * RenderTemplate, and the script from GenreateAngularScript. The script defines module myApp with
 * controller ContentCtrl, which puts the response's data and menu on the scope, and a directive
 * onLastRepeat that calls OnRenderComplete once the last repeated item is linked. OnRenderComplete
 * and InitRenderTemplate copy the hidden div's markup into the visible one and, for tables, give
 * it the id angExample and optionally call $.MyDataTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;

namespace EVTELIO.Core.Helpers.MyAngular
{
    public static class MyAngularHelper
    {
        /// <summary>
        /// The template string is placed unescaped as the hidden div's inner HTML, and the flags
        /// and FileName go straight to GenreateAngularScript.
        /// </summary>
        public static MvcHtmlString RenderTemplate(this HtmlHelper helper,string template,string url, Dictionary<string, string> param,bool IsTable,bool IsApplyMyDataTable,bool IsApplyTableTools,string FileName,bool OnPageLoadData)
        {
            StringBuilder TemplateStr = new StringBuilder();
            // Hidden source copy: both generated JavaScript functions read its html() and copy it
            // into the RenderTemplate div.
            TagBuilder div = new TagBuilder("Div");
            div.MergeAttribute("Id", "divResultShow");
            div.MergeAttribute("style", "display: none;");
            div.InnerHtml = template;
            TagBuilder div1 = new TagBuilder("Div");
            div1.MergeAttribute("Id", "RenderTemplate");
            TemplateStr.Append(div);
            TemplateStr.Append(div1);
            TemplateStr.Append(GenreateAngularScript(url,param,IsTable,IsApplyMyDataTable,IsApplyTableTools,FileName,OnPageLoadData));
            return MvcHtmlString.Create(TemplateStr.ToString());
        }

        /// <summary>
        /// Returns a complete script element as a string. When param is null no param variable is
        /// emitted, the POSTs carry no data and the first request runs on load unconditionally;
        /// otherwise OnPageLoadData decides whether it runs.
        /// </summary>
        public static string GenreateAngularScript(string url, Dictionary<string, string> param, bool IsTable, bool IsApplyMyDataTable, bool IsApplyTableTools, string FileName,bool OnPageLoadData)
        {
            StringBuilder script = new StringBuilder();
            script.AppendLine("<script type='text/javascript'>");
            StringBuilder paramStr = new StringBuilder();
            if (param != null)
            {
                paramStr.Append("var param={");
                foreach (KeyValuePair<string, string> item in param)
                {
                    // The closing brace goes after the last pair. Keys are single-quoted but
                    // values are written as raw JavaScript, so {id: "5", name: "'x'"} yields var
                    // param={'id':5,'name':'x'};.
                    if (param.Last().Equals(item))
                    {
                        paramStr.Append("'" + item.Key + "':" + item.Value + "};");
                    }
                    else
                    {
                        paramStr.Append("'" + item.Key + "':" + item.Value + ",");
                    }
                }
            }
            script.AppendLine("angular.module('myApp', [])");
            script.AppendLine(".directive('onLastRepeat', function () {");
            script.AppendLine("return function (scope, element, attrs) {");
            // scope.$last is true only for the final item of an ng-repeat; the 1 ms timeout lets
            // the DOM update before OnRenderComplete reads it.
            script.AppendLine("if (scope.$last) setTimeout(function () {");
            script.AppendLine("OnRenderComplete(scope.menu);");
            script.AppendLine("}, 1);");
            script.AppendLine("};");
            script.AppendLine("})");
            script.AppendLine(".controller('ContentCtrl', function ($scope, $http) {");
            script.AppendLine("$scope.contents = [];");
            if (param != null)
            {
                script.AppendLine(paramStr.ToString());
                // The C# bool prints as True or False, so it is lowercased into a JavaScript
                // literal; the matching closing brace is emitted after the success handler.
                script.AppendLine("if("+ OnPageLoadData.ToString().ToLower() +"){");
                script.AppendLine("$http({ method: 'POST', url: '" + url + "', data: param }).");
            }
            else
                script.AppendLine("$http({ method: 'POST', url: '" + url + "'}).");
            script.AppendLine("success(function (data, status, headers, config) {");
            script.AppendLine("$scope.contents = data.data;");
            script.AppendLine("$scope.menu = data.menu;");
            // With no rows the repeat never reaches $last, so the directive never fires and
            // InitRenderTemplate must render the empty template instead.
            script.AppendLine("if (data.data.length == 0) {");
            script.AppendLine("InitRenderTemplate();");
            script.AppendLine("}");
            script.AppendLine("})");
            if (param != null)
                script.AppendLine("}");
            script.AppendLine("$scope.update = function () {");
            script.AppendLine("");
            if (param != null)
            {
                // The same literal object is declared again here, so update posts the values fixed
                // when the page was generated.
                script.AppendLine(paramStr.ToString());
                script.AppendLine("$http({ method: 'POST', url: '" + url + "', data: param }).");
            }
            else
                script.AppendLine("$http({ method: 'POST', url: '" + url + "'}).");
            script.AppendLine("success(function (data, status, headers, config) {");
            script.AppendLine("$scope.contents = data.data;");
            script.AppendLine("$scope.menu = data.menu;");
            script.AppendLine("if (data.data.length == 0) {");
            script.AppendLine("InitRenderTemplate();");
            script.AppendLine("}");            
            script.AppendLine("});");
            script.AppendLine("}");
            script.AppendLine("});");
            script.AppendLine("function InitRenderTemplate() {");
            script.AppendLine("$('#RenderTemplate').html($('#divResultShow').html());");
            if (IsTable)
            {
                script.AppendLine("$('#RenderTemplate table').attr('Id', 'angExample')");
                // Drops the template's body rows so the table shows only its header when there is
                // no data.
                script.AppendLine("$('#RenderTemplate #angExample tbody tr').remove();");
                if (IsApplyMyDataTable)
                {
                    // FileName and the lowercased IsApplyTableTools flag are emitted as the
                    // plugin's second and third arguments.
                    script.AppendLine("$.MyDataTable($('#RenderTemplate #angExample'), '" + FileName + "', "+ IsApplyTableTools.ToString().ToLower() +");");
                }
            }
            script.AppendLine("}");
            script.AppendLine("function OnRenderComplete(menu) {");
           
            if (IsTable)
            {
                script.AppendLine("$('#RenderTemplate').html($('#divResultShow').html());");
                script.AppendLine("$('#RenderTemplate table').attr('Id', 'angExample');");
                // Appends the menu value from the response to the table after the copied markup.
                script.AppendLine("$('#angExample').append(menu)");
                if (IsApplyMyDataTable)
                {
                    script.AppendLine("$.MyDataTable($('#RenderTemplate #angExample'), '" + FileName + "', " + IsApplyTableTools.ToString().ToLower() + ");");
                }
            }
            script.AppendLine("}");
            script.AppendLine("</Script>");
            return script.ToString();
        }
    }
}
