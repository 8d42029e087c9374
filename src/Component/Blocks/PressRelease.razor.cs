/*
 * Supplies the content of a press release block (title, image, lead text, body, date, contact and
 * breadcrumb) and builds share links that point back at the page currently shown. Those links are
 * built from the injected navigation manager's current URI.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System.Web;
using UmbracoWeb.Services.ViaTT;

namespace Components.Prinoria.Component.Blocks;

public partial class PressRelease

{
    [Inject]
    private NavigationManager navigationManager { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string ImageTitle { get; set; }

    [Parameter]
    public ImageObject Image { get; set; }

    [Parameter]
    public string LeadText { get; set; }

    [Parameter]
    public string Body { get; set; }

    [Parameter]
    public DateTime Date { get; set; }

    [Parameter]
    public Contacts Contact { get; set; }

    /// <summary>
    /// Defaults to an empty instance, so the component has a non-null breadcrumb when the parent
    /// does not pass one.
    /// </summary>
    [Parameter]
    public Models.Blocks.BreadcrumbData Breadcrumb { get; set; } = new Models.Blocks.BreadcrumbData();

    public enum SocialMediaType
    {
        Facebook,
        Twitter,
        LinkedIn,
        Email
    }

    /// <summary>
    /// Both the current absolute URI and Title are URL-encoded before they are inserted into each
    /// link. An enum value outside the four listed cases yields an empty string instead of a link.
    /// </summary>
    public string GenerateSocialMediaUrl(SocialMediaType mediaType)
    {
        var url = HttpUtility.UrlEncode(navigationManager.Uri);
        var title = HttpUtility.UrlEncode(Title);
        switch (mediaType)
        {
            case SocialMediaType.Facebook: return $"http://www.facebook.com/sharer/sharer.php?u={url}&title={title}";
            case SocialMediaType.Twitter: return $"http://twitter.com/intent/tweet?status={url} - {title}";
            case SocialMediaType.LinkedIn: return $"http://www.linkedin.com/shareArticle?mini=true&url={url}&title={title}&source=pressroom.example";
            case SocialMediaType.Email: return $"mailto:?subject={url}&body={title}";
            default: return string.Empty;
        }
    }
}
