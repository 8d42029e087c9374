/*
 * Base for header components that supplies default login and contact links, plus GetFullLink,
 * which makes relative links absolute against HostString.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component
{
    public class HeaderBase : ComponentBase
    {
        [Parameter]
        public string HostString {get; set;} = "https://dev.insurer.example";
        [Parameter]
        public LinkItem LoginLink {get; set;} = new LinkItem {Href="/"};
        [Parameter]
        public LinkItem ContactLink {get; set;} = new LinkItem {Href="/kontakt", Target = "_top", Title = "Kontakt"};
        public string GetFullLink(string url)
        {
            if (Uri.IsWellFormedUriString(url,UriKind.Absolute))
                return url;
            // Resolved by URI rules, so "/kontakt" replaces HostString's path; HostString must
            // parse as absolute.
            return new Uri(new Uri(HostString),url).ToString();
        }
    }
}
