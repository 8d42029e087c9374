/*
 * Radio option with the same members as UmbracoFormsOption: value, label, text, nullable selected
 * flag and extra key/value attributes.
 */
using System.Collections.Generic;

namespace Components.Prinoria.Models.Umbraco.Forms
{
    public class UmbracoFormsRadioOption
    {
        public string Value { get; set; }
        public string Label { get; set; }
        public string Text { get; set; }
        public bool? Selected { get; set; }
        public IEnumerable<KeyValuePair<string, object>> AdditionalAttributes { get; set; }
    }
}
