/*
 * Accordion view model: a heading, id and rich-text ingress over a list of panels. Each panel has
 * a title, rich text, an icon URL, an accepted answer and its own Accordion, so panels can contain
 * further accordions. The accepted answer keeps rich text alongside a nullable Blazor
 * RenderFragment.
 */
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Models.prinoria.se
{
    public class Accordion
    {
        public string rubrik { get; set; }
        public string Id { get; set; }
        public List<RichTextItem> Ingress { get; set; } = new List<RichTextItem>();
        public List<AccordionMultiSelect> Accordions { get; set; } = new List<AccordionMultiSelect>();

    }

    public class AccordionMultiSelect
    {
        public string Title { get; set; }
        public List<RichTextItem> Text { get; set; } = new List<RichTextItem>();
        public string IconUrl { get; set; }
        public AcceptedAnswer AcceptedAnswer { get; set; }
        public Accordion accordion { get; set; }
    }

    public class AcceptedAnswer
    {
        public List<RichTextItem> text { get; set; } = new List<RichTextItem>();
        public RenderFragment? renderFragment { get; set; }
    }
}
