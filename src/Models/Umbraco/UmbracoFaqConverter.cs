/*
 * Maps Umbraco FAQ content into Accordion blocks and defines plain models for Umbraco links and
 * navigation. The single-FAQ ToFaq walks properties.faqObject.items. For each item it sets the
 * accordion heading from rubrik and adds one AccordionMultiSelect per question, with a title from
 * fAQname and an answer built from the answerText paragraphs. Null checks at each level skip
 * missing parts instead of throwing. The list overload maps each FAQ in turn through the single
 * one.
 */
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Components.Prinoria.Models.Umbraco
{
    public static class UmbracoFaqConverter
    {
        public static Accordion ToFaq(UmbracoFaq umbracoFaq)
        {
            var accordion = new Accordion();
            // When properties or faqObject is missing, an empty Accordion with no Id, heading or
            // questions is returned.
            if (umbracoFaq.properties is not null && umbracoFaq.properties.faqObject is not null)
            {
                accordion.Id = umbracoFaq.id;

                foreach (var item in umbracoFaq.properties.faqObject.items)
                {
                    if (item.content is not null && item.content.properties is not null)
                    {
                        // rubrik lives on the accordion, not on each item, so when several items
                        // carry a heading the one from the last item processed is kept.
                        if (item.content.properties.rubrik is not null)
                        {
                            // Each element with children overwrites rubrik, so the heading comes
                            // from the last non-empty element, with the text of all its children.
                            foreach (var element in item.content.properties.rubrik.elements)
                            {
                                if (element.elements is not null && element.elements.Any())
                                {
                                    // Child texts are joined with no separator: "How " and "to"
                                    // give "How to". A null text adds nothing, because
                                    // string.Concat treats null as empty.
                                    var text = string.Concat(element.elements.Select(e => e.text));
                                    accordion.rubrik = text;
                                }
                            }
                        }

                        if (item.content.properties.questions is not null)
                        {
                            foreach (var question in item.content.properties.questions.items)
                            {
                                if (question.content is not null && question.content.properties is not null)
                                {
                                    // Questions without content or properties produce no entry. A
                                    // question that has properties but lacks fAQname or answerText
                                    // is still added, with that part left at its default.
                                    var qa = new AccordionMultiSelect();
                                    if (question.content.properties.fAQname is not null)
                                    {
                                        // As with rubrik, the last non-empty element wins with the
                                        // text of all its children.
                                        foreach (var element in question.content.properties.fAQname.elements)
                                        {
                                            if (element.elements is not null && element.elements.Any())
                                            {
                                                var text = string.Concat(element.elements.Select(e => e.text));
                                                qa.Title = text;
                                            }
                                        }
                                    }

                                    if (question.content.properties.answerText is not null)
                                    {
                                        // Each non-empty element is appended as its own paragraph,
                                        // always wrapped in a "p" tag.
                                        var richtext = new List<RichTextItem>();
                                        foreach (var element in question.content.properties.answerText.elements)
                                        {
                                            if (element.elements is not null && element.elements.Any())
                                            {
                                                var text = string.Concat(element.elements.Select(e => e.text));

                                                richtext.Add(new RichTextItem
                                                {
                                                    Content = text,
                                                    HtmlTag = "p"
                                                });

                                                // AcceptedAnswer is reassigned each time but always
                                                // wraps the same growing list, so it ends up holding
                                                // every paragraph. Example: three answer elements,
                                                // one with no children, give two "p" items. If no
                                                // element has children, AcceptedAnswer is never set.
                                                qa.AcceptedAnswer = new AcceptedAnswer
                                                {
                                                    text = richtext,
                                                };
                                            }
                                        }
                                    }
                                    // Questions are appended in source order across all items, so
                                    // one accordion collects the questions of every item.
                                    accordion.Accordions.Add(qa);
                                }
                            }

                        }
                    }

                }

            }

            return accordion;
        }

        /// <summary>
        /// Produces one Accordion per entry in faqList.items, in the same order and with the same
        /// count.
        /// </summary>
        public static List<Accordion> ToFaq(UmbracoFaqList faqList)
        {
            List<Accordion> accordions = new List<Accordion>();
            foreach (var item in faqList.items)
            {
                var accordion = ToFaq(item);
                accordions.Add(accordion);
            }

            return accordions;
        }
    }



    /// <summary>
    /// Represents a link in Umbraco
    /// </summary>
    public class UmbracoLink
    {
        public string url { get; set; }
        public string title { get; set; }
        public string target { get; set; }
        public string destinationId { get; set; }
        public string destinationType { get; set; }
        /// <summary>
        /// Holds the target path together with its startItem id and path.
        /// </summary>
        public Route route { get; set; }
        public string linkType { get; set; }
    }

    public class Route
    {
        public string path { get; set; }
        public StartItem startItem { get; set; }
    }

    public class StartItem
    {
        public string id { get; set; }
        public string path { get; set; }
    }

    /// <summary>
    /// Nav to use with Umbraco
    /// </summary>
    public class UmbracoNav
    {
        public Guid? Key { get; set; }

        public string? Name { get; set; }

        public string? Title { get; set; }

        public string? Url { get; set; }

        public string? Target { get; set; }

        public string? Noopener { get; set; }

        public string? Noreferrer { get; set; }

        /// <summary>
        /// Defaults to an empty IconItem, so a new nav entry has a non-null ImageUrl until it is
        /// set.
        /// </summary>
        public IconItem? ImageUrl { get; set; } = new();

        public bool? Collapsed { get; set; }

        public bool? IncludeChildNodes { get; set; }

        public bool? DisplayAsLabel { get; set; }
        /// <summary>
        /// Nested entries of the same type, so a nav forms a tree of any depth.
        /// </summary>
        public IEnumerable<UmbracoNav>? Children { get; set; }

        /// <summary>
        /// Every new entry is a "link" unless the caller sets another menu item type.
        /// </summary>
        public string MenuItemType { get; set; } = "link";
    }
}
