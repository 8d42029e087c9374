/*
 * Renders a contact page made of a top section, a contact block with a chat button, optional
 * common-questions and Q&A panels, and three expandable panels for towing, repairs and claims.
 * Chat state lives in the injected context, which is shared between the lifecycle methods and the
 * render. After the first render, the component fetches the chat queue, then the opening-time
 * data, and passes the result and the context to the contact service. It then re-renders so the
 * chat buttons read the updated visibility. Each render helper opens a region, so its sequence
 * numbers restart at zero whatever number the caller uses.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Components.Prinoria.Models.prinoria.se;
using Components.Prinoria.Models.Umbraco;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using UmbracoWeb.Services.ContactModule;
using PanelColor = Components.Prinoria.Models.BackgroundColor;

namespace Components.Prinoria.Component
{
    public class ContactPageSolreren : ComponentBase
    {
        [Inject]
        private IJSRuntime _jsRuntime { get; set; }

        [Inject]
        private NavigationManager _navigation { get; set; }

        /// <summary>
        /// Shared chat state: OnInitializedAsync and InitializeChatStatus write puzzelOpen and
        /// puzzelTimeOK here, and BuildRenderTree reads IsChatVisible from it to pick titles,
        /// button texts and button states.
        /// </summary>
        [Inject] private Services.ContactModule.PuzzelContext context { get; set; }

        /// <summary>
        /// Used for the queue lookup, the time lookup, the wait-time status and applying the
        /// combined result to the context.
        /// </summary>
        [Inject] private Services.ContactModule.ContactModuleService contactModuleService { get; set; }

        /// <summary>
        /// Passed to the page-top block as its Rubrik and Ingress.
        /// </summary>
        [Parameter] public string ToppytaRubrik { get; set; } = "";
        [Parameter] public List<RichTextItem> ToppytaIngress { get; set; } = new();

        [Parameter] public string Title { get; set; } = "";
        [Parameter] public List<RichTextItem> Ingress { get; set; } = new();
        /// <summary>
        /// Applies only to the contact block; every other panel uses a fixed colour.
        /// </summary>
        [Parameter] public BackgroundColorKontakt BackgroundColor { get; set; } = BackgroundColorKontakt.white;
        /// <summary>
        /// The pill is shown only when this text is non-empty.
        /// </summary>
        [Parameter] public string PillText { get; set; } = "";
        [Parameter] public bool ShowHideButton { get; set; } = false;
       
        /// <summary>
        /// Shown on the top chat button only while the chat is visible when the tree is built;
        /// otherwise a fixed closed text is used.
        /// </summary>
        [Parameter] public string ChatButtonText { get; set; }
        /// <summary>
        /// Property to set attributes to Towing section.
        /// </summary>
        [Parameter] public SolrerenContactPageModel TowingAttributes { get; set; }

        /// <summary>
        /// Property to set attributes to Repairs section.
        /// </summary>
        [Parameter] public SolrerenContactPageModel RepairsAttributes { get; set; }

        /// <summary>
        /// Property to set attributes to Claims section.
        /// </summary>
        [Parameter] public SolrerenContactPageModel ClaimsAttributes { get; set; }
        /// <summary>
        /// The icon is flagged as present only when its URL is non-empty; a null IconImage also
        /// counts as no icon.
        /// </summary>
        [Parameter] public Models.Blocks.IconItem IconImage { get; set; } = new();
        /// <summary>
        /// The common-questions panel is rendered only when this header is not null, empty or
        /// whitespace.
        /// </summary>
        [Parameter] public string QuestionsCommonHeader { get; set; } = "";
        [Parameter] public List<RichTextItem> QuestionsCommonIngress { get; set; } = new();
        [Parameter] public string QuestionsCommonPilltext { get; set; } = "";
        /// <summary>
        /// The Q&amp;A panel is rendered only when this header is not null, empty or whitespace;
        /// QAButton supplies both its link button and the NavigateClick target.
        /// </summary>
        [Parameter] public string QAHeader { get; set; } = "";
        [Parameter] public List<RichTextItem> QAIngress { get; set; } = new();
        [Parameter] public LinkItem QAButton { get; set; } = new();
        /// <summary>
        /// CustomerKey, QueueKey and ConfigId are passed unchanged to every chat button.
        /// </summary>
        [Parameter] public string CustomerKey { get; set; }
        [Parameter] public string QueueKey { get; set; }
        [Parameter] public string ConfigId { get; set; }
        /// <summary>
        /// Supplies the time key and the visual queue id; an id that int.Parse rejects is caught in
        /// GetChatQueue and leaves ChatQueue null.
        /// </summary>
        [Parameter] public PuzzelData PuzzelSettings { get; set; }
        private const string defaultQueueMessage = "Hämtar kötid..";
        [Parameter] public string AddressesHeader { get; set; } = "";
        [Parameter] public string Addresses { get; set; } = "";
        [Parameter] public string VehicleInjuryAdressesHeader { get; set; } = "";
        [Parameter] public string VehicleInjuryAdresses { get; set; } = "";
        [Parameter] public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.FaqList;

        /// <summary>
        /// Sequence numbers are grouped per block (0–15, 20–26, 30–34, then 40, 50 and 60). When an
        /// optional panel is skipped, the numbers of the later blocks do not shift, so the diff
        /// still matches their frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The flag starts true and OnInitialized clears it before the first render, so this
            // returns only for a render requested before initialization.
            if (isPreRendering)
                return;

            builder.OpenComponent<Blocks.PageTopGeneral>(0);
            builder.AddAttribute(1, "BackgroundColor", PanelColor.transparent);
            builder.AddAttribute(2, "Rubrik", ToppytaRubrik);
            builder.AddAttribute(3, "Ingress", ToppytaIngress);
            builder.CloseComponent();

            // The contact block looks the same whether the chat is open or closed, apart from its title and chat button
            bool chatOpen = context.IsChatVisible;
            builder.OpenComponent<Blocks.KontaktBlock>(4);
            builder.AddAttribute(5, "backgroundColor", BackgroundColor);
            // With the chat visible the configured Title is shown; otherwise a fixed text is used.
            builder.AddAttribute(6, "TitleText", chatOpen ? Title : "Chatta direkt");
            builder.AddAttribute(7, "IngressText", Ingress);
            builder.AddAttribute(8, "ShowButton", true);
            builder.AddAttribute(9, "UsingCustomButton", true);
            builder.AddAttribute(10, "HasIcon", !string.IsNullOrEmpty(IconImage?.IconImageUrl));
            builder.AddAttribute(11, "IconImage", IconImage);
            builder.AddAttribute(12, "PillText", PillText);
            builder.AddAttribute(13, "PillVisible", !string.IsNullOrEmpty(PillText));
            builder.AddAttribute(14, "PillColor", PillColour.purple);
            // The fragment runs only when the contact block renders it, so IsChatVisible is read a
            // second time. The button is open only if the chat was visible at build time and still
            // is then. If visibility drops in between, isOpen is false while the text stays
            // ChatButtonText.
            builder.AddAttribute(15, "CustomButton", (RenderFragment)(chat =>
                RenderChatButton(chat, 0, chatOpen && context.IsChatVisible, chatOpen ? ChatButtonText : "Chatten är stängd")));
            builder.CloseComponent();

            if (!string.IsNullOrWhiteSpace(QuestionsCommonHeader))
            {
                builder.OpenComponent<Panel>(20);
                builder.AddAttribute(21, "PanelBackgroundColor", PanelColor.transparent);
                builder.AddAttribute(22, "UserClasses", "contact-block faq-common");
                builder.AddAttribute(23, "PanelPillText", QuestionsCommonPilltext);
                builder.AddAttribute(24, "PillVisible", !string.IsNullOrEmpty(QuestionsCommonPilltext));
                builder.AddAttribute(25, "PanelPillColor", PillColour.purple);
                builder.AddAttribute(26, "ChildContent", (RenderFragment)(panel =>
                {
                    RenderHeading(panel, 0, QuestionsCommonHeader);
                    RenderParagraphs(panel, 1, QuestionsCommonIngress);
                }));
                builder.CloseComponent();
            }

            if (!string.IsNullOrWhiteSpace(QAHeader))
            {
                builder.OpenComponent<Panel>(30);
                builder.AddAttribute(31, "PanelBackgroundColor", PanelColor.transparent);
                builder.AddAttribute(32, "UserClasses", "contact-block faq");
                builder.AddAttribute(33, "ChildContent", (RenderFragment)(panel =>
                {
                    RenderHeading(panel, 0, QAHeader);
                    RenderParagraphs(panel, 1, QAIngress);
                }));
                builder.AddAttribute(34, "PanelLinkButton", (RenderFragment)(link =>
                {
                    link.OpenComponent<Button>(0);
                    link.AddAttribute(1, "Type", Button.ButtonType.LinkPrimaryWithHref);
                    link.AddAttribute(2, "ButtonText", "Vanliga frågor och svar");
                    link.AddAttribute(3, "ButtonHrefLink", QAButton);
                    link.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // The tow and damage panels include the lower ingress and the repair panel omits it;
            // only the claims panel adds a trailing chat button.
            RenderContactSection(builder, 40, "contact-block tow", TowingAttributes, true);
            RenderContactSection(builder, 50, "contact-block repair", RepairsAttributes, false);
            RenderContactSection(builder, 60, "contact-block damage", ClaimsAttributes, true, chat =>
            {
                // While the chat is visible, a button appears only if the claims lower button has
                // a non-null title. While it is hidden, a closed button is always shown. The
                // different sequences 0 and 1 make a switch between the branches replace the
                // component instead of updating it.
                if (context.IsChatVisible)
                {
                    if (ClaimsAttributes.LowerButton.Title != null)
                    {
                        RenderChatButton(chat, 0, context.IsChatVisible, ClaimsAttributes.LowerButton.Title);
                    }
                }
                else
                {
                    RenderChatButton(chat, 1, false, "Chatten är stängd");
                }
            });
        }

        /// <summary>
        /// Builds one white panel holding an expandable container: the header shows the optional
        /// icon and the title, and the content shows the upper ingress, the optional upper button,
        /// the optional lower ingress and then any trailing fragment.
        /// </summary>
        private void RenderContactSection(RenderTreeBuilder builder, int sequence, string userClasses, SolrerenContactPageModel section, bool includeLowerIngress, RenderFragment trailingContent = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<Panel>(0);
            builder.AddAttribute(1, "PanelBackgroundColor", PanelColor.white);
            builder.AddAttribute(2, "UserClasses", userClasses);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<ExpandableContainer>(0);
                panel.AddAttribute(1, "IsExpandable", true);
                panel.AddAttribute(2, "LinkPosition", HorizontalPosition.Right);
                panel.AddAttribute(3, "ContentHeader", (RenderFragment)(header =>
                {
                    // The heading keeps sequence 3 after the icon's 0–2, so its frame number is
                    // the same whether or not an icon is present.
                    if (section.Icon != null)
                    {
                        header.OpenComponent<Icon>(0);
                        header.AddAttribute(1, "ImgUrl", section.Icon.IconImageUrl);
                        header.AddAttribute(2, "ImgAltTag", section.Icon.IconImageAltText);
                        header.CloseComponent();
                    }
                    RenderHeading(header, 3, section.Title);
                }));
                panel.AddAttribute(4, "Content", (RenderFragment)(content =>
                {
                    RenderParagraphs(content, 0, section.UpperIngress);
                    // The button is added only when its title is non-empty; the same link item
                    // supplies both the href and the text.
                    if (!string.IsNullOrEmpty(section.UpperButton.Title))
                    {
                        content.OpenComponent<Button>(1);
                        content.AddAttribute(2, "Type", Button.ButtonType.Secondary);
                        content.AddAttribute(3, "positionButton", Button.ButtonPosition.center);
                        content.AddAttribute(4, "ButtonHrefLink", section.UpperButton);
                        content.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, section.UpperButton.Title)));
                        content.CloseComponent();
                    }
                    // The lower ingress needs both the caller's flag and a non-null list, because
                    // RenderParagraphs iterates its list directly.
                    if (includeLowerIngress && section.LowerIngress != null)
                    {
                        RenderParagraphs(content, 6, section.LowerIngress);
                    }
                    if (trailingContent != null)
                    {
                        // Trailing content always comes last, after the optional button and lower
                        // ingress.
                        content.AddContent(7, trailingContent);
                    }
                }));
                panel.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the chat component with the page-wide keys and config id, plus the open state
        /// and text chosen by the caller.
        /// </summary>
        private void RenderChatButton(RenderTreeBuilder builder, int sequence, bool isOpen, string buttonText)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<PuzzelChat.PuzzelChat>(0);
            builder.AddAttribute(1, "IsChatOpen", isOpen);
            builder.AddAttribute(2, "ConfigId", ConfigId);
            builder.AddAttribute(3, "CustomerKey", CustomerKey);
            builder.AddAttribute(4, "QueueKey", QueueKey);
            builder.AddAttribute(5, "ChatButtonText", buttonText);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps the text in a FontType with the h2s style.
        /// </summary>
        private static void RenderHeading(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<FontType>(0);
            builder.AddAttribute(1, "Style", FontStyle.h2s);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits one paragraph-styled FontType per item, in list order. Reusing sequence 0 inside
        /// the loop is valid for repeated frames. An empty list yields an empty region, and the
        /// list must not be null.
        /// </summary>
        private static void RenderParagraphs(RenderTreeBuilder builder, int sequence, List<RichTextItem> paragraphs)
        {
            builder.OpenRegion(sequence);
            foreach (var paragraph in paragraphs)
            {
                builder.OpenComponent<FontType>(0);
                builder.AddAttribute(1, "Style", FontStyle.paragraph);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, paragraph.ContentAsMarkup)));
                builder.CloseComponent();
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Does nothing until GetChatQueue has produced a queue, so it must run after that call.
        /// </summary>
        private async Task InitializeChatStatus()
        {
            if (ChatQueue != null)
            {
                // A non-null result marks the time data as fetched and stores the opening text. A
                // null result leaves puzzelOpen at the closed value set in OnInitializedAsync.
                string Open = await contactModuleService.GetTimeData(PuzzelSettings.TimeKeys.ChatSolreren, PuzzelSettings);
                if(Open != null)
                {
                    context.puzzelTimeOK = true;
                    context.puzzelOpen = Open;
                }
         
                // The status message is derived from the queue's maximum wait time in seconds.
                Services.ContactModule.ContactModuleService.MessageStatus ChatStatus = contactModuleService.StatusMessage(ChatQueue.WaitTimeMaxSeconds);
                // The open check trims and lower-cases the text first, so " Öppet " counts as open
                // and "stängt" does not.
                contactModuleService.ProcessChatResult(context.puzzelOpen.ToLower().Trim() == "öppet", ChatStatus, context);
            }
        }

        /// <summary>
        /// Cleared in OnInitialized and again on first render; BuildRenderTree outputs nothing
        /// while it is true.
        /// </summary>
        private bool isPreRendering = true;
        /// <summary>
        /// Stays null until a queue lookup succeeds; InitializeChatStatus skips all work while it
        /// is null.
        /// </summary>
        Queue ChatQueue = null;
        public async Task GetChatQueue()
        {
            StateHasChanged(); // Initially display the default message
            try
            {
                // int.Parse throws on an id that is not numeric; the catch below handles that like
                // a failed lookup.
                ChatQueue = await contactModuleService.GetSolrerenChatQueue(PuzzelSettings, CustomerType.Private, int.Parse(PuzzelSettings.PuzzelChatVisualQueueId));
            }
            catch (Exception ex)
            {
                // On failure the error is only logged, and ChatQueue keeps its previous value.
                Console.WriteLine($"An error occurred while fetching the chat queue: {ex.Message}");
            }
            finally
            {
                StateHasChanged(); // Update the display after the API call, regardless of success or failure
            }
        }

        /// <summary>
        /// Forces a full page load and replaces the current history entry; a null Href is passed as
        /// an empty string.
        /// </summary>
        private void NavigateClick()
        {
            _navigation.NavigateTo(QAButton.Href ?? "", true, true);
        }

        protected override void OnInitialized()
        {
            isPreRendering = false;
            base.OnInitialized();
        }

        protected override async Task OnInitializedAsync()
        {
            // Sets the opening text to a value that fails the open check in InitializeChatStatus,
            // so the chat counts as closed unless the time lookup overwrites it.
            context.puzzelOpen = "stängt";
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Chat data is loaded only on the first render; later renders just call the base method.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                isPreRendering = false;
                // The queue must be loaded first, because InitializeChatStatus reads its wait time
                // and does nothing without it.
                await GetChatQueue();
                await InitializeChatStatus();
                // Re-renders so the buttons and titles reflect the context updated by
                // InitializeChatStatus.
                StateHasChanged();
            }

            await base.OnAfterRenderAsync(firstRender);
        }
    }
}
