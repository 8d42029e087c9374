/*
 * Carries the inputs a footer component renders: two link buttons, nested navigation sections,
 * optional logo details and legend, extra CSS classes, and a host string with a default.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Blocks.Navigation
{
    public partial class FooterPrinoria : ComponentBase
    {

        [Parameter]
        public LinkItem UpperButton { get; set; }

        [Parameter]
        public LinkItem LowerButton { get; set; }

        /// <summary>
        /// This is a nested list, so each inner list forms a separate group of navigation sections.
        /// </summary>
        [Parameter]
        public List<List<NavigationSection>> FooterList { get; set; }

        [Parameter]
        public string? LogoImg { get; set; }

        [Parameter]
        public Uri? LogoNavigationUri { get; set; }

        [Parameter]
        public string? LogoAltText { get; set; }

        [Parameter]
        public string? Legend { get; set; }

        [Parameter]
        public string UserClasses { get; set; } = "";

        [Parameter]
        public string HostString { get; set; } = "https://dev.prinoria.example";

    }
}
