/*
 * Blazor component parameters for a list of rich-text items, which defaults to two built-in
 * paragraphs, and a class string supplied by the parent.
 */
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class GDPR : ComponentBase
    {
        private List<RichTextItem> _gdprText = new List<RichTextItem>
        {
            new RichTextItem { HtmlTag = "p", Content = "<a href='/om-prinoria/hantering-av-personuppgifter-gdpr/' title='Så behandlar vi dina personuppgifter'>Så behandlar vi dina personuppgifter</a>" },
            new RichTextItem { HtmlTag = "p", Content = "Vi kan komma att kontakta dig för att hjälpa dig vidare." }
        };

        [Parameter]
        public List<RichTextItem> GdprText { 
            get => _gdprText; 
            set  
            {
                // Null or empty lists are ignored, so the default paragraphs stay in place; a
                // non-empty list replaces them by reference.
                if (value != null && value.Any())
                    _gdprText = value;
            }
        }

        [Parameter]
        public string UserClasses { get; set; } = "";
    }
}
