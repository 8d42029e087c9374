 using System.Text.Json.Serialization;
using Microsoft.JSInterop;

namespace Components.Prinoria.Component.ExpandableContent
{

    /// <summary>
    /// ExpandableContent_Header is a The Header used for Expandable Contents 
    /// </summary>
    public class ExpandableContent_Header
    {
        /// <summary>
        /// HeaderType sits beside the header text, and the class holds data only.
        /// </summary>
        public HeaderType HeaderType { get; set; }
        public string Header { get; set; }
    }
}
