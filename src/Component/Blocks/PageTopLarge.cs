/*
 * Renders a large page-top block. The outer Panel is full width, gets its background from
 * SelectBackgroundColor, and receives the main image, splash image and image title. Inside the
 * Panel, a Container holds these pieces in order: an optional breadcrumb, an optional press date,
 * a heading section and an optional category carousel. The heading section shows Rubrik, with a
 * logo beside it if one is set, followed by an ingress built either from IngressString or from the
 * Ingress list. The component reads its parameters only while the render tree is built and keeps
 * no other state.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;

using Microsoft.AspNetCore.Components;

using System.Collections.Generic;
using System.Linq;


namespace Components.Prinoria.Component.Blocks
{
    public class PageTopLarge : ComponentBase
    {
        /// <summary>
        /// When non-empty, this plain-text ingress wins and the Ingress list is not rendered at
        /// all.
        /// </summary>
        [Parameter] public string IngressString { get; set; } = null!;
        /// <summary>
        /// Inserted as a MarkupString, so any HTML in the value is emitted as markup rather than
        /// encoded text.
        /// </summary>
        [Parameter] public string Rubrik { get; set; } = "";
        [Parameter] public string ImageTitle { get; set; } = null!;
        /// <summary>
        /// Used only when IngressString is null or empty; each item becomes its own preamble
        /// paragraph, and an empty list leaves the heading with no ingress.
        /// </summary>
        [Parameter] public List<RichTextItem> Ingress { get; set; } = new List<RichTextItem>();
        [Parameter] public ImageObject Image { get; set; } = new ImageObject();
        [Parameter] public ImageObject SplashImage { get; set; } = new ImageObject();
        /// <summary>
        /// A non-empty ImageUrl switches the heading to the layout that wraps Rubrik and the logo
        /// together in a heading-logo container.
        /// </summary>
        [Parameter] public ImageObject LogoType { get; set; } = new ImageObject();
        /// <summary>
        /// Only matters together with CategoryList: both must be present for the carousel to render
        /// and for the background to be forced to blue.
        /// </summary>
        [Parameter] public string CarouselHeader { get; set; } = null!;
        [Parameter] public List<CollectionPageCard> CategoryList { get; set; } = null!;
        /// <summary>
        /// Rendered as plain text in a small paragraph style, and skipped entirely when null or
        /// empty.
        /// </summary>
        [Parameter] public string PressDate { get; set; } = null!;

        /// <summary>
        /// This value does not matter if CarouselHeader is set and CategoryList is not empty. Then it
        /// is overridden and blue is selected.
        /// </summary>
        [Parameter] public BackgroundColor BackgroundColor { get; set; } = BackgroundColor.transparent;
        /// <summary>
        /// The breadcrumb is drawn only when this is non-null, ShowBreadcrumb is true and there are
        /// at least two ancestors.
        /// </summary>
        [Parameter] public BreadcrumbData Breadcrumb { get; set; } = new BreadcrumbData();

        /// <summary>
        /// Blue is chosen only when CarouselHeader is non-null and CategoryList has at least one
        /// item, which is the same test that renders the carousel below. An empty CarouselHeader
        /// string still counts as set. CategoryList defaults to null, which is treated as having no
        /// items.
        /// </summary>
        private BackgroundColor SelectBackgroundColor
            => CarouselHeader != null && CategoryList?.Any() == true ? BackgroundColor.blue : BackgroundColor;
        /*=============================================================

        MARKUP BUILDER

        =============================================================*/
        
        // Using Raw allows Blazor to preserve the HTML
        // https://docs.microsoft.com/en-us/aspnet/core/blazor/components/?view=aspnetcore-5.0#attribute-values
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {


            //Open component Panel
            __builder.OpenComponent(0, typeof(Panel));


            //Build Attributes
            __builder.AddAttribute(1, "PanelBackgroundColor", SelectBackgroundColor);
            // Sequence numbers in this method identify each call site to Blazor's diffing, so they
            // must stay constant per position rather than depend on runtime data.
            __builder.AddAttribute(2, "PanelSize", Panel.PanelSizeStyle.full);
            __builder.AddAttribute(3, "UserClasses", "pagetop large pagetop-margin");
            __builder.AddAttribute(4, "SplashImageObj", SplashImage);
            __builder.AddAttribute(5, "ImageObj", Image);
            __builder.AddAttribute(6, "ImageTitle", ImageTitle);
            // Everything below is a fragment handed to Panel as ChildContent, so it runs when
            // Panel renders its content, not at this point.
            __builder.AddAttribute(7, "ChildContent", (RenderFragment)(__builder2 =>
            {

                __builder2.OpenComponent(8, typeof(Component.Layout.Container));


                __builder2.AddAttribute(9, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    // The negated test means two or more ancestors are required; for example, one
                    // ancestor hides the breadcrumb and two show it.
                    if (Breadcrumb != null && Breadcrumb.ShowBreadcrumb && !(Breadcrumb.Ancestors.Count() < 2))
                    {

                        __builder3.OpenComponent(10, typeof(Components.Prinoria.Component.Blocks.Navigation.Breadcrumb));


                        __builder3.AddAttribute(11, "BreadcrumbData", Breadcrumb);


                        __builder3.CloseComponent();

                    }
                    // When present, the date is placed inside its own pagetop-date container ahead
                    // of the heading.
                    if (!string.IsNullOrEmpty(PressDate))
                    {

                        __builder3.OpenComponent(12, typeof(Component.Layout.Container));


                        __builder3.AddAttribute(13, "UserClasses", "pagetop-date");


                        __builder3.AddAttribute(14, "ChildContent", (RenderFragment)(__builder4 =>
                        {

                            __builder4.OpenComponent(15, typeof(Component.Layout.FontType));


                            __builder4.AddAttribute(16, "Style", FontStyle.paragraphSmall);


                            __builder4.AddAttribute(17, "ChildContent", (RenderFragment)(__builder5 =>
                            {

                                __builder5.AddContent(18, PressDate);

                            }));


                            __builder4.CloseComponent();

                        }));


                        __builder3.CloseComponent();

                    }

                    // The heading container is always emitted, even when Rubrik is empty and there
                    // is no ingress.
                    __builder3.OpenComponent(19, typeof(Component.Layout.Container));


                    __builder3.AddAttribute(20, "UserClasses", "pagetopheading");


                    __builder3.AddAttribute(21, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        // The logo branch renders the same h1 heading as the else branch but adds
                        // an img element beside it inside a heading-logo wrapper.
                        if (!string.IsNullOrEmpty(LogoType.ImageUrl))
                        {

                            __builder4.OpenComponent(22, typeof(Component.Layout.Container));


                            __builder4.AddAttribute(23, "UserClasses", "heading-logo");


                            __builder4.AddAttribute(24, "ChildContent", (RenderFragment)(__builder5 =>
                            {

                                __builder5.OpenComponent(25, typeof(Component.Layout.FontType));


                                __builder5.AddAttribute(26, "Style", FontStyle.h1);


                                __builder5.AddAttribute(27, "ChildContent", (RenderFragment)(__builder6 =>
                                {

                                    // Cast to MarkupString so Rubrik is written as raw HTML, the
                                    // same as in the non-logo branch.
                                    __builder6.AddContent(28, (MarkupString)Rubrik);

                                }));


                                __builder5.CloseComponent();


                                // Adds only whitespace between the heading and the logo wrapper.
                                __builder5.AddMarkupContent(29, "\r\n\r\n                        ");


                                __builder5.OpenElement(30, "div");
                                __builder5.AddAttribute(31, "class", "groupinsurance-logo-wrap");


                                __builder5.OpenElement(32, "img");
                                __builder5.AddAttribute(33, "class", "groupinsurance-logo");


                                __builder5.AddAttribute(34, "src", LogoType.ImageUrl);

                                // Alt text comes from the same LogoType object that supplies the
                                // src.
                                __builder5.AddAttribute(35, "alt", LogoType?.ImageAltTag);

                                __builder5.CloseElement();

                                __builder5.CloseElement();

                            }));


                            __builder4.CloseComponent();

                        }
                        else
                        {

                            // Used without a logo: the heading is rendered directly, with no
                            // heading-logo wrapper.
                            __builder4.OpenComponent(36, typeof(Component.Layout.FontType));


                            __builder4.AddAttribute(37, "Style", FontStyle.h1);


                            __builder4.AddAttribute(38, "ChildContent", (RenderFragment)(__builder5 =>
                            {

                                __builder5.AddContent(39, (MarkupString)Rubrik);

                            }));


                            __builder4.CloseComponent();

                        }


                        // IngressString has priority. For example, if IngressString is "Hello" and
                        // Ingress holds three items, only "Hello" is shown.
                        if (!string.IsNullOrEmpty(IngressString))
                        {

                            __builder4.OpenComponent(40, typeof(Component.Layout.FontType));


                            __builder4.AddAttribute(41, "Style", FontStyle.preamble);


                            __builder4.AddAttribute(42, "ChildContent", (RenderFragment)(__builder5 =>
                            {

                                __builder5.AddContent(43, IngressString);

                            }));


                            __builder4.CloseComponent();

                        }
                        else
                        {
                            // New @foreach loop implementation in the new Razor Syntax
                            // https://docs.microsoft.com/en-us/aspnet/core/blazor/components/?view=aspnetcore-5.0#loops
                            foreach (var paragraph in Ingress)
                            {


                                // Every loop iteration reuses sequence numbers 44 to 47, since
                                // these numbers mark the code position and not the item.
                                __builder4.OpenComponent(44, typeof(Component.Layout.FontType));


                                __builder4.AddAttribute(45, "Style", FontStyle.preamble);


                                __builder4.AddAttribute(46, "ChildContent", (RenderFragment)(__builder5 =>
                                {

                                    // Each item provides its own markup through ContentAsMarkup,
                                    // so rich text keeps its HTML formatting.
                                    __builder5.AddContent(47, paragraph.ContentAsMarkup);

                                }));


                                __builder4.CloseComponent();

                            }
                        }



                    }));


                    __builder3.CloseComponent();

                    // Uses the same condition as SelectBackgroundColor; if one test changes
                    // without the other, the blue background and the carousel will no longer
                    // appear together.
                    if (CarouselHeader != null && CategoryList?.Any() == true)
                    {

                        __builder3.OpenComponent(48, typeof(Components.Prinoria.Component.Blocks.Collection_Page.CategoryCarousel));


                        __builder3.AddAttribute(49, "Header", CarouselHeader);


                        // The carousel heading size is fixed here and cannot be set by a
                        // parameter.
                        __builder3.AddAttribute(50, "HeaderSize", FontStyle.h3Green);


                        __builder3.AddAttribute(51, "CategoryList", CategoryList);


                        __builder3.CloseComponent();

                    }

                }));


                // Closes the inner Container opened for the Panel's content; every Open call in
                // this method needs a matching Close at the same nesting level.
                __builder2.CloseComponent();

            }));

            // Closes the Panel opened at the start of BuildRenderTree, completing the component's
            // single root.
            __builder.CloseComponent();

        }
    }
}
