/*
 * Turns a single-brace template into Angular markup bound to content: each brace is doubled, the
 * name before the first dot of the first expression is taken, and that name is replaced
 * everywhere.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace EVTELIO.Core.HelperClasses
{
    public static class Angular
    {
        /// <summary>
        /// replace {{modelname.var}} to {{content.var}}
        /// e.g. <div ng-include="content"></div>
        /// </summary>
        /// <param name="template">{{modelname.var}}</param>
        public static string GetHtmlFromTemplate(string template)
        {
            var newtemp = template.Replace("{", "{{").Replace("}", "}}");
            // Newlines are dropped only for matching; First throws when the template has no braced
            // expression.
            string str = Regex.Matches(newtemp.Replace(System.Environment.NewLine, ""), @"\{\{([^}]*)\}\}")
                            .Cast<Match>()
                            .Select(x => x.Groups[1].Value)
                            .Select(s => s.Split('.')[0])
                            .First();
            // Plain string replace, so "{user.name} user" becomes "{{content.name}} content".
            newtemp = newtemp.Replace(str, "content");
            return newtemp;
        }


    }
}
