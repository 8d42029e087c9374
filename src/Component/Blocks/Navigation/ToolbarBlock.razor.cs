/*
 * Builds a toolbar layout: an outer Container holds a cascaded Header, a Sticky wrapper and a
 * Toolbar of wrapped buttons. Each visible button is drawn as a ToolbarMenuButton with an icon and
 * a text label, and a second Container with a small text link is added when ToolbarButtonLink has
 * an Href. Before the first render, OnInitializedAsync wraps the ToolbarList entries in
 * ToolBarButton objects and stores them in toolbarButtons, which the render tree reads for the
 * Toolbar items. The sticky position and media style are not taken directly from the parameters
 * but worked out from them by two computed properties. Initialization also adds a handler to the
 * process-wide unhandled exception event for logging, and Dispose removes it again, so the two
 * must stay paired.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System;


namespace Components.Prinoria.Component.Blocks.Navigation
{
    /// <summary>
    /// Implementing IDisposable makes Blazor call Dispose when the component leaves the render
    /// tree. That is the only place the process-wide exception handler added in OnInitializedAsync
    /// is removed.
    /// </summary>
    public class ToolbarBlock : LayoutComponentBase, IDisposable
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {

            // The outer Container with the main-container class wraps both the sticky toolbar and
            // the optional link container below it.
            __builder.OpenComponent<Components.Prinoria.Component.Layout.Container>(0);
            __builder.AddAttribute(1, "UserClasses", "main-container");

            __builder.AddAttribute(2, "ChildContent",
#nullable restore
                             (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                             {

                                 // Descendants that declare a cascading parameter of type Header
                                 // receive HeaderPart. The cascade is matched by type, not by
                                 // name.
                                 __builder2.OpenComponent<CascadingValue<Header>>(3);
                                 __builder2.AddAttribute(4, "Value", HeaderPart);
                                 __builder2.AddAttribute(5, "ChildContent", 
#nullable restore
                                                                                       (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                                                                                       {
                                                                                           __builder3.OpenComponent<Sticky>(6);
                                                                                           __builder3.AddAttribute(7, "MediaStyle", 
#nullable restore
                                                                         MediaStyle

#nullable disable
                                                                           );
                                                                           // The same computed StickyType is sent as both the
                                                                           // mobile and the desktop sticky mode, so the two
                                                                           // never differ.
                                                                           __builder3.AddAttribute(8, "stickyTypeMobile", 
#nullable restore
                                                                                  StickyType

#nullable disable
                                                                           );
                                                                           __builder3.AddAttribute(9, "stickyType", 
#nullable restore
                                                           StickyType

#nullable disable
                                                                           );
                                                                           __builder3.AddAttribute(10, "BackgroundColor",
#nullable restore
                                                                                          BackgroundColor.blue

#nullable disable
                                                                           );
                                                                           __builder3.AddAttribute(11, "ChildContent", 
#nullable restore
                                                                           (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                                                                           {
                                                                               // The Toolbar is generic over the wrapper type
                                                                               // ToolBarButton<HeaderToolbarButton>. Its Items and
                                                                               // ItemTemplate below must use that same type.
                                                                               __builder4.OpenComponent<Toolbar<ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton>>>(12);
                                                                               __builder4.AddAttribute(13, "ShowNav", 
#nullable restore
                                              ShowNavBtns

#nullable disable
                                               );
                                               __builder4.AddAttribute(14, "ResponsiveNavigation", 
#nullable restore
                                                        true

#nullable disable
                                               );
                                               // HeaderBarButtons stays null until GetButtons has
                                               // run, so Items is null when ToolbarList was null at
                                               // initialization. The null-conditional guards the
                                               // case where toolbarButtons itself is null.
                                               __builder4.AddAttribute(15, "Items", 
#nullable restore
                                          toolbarButtons?.HeaderBarButtons

#nullable disable
                                               );
                                               __builder4.AddAttribute(16, "Visible", 
#nullable restore
                                              true

#nullable disable
                                               );
                                               __builder4.AddAttribute(17, "UserClasses", "groupinsurance-toolbar");
                                               __builder4.AddAttribute(18, "Centered", 
#nullable restore
                                                 true

#nullable disable
                                               );
                                               __builder4.AddAttribute(19, "ContainerUserClasses", "menu");
                                               // The null is cast to Sticky so the attribute value
                                               // has the parameter's type. The toolbar is given no
                                               // sticky parent even though a Sticky wraps it here.
                                               __builder4.AddAttribute(20, "stickyParent", 
#nullable restore
                                                          (Sticky)null

#nullable disable
                                               );
                                               // The Toolbar calls this template once for each
                                               // item, with context set to that item's
                                               // ToolBarButton wrapper.
                                               __builder4.AddAttribute(21, "ItemTemplate",
#nullable restore
                                                (Microsoft.AspNetCore.Components.RenderFragment<ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton>>)((context) => (__builder5) =>
                                                {

                                                    // Each item's content is wrapped in a cascade of the
                                                    // whole button list. This lets anything inside a
                                                    // ToolbarMenuButton that asks for
                                                    // List<ToolBarButton<HeaderToolbarButton>> see every
                                                    // button, not only its own.
                                                    __builder5.OpenComponent<CascadingValue<List<ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton>>>>(22);
                                                    __builder5.AddAttribute(23, "Value", toolbarButtons?.HeaderBarButtons);
                                                    __builder5.AddAttribute(24, "ChildContent", 
#nullable restore
                                                                                  (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) =>
                                                                                  {
                                                                                      // A hidden item renders an empty cascade and no
                                                                                      // button, but it stays in the Items list and in the
                                                                                      // cascaded list.
                                                                                      if (context.IsVisible)
                                                                                      {
                                                                                          __builder6.OpenComponent<ToolbarMenuButton>(25);
                                                                                          // The button's Route becomes the menu button's Href,
                                                                                          // so navigation is left to ToolbarMenuButton rather
                                                                                          // than a click handler here.
                                                                                          __builder6.AddAttribute(26, "Href", 
#nullable restore
                                                                              context.ButtonObject.Route

#nullable disable
                                                                               );
                                                                               __builder6.AddAttribute(27, "ChildContent", 
#nullable restore
                                                                               (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) =>
                                                                               {
                                                                                   __builder7.OpenElement(28, "div");
                                                                                   __builder7.AddAttribute(29, "class", "toolbar__menu__button");
                                                                                   __builder7.OpenElement(30, "img");
                                                                                   __builder7.AddAttribute(31, "class", "toolbar__button__icon");
                                                                                   __builder7.AddAttribute(32, "src", 
#nullable restore
                                                                                                              context.ButtonObject.IconUrl

#nullable disable
                                                                                   );
                                                                                   // An alt attribute with no value marks the icon as
                                                                                   // decorative, so the span text below serves as the
                                                                                   // button's readable label.
                                                                                   __builder7.AddAttribute(33, "alt");
                                                                                   __builder7.CloseElement();
                                                                                   // This literal whitespace keeps a visible gap
                                                                                   // between the inline icon and the label text.
                                                                                   __builder7.AddMarkupContent(34, " \r\n                                        ");
                                                                                   __builder7.OpenElement(35, "span");
                                                                                   __builder7.AddContent(36, 
#nullable restore
                   context.ButtonObject.ButtonText

#nullable disable
                                                                                   );
                                                                                   __builder7.CloseElement();
                                                                                   __builder7.CloseElement();
                                                                               }
                                                                               )
                                                                               );
                                                                               __builder6.CloseComponent();
                                                                           }
                                                                                  }
                                                                                  )
                                                                                  );
                                                    __builder5.CloseComponent();
                                                                                }
                                                ));
                                                __builder4.CloseComponent();
                                            }
                                                                           )
                                                                           );
                                                __builder3.CloseComponent();
                                            }
                                                                           )
                                                                           );
                                 __builder2.CloseComponent();
                                 // The link container is rendered only when Href is non-empty;
                                 // null or "" leaves it out. Reading Href relies on
                                 // ToolbarButtonLink itself being non-null, which its default
                                 // instance provides when the parameter is not set.
                                 if (!String.IsNullOrEmpty(ToolbarButtonLink.Href))
                                 {
                                     __builder2.OpenComponent<Components.Prinoria.Component.Layout.Container>(37);
                                     __builder2.AddAttribute(38, "UserClasses", "toolbar-button-incurances");

                                     __builder2.AddAttribute(39, "ChildContent",
#nullable restore
                                                       (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                                                       {
                                                           // FontType renders Title in the small paragraph link
                                                           // style, pointing at the same Href that was just
                                                           // checked.
                                                           __builder3.OpenComponent<Components.Prinoria.Component.Layout.FontType>(40);
                                                           __builder3.AddAttribute(41, "Style",
#nullable restore
                                                                   FontStyle.paragraphSmallLink

#nullable disable
                                                           );
                                                           __builder3.AddAttribute(42, "LinkHref",
#nullable restore
                                                                           ToolbarButtonLink.Href

#nullable disable
                                                           );
                                                           __builder3.AddAttribute(43, "ChildContent",
#nullable restore
                                                           (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                                                           {
                                                               __builder4.AddContent(44,
#nullable restore
                                     ToolbarButtonLink.Title

#nullable disable
                                                               );
                                                           }
                                                           )
                                                           );
                                                           __builder3.CloseComponent();
                                                       }
                                                       )
                                                       );
                                     __builder2.CloseComponent();
                                 }
                             }));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998

       
        /// <summary>
        /// This value is forwarded as the Toolbar's ShowNav attribute.
        /// </summary>
        [Parameter]
        public bool ShowNavBtns { get; set; } = false;

        /// <summary>
        /// This raw value is not passed on directly; the StickyType property maps it first.
        /// </summary>
        [Parameter]
        public StickyType StickyTypeParam { get; set; }

        /// <summary>
        /// This raw value is not passed on directly; the MediaStyle property maps it first.
        /// </summary>
        [Parameter]
        public MediaStyleType MediaStyleParam { get; set; }

        [Parameter]
        public LinkItem ToolbarButtonLink { get; set; } = new LinkItem();

        [Parameter]
        public List<Components.Prinoria.Models.Blocks.HeaderToolbarButton> ToolbarList { get; set; } = new List<Components.Prinoria.Models.Blocks.HeaderToolbarButton>();

        public Header HeaderPart { get; set; } = new Header();


        /// <summary>
        /// Example: DesktopOnly gives MobileOnly. Every other value, including All and MobileOnly
        /// itself, gives All.
        /// </summary>
        public MediaStyleType MediaStyle { get => (MediaStyleParam==MediaStyleType.DesktopOnly ? MediaStyleType.MobileOnly : MediaStyleType.All) ; }

        /// <summary>
        /// Example: WindowBottom gives BackToTopToolBar. Every other value gives Top.
        /// </summary>
        public StickyType StickyType { get => (StickyTypeParam == StickyType.WindowBottom ? StickyType.BackToTopToolBar : StickyType.Top); }


        /// <summary>
        /// The instance starts out non-null but with a null list. OnInitializedAsync replaces it
        /// only when ToolbarList is non-null.
        /// </summary>
        private HeaderToolbarButtons toolbarButtons { get; set; } = new HeaderToolbarButtons();

        public Sticky StickyToolBar { get; set; } = new Sticky();

        private bool IsStickyMeny { get; set; } = false;

        void ToggleStickyMenu(bool isSticky)
        {
            IsStickyMeny = isSticky;
        }

        /// <summary>
        /// This holder wraps the converted list so the render tree can read it through one field
        /// that is never null.
        /// </summary>
        public class HeaderToolbarButtons
        {
            public List<ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton>> HeaderBarButtons { get; set; }
        }

        /// <summary>
        /// This runs once per instance before the first render. Because ToolbarList is converted
        /// only here, a different list passed in a later parameter update does not change the
        /// rendered buttons.
        /// </summary>
        protected override Task OnInitializedAsync()
        {

            // AppDomain.UnhandledException is process-wide, so every instance adds its own
            // handler. The static event keeps a reference to each subscribed instance until
            // Dispose removes it.
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionEvent;

            // With a null ToolbarList this step is skipped and the Toolbar gets a null Items list.
            // An empty list gives an empty Items list instead.
            if (ToolbarList != null)
            {
                toolbarButtons = GetButtons(ToolbarList);
            }
           


            return base.OnInitializedAsync();
        }

        /// <summary>
        /// ExceptionObject can be something other than an Exception. In that case the as cast gives
        /// null, and the entry is logged with a null exception and a null message.
        /// </summary>
        private void UnhandledExceptionEvent(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = args.ExceptionObject as Exception;
            logger.LogError(e, e?.Message);
        }

        public void Dispose ()
        {
            // The same method group that was added must be removed, or the process-wide event
            // keeps a reference to this instance.
            AppDomain.CurrentDomain.UnhandledException -= UnhandledExceptionEvent;
        }



        /// <summary>
        /// Builds one wrapper per entry in the same order. For example, three HeaderToolbarButton
        /// entries give a list of three wrappers, and an empty input gives an empty list rather
        /// than null.
        /// </summary>
        private HeaderToolbarButtons GetButtons(List<Components.Prinoria.Models.Blocks.HeaderToolbarButton> buttonsList)
        {
            HeaderToolbarButtons buttons = new HeaderToolbarButtons();

            List<ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton>> toolBarButtons = buttonsList.Select(x => new ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton>(x)).ToList();
        
            buttons.HeaderBarButtons = toolBarButtons;

            return buttons;
        }

        private void ButtonClicked(ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton> btnData)
        {
            Console.WriteLine("ButtonClicked");
            // The route is only checked for null, so an empty string route is still passed to
            // NavigateTo.
            if (btnData.ButtonObject.Route != null)
                Navigation.NavigateTo(btnData.ButtonObject.Route, true);
        }


        [Inject]
        private ILoggerFactory loggerFactory { get; set; }
        [Inject]
        private ILogger<ToolbarBlock> logger { get; set; }
        [Inject]
        private IJSRuntime js { get; set; }

        [Inject]
        private NavigationManager Navigation { get; set; }

        /// <summary>
        /// A non-null route triggers a full page load, because forceLoad is true, rather than
        /// in-app routing. A null route logs the button's text instead and does not navigate.
        /// </summary>
        private void ToolbarButtonClicked(ToolBarButton<Components.Prinoria.Models.Blocks.HeaderToolbarButton> btnData)
        {

            if (btnData.ButtonObject.Route != null)
            {
                Navigation.NavigateTo(btnData.ButtonObject.Route, true);
            }
            else if (btnData.ButtonObject.Route == null)
            {

                logger.LogInformation("Button leading to {ButtonName} was null.", btnData.ButtonObject.ButtonText);
            }
        }


    }



}
