/*
 * Builds a headed list of LinkItem entries from either menu shape defined in Menu.cs and makes the
 * list itself enumerable. The NavigationGroup conversion copies each Navigation's href and title;
 * the NavigationSection conversion copies each RelatedLink with its target and then appends any
 * MenuLinks. Enumerating reads LinkItems, which both conversions set.
 */
using System.Collections;
using System.Collections.Generic;
using Components.Prinoria.Models;

namespace Components.Prinoria
{
    public class LinkItemList : IEnumerable<LinkItem>
    {


        public string LinkListHeading { get; set; }
        public string SolrerenLinkListHeading { get; set; }
        public IEnumerable<LinkItem> LinkItems { get; set; }
        public IEnumerable<LinkItem> SolrerenMenusLinksItem { get; set; }

        

        /// <summary>
        /// Target is not copied, so every resulting item's TargetEnum falls back to _self.
        /// </summary>
        public static explicit operator LinkItemList(NavigationGroup NavGroup)
        {
            LinkItemList list = new LinkItemList();
            list.LinkListHeading = NavGroup.GroupName;
            List<LinkItem> linkItems = new List<LinkItem>();
            foreach (var item in NavGroup.NavGroup)
            {
                linkItems.Add(new LinkItem()
                {
                    Href = item.href,
                    Title = item.title
                });
            }
            list.LinkItems = linkItems;
            return list;
        }

        /// <summary>
        /// Result order is Links first, then MenuLinks; the Solreren properties stay unset.
        /// </summary>
        public static explicit operator LinkItemList(NavigationSection NavSection)
        {
            LinkItemList list = new LinkItemList();
            list.LinkListHeading = NavSection.Heading;
            List<LinkItem> linkItems = new List<LinkItem>();
            foreach (var item in NavSection.Links)
            {
                linkItems.Add(new LinkItem()
                {
                    Href = item.Link,
                    Title = item.Caption,
                    Target = item.Target
                });
            }
            // MenuLinks is skipped when null, while Links is iterated without such a check.
            if (NavSection.MenuLinks != null)
            {
                foreach (var item in NavSection.MenuLinks)
                {
                    linkItems.Add(new LinkItem()
                    {
                        Href = item.Href,
                        Title = item.Title,
                        Target = item.Target
                    });
                }
            }
            list.LinkItems = linkItems;
            return list;
        }

        /// <summary>
        /// Both enumerators delegate to LinkItems, so iterating the list is the same as iterating
        /// that property.
        /// </summary>
        public IEnumerator<LinkItem> GetEnumerator()
        {
            return LinkItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return LinkItems.GetEnumerator();
        }

    }
}
