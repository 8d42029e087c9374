using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Primitives;
using Microsoft.JSInterop;
using Radzen.Blazor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Components.Prinoria.Component.Blocks.Collection_Page
{
    /// <summary>
    /// the ArticleFiltered razor component code (the HTMl part).
    /// </summary>
    public class ArticlesFiltered : ComponentBase
    {
        /// <summary>
        /// set a Uri variable that is the uri we are at.
        /// </summary>
        [Inject] private NavigationManager NavigationManager { get; set; }


        /// <summary>
        /// creates a list of type ArticleCard.
        /// </summary>
        [Parameter]
        public List<ArticleCard> Articles { get; set; } = new List<ArticleCard>();

        /// <summary>
        /// we are default going to show 20 articles if we can.
        /// </summary>
        private int selectedAmount = 20;

        /// <summary>
        /// selected year initialized.
        /// </summary>
        private string selectedYear = "alla";


        /// <summary>
        /// renders the year filter, the list of articles and the show more part.
        /// </summary>
        /// <param name="builder">the render tree builder.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers in this tree are fixed literals, so each call site keeps its own
            // number across renders. Renumbering or reusing one makes the diff match the wrong
            // frames.
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelSize", Panel.PanelSizeStyle.standard);
            builder.AddAttribute(2, "PanelBackgroundColor", Components.Prinoria.Models.BackgroundColor.transparent);
            builder.AddAttribute(3, "UserClasses", "press-archive block-margin");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(panelContent =>
            {
                panelContent.OpenComponent<FontType>(5);
                panelContent.AddAttribute(6, "Style", Components.Prinoria.Models.FontStyle.paragraph700);
                panelContent.AddAttribute(7, "ChildContent", (RenderFragment)(label => label.AddMarkupContent(8, "Filtrera på år")));
                panelContent.CloseComponent();
                panelContent.AddMarkupContent(9, "\r\n        ");

                // The first choice is always "alla", followed by the years that occur in Articles,
                // newest first. The list shown follows the same value, because FilteredArticles
                // reads selectedYear.
                panelContent.OpenComponent<SelectList<string>>(10);
                panelContent.AddAttribute(11, "SelectionData", DistinctYears);
                panelContent.AddAttribute(12, "SelectedValue", selectedYear);
                panelContent.AddAttribute(13, "OnSelectValue", EventCallback.Factory.Create<string>(this, OnValueSelected));
                panelContent.AddAttribute(14, "isDisabled", false);
                panelContent.AddAttribute(15, "SelectItem", (RenderFragment<string>)(year => yearContent => yearContent.AddContent(16, year)));
                panelContent.CloseComponent();
                panelContent.AddMarkupContent(17, "\r\n\r\n        ");

                panelContent.OpenComponent<Container>(18);
                panelContent.AddAttribute(19, "ChildContent", (RenderFragment)(list =>
                {
                    list.OpenElement(20, "ul");
                    // Take caps the list at selectedAmount. A count from the query that is larger
                    // than the list just shows every article.
                    foreach (var article in FilteredArticles.Take(selectedAmount))
                    {
                        list.OpenElement(21, "li");
                        list.OpenComponent<FontType>(22);
                        list.AddAttribute(23, "Style", Components.Prinoria.Models.FontStyle.paragraphSmall);
                        list.AddAttribute(24, "ChildContent", (RenderFragment)(date => date.AddContent(25, article.Date.ToString("yyyy-MM-dd"))));
                        list.CloseComponent();
                        list.AddMarkupContent(26, "\r\n                        ");
                        list.OpenComponent<FontType>(27);
                        list.AddAttribute(28, "Style", Components.Prinoria.Models.FontStyle.paragraph500ColorBlue);
                        list.AddAttribute(29, "ChildContent", (RenderFragment)(link =>
                        {
                            link.OpenElement(30, "a");
                            link.AddAttribute(31, "class", "article-link");
                            link.AddAttribute(32, "target", "_top");
                            link.AddAttribute(33, "href", article.Url);
                            link.AddContent(34, article.Title);
                            link.CloseElement();
                        }));
                        list.CloseComponent();
                        list.CloseElement();
                    }
                    list.CloseElement();
                }));
                panelContent.CloseComponent();
                panelContent.AddMarkupContent(35, "\r\n        ");

                panelContent.OpenComponent<Container>(36);
                panelContent.AddAttribute(37, "UserClasses", "show-more-articles");
                panelContent.AddAttribute(38, "ChildContent", (RenderFragment)(showMore =>
                {
                    showMore.OpenComponent<FontType>(39);
                    showMore.AddAttribute(40, "Style", Components.Prinoria.Models.FontStyle.mini);
                    showMore.AddAttribute(41, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddMarkupContent(42, "\r\n                Visar\r\n");
                        // The shown count is the smaller of the two numbers. With 7 articles and
                        // selectedAmount 20 it reads "Visar 7 av 7 artiklar".
                        if (FilteredArticles.Count() < selectedAmount)
                        {
                            text.AddContent(43, FilteredArticles.Count());
                        }
                        else
                        {
                            text.AddContent(44, selectedAmount);
                        }
                        text.AddMarkupContent(45, "\r\n                av ");
                        text.AddContent(46, FilteredArticles.Count());
                        text.AddMarkupContent(47, " artiklar\r\n            ");
                    }));
                    showMore.CloseComponent();
                    showMore.AddMarkupContent(48, "\r\n            ");

                    showMore.OpenElement(49, "div");
                    showMore.AddAttribute(50, "class", "progress-bar");
                    showMore.OpenElement(51, "span");
                    // The width can pass 100 when selectedAmount exceeds the filtered count, for
                    // example a count of 40 from the query against 25 articles gives 160.
                    showMore.AddAttribute(52, "style", $"width: {CalculatePercentage(selectedAmount, FilteredArticles.Count()):0}%;");
                    showMore.CloseElement();
                    showMore.CloseElement();

                    // The button only appears while articles are hidden, so on the last step the
                    // link is never rendered.
                    if (FilteredArticles.Count() > selectedAmount)
                    {
                        showMore.OpenComponent<Button>(53);
                        showMore.AddAttribute(54, "ButtonHrefLink", IncrementArticlesUrl());
                        showMore.AddAttribute(55, "ButtonText", "Visa fler");
                        showMore.AddAttribute(56, "Type", Button.ButtonType.PillerBlue);
                        showMore.CloseComponent();
                    }
                }));
                panelContent.CloseComponent();
            }));
            builder.CloseComponent();
        }


        /// <summary>
        /// filtered the list if selected alla or year.
        /// </summary>
        private IEnumerable<ArticleCard> FilteredArticles
        {

            get

            {
                if (selectedYear == "alla")
                {
                    // A value compared as text against "alla" must match exactly, and a year value
                    // has to match Date.Year written as a plain integer string.
                    return Articles.OrderByDescending(article => article.Date);
                }
                else
                {


                    return Articles.Where(article => article.Date.Year.ToString() == selectedYear).OrderByDescending(article => article.Date);
                }

            
            }
        }


        /// <summary>
        /// handles what year to show.
        /// </summary>
        private List<string> DistinctYears
        {
            get
            {

                // The years are ordered as strings, which matches numeric order only while every
                // year has the same number of digits.
                return new List<string> { "alla" }.Concat(Articles.Select(article => article.Date.Year.ToString()).Distinct().OrderByDescending(y => y)).ToList();

            }
        }

        /// <summary>
        /// method that counts the articles that are displayed.
        /// </summary>
        /// <param name="displayed">counts how many articles its displayed at the moment.</param>
        /// <param name="total">total amount of articles.</param>
        /// <returns>returns the math progress for the progress bar</returns>
        private double CalculatePercentage(int displayed, int total)
        {
            // A zero total would otherwise give NaN or infinity in the style width. The empty
            // filter case lands here.
            if (total == 0)
                return 0;
            // The division happens in double, so 20 of 45 gives 44.44 rather than an integer 0
            // from int division.
            return (double)displayed / total * 100;
        }

        /// <summary>
        /// update the query with the selected filters from the drop downs.
        /// </summary>
        protected void OnValueSelected(string sel)
        {

            selectedYear = sel;

            // The amount resets to at most 20 for each new year, so a count built up under one
            // year does not carry over. An empty year gives 0, and the text then reads "Visar 0 av
            // 0".
            if(FilteredArticles.Count() < 20)
            {

                selectedAmount = FilteredArticles.Count();
            }
            else
            {
                selectedAmount = 20;

            }

            // The URL is updated before the rerender, so a reload or a shared link restores the
            // same year and count through OnParametersSet.
            UpdateUrl();
            StateHasChanged();
        }

        /// <summary>
        /// update the browser url with parameters for the drop downs as well as for the show more button.
        /// </summary>
        private void UpdateUrl()
        {
            var parameters = new Dictionary<string, object>
    {
        { "count", selectedAmount.ToString() },
        { "year", selectedYear }
    };
            var url = NavigationManager.GetUriWithQueryParameters(parameters);
            // ReplaceHistoryEntry keeps filter changes out of the back-button history. ForceLoad
            // false keeps the navigation client-side without a full page load.
            NavigationManager.NavigateTo(url, new NavigationOptions { ReplaceHistoryEntry = true, ForceLoad = false });
        }


        /// <summary>
        /// initializes the selected year when the component is first loaded.
        /// </summary>
        protected override void OnInitialized()
        {
            selectedYear = "alla";
        }



        /// <summary>
        /// if it has more articles than the initialized amount (which is 20) it will let you click to more.
        /// </summary>
        /// <returns>returns a html tag with href and target parameters.</returns>
        private LinkItem IncrementArticlesUrl()
        {
            // The next count grows by 20 and is capped at the filtered total. With 45 articles,
            // the steps are 20, 40 and then 45.
            var newCount = Math.Min(selectedAmount + 20, FilteredArticles.Count());

            // Create a dictionary of the query parameters with the updated count
            var updatedParameters = new Dictionary<string, object>
    {
        { "count", newCount.ToString() },
         { "year", selectedYear }
    };


            var newUrl = NavigationManager.GetUriWithQueryParameters(updatedParameters);

            // The link is a plain href with target _top rather than a click handler, so "show
            // more" causes a navigation and the new count is read back from the query string.
            return new LinkItem { Href = newUrl, Target = "_top" };

        }


        /// <summary>
        /// checks the parameters and changes the selected year and climit (selectedAmount).
        /// </summary>
        protected override void OnParametersSet()
        {
            // Get the query parameters from the current URI
            var uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);
            var queryParameters = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(uri.Query);

            if (queryParameters.TryGetValue("count", out var count))
            {
                // int.Parse throws on a count that is not numeric. A negative count makes Take
                // return nothing.
                selectedAmount = int.Parse((string)count);
            }

            if (queryParameters.TryGetValue("year", out var year))
            {
                // The year is taken from the query without checking it against DistinctYears. An
                // unknown year simply filters to an empty list.
                selectedYear = year;
            }

           

        }
    }
}
