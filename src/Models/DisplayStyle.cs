/*
 * Nine display modes, from the tab set through the FAQ list variants, numbered 0 to 8; TabSet is
 * the default.
 */
namespace Components.Prinoria.Models
{
    public enum DisplayStyle
    {
        TabSet,
        Accordion,
        AccordionFullWidth,
        AccordionMultipleSelect,
        List,
        Faq,
        FaqLeftArrow,
        FaqList,
        FaqListLeftArrow
    }
}
