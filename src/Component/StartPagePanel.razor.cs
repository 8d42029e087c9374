/*
 * Backs a start-page panel drawn from its parameters: getIconFromEnum turns a short key into a CSS
 * class, DoNavigation follows the button URL, and ApplyFrom copies another panel's settings and
 * re-renders.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// A general text/link panel with a heading, an optional icon and a navigation button
    /// </summary>
    public partial class StartPagePanel : ComponentBase
    {
        [Inject] NavigationManager _navigation { get; set; }

        [Parameter] public string PanelUserClasses { get; set; }
        [Parameter] public string HeadingIconBadgeText { get; set; }
        [Parameter] public string HeadingIconImageUrl { get; set; }
        [Parameter] public string HeadingText { get; set; }
        [Parameter] public string NavigateButtonText { get; set; }
        [Parameter] public string NavigateButtonUrl { get; set; }
        [Parameter] public RenderFragment ParagraphText { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public bool Notification { get; set; } = false;

        /// <summary>
        /// Matching is case-sensitive and any other key, null included, gives the missing icon;
        /// "fakturor", for example, yields "title-icon-fakturorvanster".
        /// </summary>
        public string getIconFromEnum(string name) => name switch
        {
            "tips" => "title-icon-" + icons.tipsvanster.ToString(),
            "forsakringar" => "title-icon-" + icons.forsakringar.ToString(),
            "fakturor" => "title-icon-" + icons.fakturorvanster.ToString(),
            "minasidor" => "title-icon-" + icons.minasidor.ToString(),
            "uppgifter" => "title-icon-" + icons.uppgifter.ToString(),
            _ => "title-icon-" + icons.missing.ToString()
        };
        /// <summary>
        /// replace: false adds a history entry, so Back returns to this page.
        /// </summary>
        public void DoNavigation() => _navigation.NavigateTo(NavigateButtonUrl, replace: false);
        public void ApplyFrom(StartPagePanel source)
        {
            PanelUserClasses = source.PanelUserClasses;
            HeadingIconBadgeText = source.HeadingIconBadgeText;
            Notification = source.Notification;
            HeadingIconImageUrl = source.HeadingIconImageUrl;
            HeadingText = source.HeadingText;
            NavigateButtonText = source.NavigateButtonText;
            NavigateButtonUrl = source.NavigateButtonUrl;
            ParagraphText = source.ParagraphText;
            // Forced to true rather than copied, so the panel shows even when the source was
            // hidden.
            Visible = true;
            // These assignments bypass the parameter pipeline, so without this call the new values
            // would not render until something else triggers a render.
            StateHasChanged();
        }
    }
}
