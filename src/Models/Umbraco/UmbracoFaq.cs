/*
 * Mirrors a FAQ listing: UmbracoFaqList holds a total and an array of FAQ items. Each item has a
 * faqObject block list whose entries carry a heading, buttons and a questions list. Questions nest
 * two levels: a first-level question has a name, answer text, a heading and its own questions,
 * while a second-level one has only a name and answer. Rich text appears as tag and elements trees
 * at each depth, split into numbered classes by shape.
 */
namespace Components.Prinoria.Models.Umbraco
{
    public class UmbracoFaq
    {
        public string name { get; set; }
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties properties { get; set; }
    }

    public class UmbracoFaqList
    {
        public int total { get; set; }
        public UmbracoFaq[] items { get; set; }
    }

    /// <summary>
    /// This top-level Properties is the one UmbracoFaq uses. SiteFooter, SiteMenu and AppLink each
    /// declare a nested Properties that takes precedence inside them.
    /// </summary>
    public class Properties
    {
        public Faqobject faqObject { get; set; }
    }

    public class Faqobject
    {
        public Item1[] items { get; set; }
    }

    public class Item1
    {
        public Content content { get; set; }
        public object settings { get; set; }
    }

    public class Content
    {
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties1 properties { get; set; }
    }

    public class Properties1
    {
        public Rubrik rubrik { get; set; }
        public Questions questions { get; set; }
        public Faqbutton[] faqButton { get; set; }
        public object[] faq2LevelButton { get; set; }
    }

    public class Rubrik
    {
        public string tag { get; set; }
        public Attributes attributes { get; set; }
        public Element[] elements { get; set; }
    }

    /// <summary>
    /// Has no members, so any attribute data bound to it is not kept.
    /// </summary>
    public class Attributes
    {
    }

    public class Element
    {
        public string tag { get; set; }
        public ElementText[] elements { get; set; }
    }

    /// <summary>
    /// Leaf level shared by several trees: text and tag, with no further children.
    /// </summary>
    public class ElementText
    {
        public string text { get; set; }
        public string tag { get; set; }
    }

    public class Questions
    {
        public Item2[] items { get; set; }
    }

    public class Item2
    {
        public Content1 content { get; set; }
        public object settings { get; set; }
    }

    public class Content1
    {
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties2 properties { get; set; }
    }

    /// <summary>
    /// First question level, which can hold its own heading and a questions list, and that list is
    /// what allows a second level.
    /// </summary>
    public class Properties2
    {
        public Faqname fAQname { get; set; }
        public Answertext answerText { get; set; }
        public Rubrik1 rubrik { get; set; }
        public Questions1 questions { get; set; }
    }

    public class Faqname
    {
        public string tag { get; set; }
        public Element4[] elements { get; set; }
    }

    public class Answertext
    {
        public string tag { get; set; }
        public Element4[] elements { get; set; }
    }

    public class Element4
    {
        public string tag { get; set; }
        public ElementText[] elements { get; set; }
    }

    public class Rubrik1
    {
        public string tag { get; set; }
        public Element4[] elements { get; set; }
    }

    public class Questions1
    {
        public Item3[] items { get; set; }
    }

    public class Item3
    {
        public Content2 content { get; set; }
        public object settings { get; set; }
    }

    public class Content2
    {
        public string id { get; set; }
        public string contentType { get; set; }
        public Properties3 properties { get; set; }
    }

    /// <summary>
    /// Second question level has only a name and answer, so any deeper questions in the data are
    /// not mapped.
    /// </summary>
    public class Properties3
    {
        public Faqname1 fAQname { get; set; }
        public Answertext1 answerText { get; set; }
    }

    public class Faqname1
    {
        public string tag { get; set; }
        public Element8[]? elements { get; set; }
    }

    /// <summary>
    /// Unlike the other element classes, Element8 can carry text directly as well as child
    /// elements, and all its members are nullable.
    /// </summary>
    public class Element8
    {
        public string? text { get; set; }
        public string? tag { get; set; }
        public ElementText[]? elements { get; set; }
    }

    public class Answertext1
    {
        public string tag { get; set; }
        public Element10[] elements { get; set; }
    }

    public class Element10
    {
        public string tag { get; set; }
        public ElementText[] elements { get; set; }
    }

    /// <summary>
    /// url and target are typed object, so any JSON shape, including null, can bind to them.
    /// </summary>
    public class Faqbutton
    {
        public object url { get; set; }
        public string title { get; set; }
        public object target { get; set; }
        public string destinationId { get; set; }
        public string destinationType { get; set; }
        public string linkType { get; set; }
    }
}
