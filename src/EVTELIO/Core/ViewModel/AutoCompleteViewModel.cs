/*
 * Carries settings for an autocomplete field: the display and value field names, the AJAX URL, the
 * result limit, the search mode, the styling and the container element.
 */
using System.ComponentModel;

namespace EVTELIO.Core.ViewModel
{
    public class AutoCompleteViewModel
    {
        /// <summary>
        /// DefaultValue only records metadata; a new instance still has null strings, 0 and false
        /// until they are set.
        /// </summary>
        [DefaultValue("FieldName")]
        public string FieldName { get; set; }
        [DefaultValue("ValueField")]
        public string ValueField { get; set; }
        [DefaultValue("ajaxCallURL")]
        public string ajaxCallURL { get; set; }
        [DefaultValue(20)]
        public int maxResults { get; set; }
        [DefaultValue(false)]
        public bool IsOnceAjaxCall { get; set; }
        [DefaultValue("FieldStyleCss")]
        public string FieldStyleCss { get; set; }
        [DefaultValue("FieldTitle")]
        public string FieldTitle { get; set; }
        [DefaultValue(false)]
        public bool IsAllowMulipleSearch { get; set; }
        [DefaultValue("body")]
        public string ElementContainer { get; set; }
    }
}
