/*
 * Renders a contact page as a top banner, then a container that holds six reorderable channel
 * panels and, after them, fixed complaints and address panels. OnInitializedAsync builds the six
 * channel fragments and keeps a named reference to each. After the first render,
 * OnAfterRenderAsync fetches the chat and phone queues from ContactModuleService.
 * InitializeStatuses then asks for opening-hours text per channel and sets each channel's open
 * flag and wait-time text, and PanelOrder moves open channels to the front. Chat status lives in
 * the injected PuzzelContext, which the chat fragment reads, while phone status lives in this
 * component's fields.
 */
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Threading.Tasks;
using UmbracoWeb.Services.ContactModule;
using Components.Prinoria.Models.Umbraco;
using Components.Prinoria.Services.ContactModule;
using Components.Prinoria.Component.Blocks;
using Components.Prinoria.Component.Layout;
using System.Net.Http;
using System.Net.Http.Json;
using Components.Prinoria.Services;
using System;

namespace Components.Prinoria.Component
{
    public class ContactPagePrinoria : ComponentBase
    {
        /// <summary>
        /// Shown as the wait-time text of both phone panels from first render until
        /// InitializeStatuses replaces it. A line whose queue fetch failed keeps this text, because
        /// its processing step is skipped.
        /// </summary>
        private const string defaultQueueMessage = "Hämtar kötider...";
        /// <summary>
        /// Replaces a phone panel's wait-time text when that line's opening-hours text does not
        /// match the open literal; the status field is left as it was in that case.
        /// </summary>
        private const string defaultQueueClosedMessage = "Just nu har vi stängt.";

        //Chat
        private List<Queue> ChatQueues;
        /// <summary>
        /// Synthetic combined chat queue built in GetChatQueue. Only its WaitTimeMaxSeconds is read
        /// later, and when it is null InitializeStatuses skips every chat status update.
        /// </summary>
        private Queue ChatQueue;

        //Phone
        private Queue PhoneQueuePrivate;
        /// <summary>
        /// Either phone queue stays null if its fetch throws, which makes InitializeStatuses skip
        /// that line.
        /// </summary>
        private Queue PhoneQueueCompany;

        [Parameter]
        public ContactContent PageTop { get; set; }
        [Parameter]
        public PuzzelData PuzzelSettings { get; set; }
        [Parameter]
        public ContactBlockItem Chat { get; set; }
        [Parameter]
        public ContactBlockItem CallPrivate { get; set; }
        [Parameter]
        public ContactBlockItem CallBusiness { get; set; }
        [Parameter]
        public ContactEmailBlock Email { get; set; }
        [Parameter]
        public ContactContent ReportClaim { get; set; }
        [Parameter]
        public ContactContent MyPages { get; set; }
        [Parameter]
        public ContactBlockItem QuestionsAndAnswers { get; set; }
        [Parameter]
        public ContactContent Complaints { get; set; }
        [Parameter]
        public ContactContent Address { get; set; }

        /// <summary>
        /// Raw form HTML copied from Email.FormHtml after the first render. As a MarkupString it
        /// reaches the email panel without HTML encoding, and it stays default when FormHtml is
        /// null or empty.
        /// </summary>
        private MarkupString Form { get; set; }

        [Parameter]
        public Guid FormId { get; set; }
        [Parameter]
        public string APIKey { get; set; }
        [Parameter]
        public string Host { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private ContactModuleService contactModuleService { get; set; }
        [Inject]
        private PuzzelContext context { get; set; }

        private IconItem ChatBlockIcon = new();
        private IconItem PhoneBlockIcon = new();

        /// <summary>
        /// Opening-hours text for each phone line. It starts as the closed literal and is
        /// overwritten only when GetTimeData returns non-null; InitializeStatuses compares it,
        /// lowercased and trimmed, with the literal "öppet".
        /// </summary>
        private string TelephoneExit { get; set; }
        private string TelephoneCompanyExit { get; set; }

        private string MaxWaitTimePhone = defaultQueueMessage;
        private string MaxWaitTimePhoneCompany = defaultQueueMessage;
        /// <summary>
        /// Open flags for the two phone lines. They feed the phone panels' visibility attribute and
        /// decide which branch of PanelOrder runs.
        /// </summary>
        private bool isPhonePrivateVisible = false;
        private bool isPhoneCompanyVisible = false;
        public bool PrioritizeChat { get; set; } = false;
        /// <summary>
        /// Status passed to the phone panels. It is replaced only when the line is open, so a
        /// closed line keeps "off" or its last open status.
        /// </summary>
        private string PhoneStatus = "off";
        private string PhoneStatusCompany = "off";
        private bool TelephoneTime { get; set; } = false;
        private bool TelephoneCompanyTime { get; set; } = false;

        // Deklarera fragment för varje panel
        private RenderFragment phonePriv { get; set; }
        private RenderFragment phoneBusiness { get; set; }
        private RenderFragment chatt { get; set; }
        private RenderFragment email { get; set; }
        private RenderFragment claimsMyPages { get; set; }
        private RenderFragment questionsAndAnswers { get; set; }
        /// <summary>
        /// Display order of the six channel fragments. PanelOrder reassigns its slots, so the named
        /// fragment fields above are the stable references to each panel.
        /// </summary>
        private List<RenderFragment> Panels { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // PageTop is dereferenced directly here, unlike Complaints and Address below, so it
            // must be supplied before the first render.
            builder.OpenComponent<PageTopLarge>(0);
            builder.AddAttribute(1, "Rubrik", PageTop.Title);
            builder.AddAttribute(2, "Ingress", PageTop.Ingress);
            builder.AddAttribute(3, "BackgroundColor", BackgroundColor.blue);
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\r\n");
            builder.OpenComponent<Container>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                // Fragments render in the list's current order, so a reorder by PanelOrder shows
                // up on the next render. Each fragment reads component fields when it is invoked,
                // so updated statuses appear without rebuilding the list.
                if (Panels != null)
                {
                    foreach (var panel in Panels)
                    {
                        containerBuilder.AddContent(7, panel);
                    }
                }
                //complaints
                containerBuilder.OpenComponent<Panel>(8);
                // The complaints and address panels always follow the channel panels and are never
                // reordered. A null Complaints or Address still renders a panel, with an empty
                // title.
                containerBuilder.AddAttribute(9, "UserClasses", "complaints");
                containerBuilder.AddAttribute(10, "PanelBackgroundColor", BackgroundColor.white);
                containerBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(panelBuilder =>
                {
                    panelBuilder.OpenComponent<FontType>(12);
                    panelBuilder.AddAttribute(13, "Style", FontStyle.h2s);
                    panelBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.AddContent(15, Complaints?.Title);
                    }));
                    panelBuilder.CloseComponent();
                    // A null Ingress renders only the title; otherwise each paragraph's
                    // ContentAsMarkup becomes its own paragraph-styled block.
                    if (Complaints?.Ingress != null)
                    {
                        foreach (var paragraph in Complaints.Ingress)
                        {
                            panelBuilder.OpenComponent<FontType>(16);
                            panelBuilder.AddAttribute(17, "Style", FontStyle.paragraph);
                            panelBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                textBuilder.AddContent(19, paragraph.ContentAsMarkup);
                            }));
                            panelBuilder.CloseComponent();
                        }
                    }
                }));
                containerBuilder.CloseComponent();
                containerBuilder.AddMarkupContent(20, "\r\n    ");
                //address
                containerBuilder.OpenComponent<Panel>(21);
                containerBuilder.AddAttribute(22, "UserClasses", "address");
                containerBuilder.AddAttribute(23, "PanelBackgroundColor", BackgroundColor.white);
                containerBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(panelBuilder =>
                {
                    panelBuilder.OpenComponent<FontType>(25);
                    panelBuilder.AddAttribute(26, "Style", FontStyle.h2s);
                    panelBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(titleBuilder =>
                    {
                        titleBuilder.AddContent(28, Address?.Title);
                    }));
                    panelBuilder.CloseComponent();
                    if (Address?.Ingress != null)
                    {
                        foreach (var paragraph in Address.Ingress)
                        {
                            panelBuilder.OpenComponent<FontType>(29);
                            panelBuilder.AddAttribute(30, "Style", FontStyle.paragraph);
                            panelBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                textBuilder.AddContent(32, paragraph.ContentAsMarkup);
                            }));
                            panelBuilder.CloseComponent();
                        }
                    }
                }));
                containerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the six channel fragments in default order: private phone, company phone, chat,
        /// email, claims with my pages, then questions and answers. OnInitializedAsync relies on
        /// these indices to name them, so inserting or moving an entry here shifts those names.
        /// </summary>
        private List<RenderFragment> GetPanels()
        {
            return new List<RenderFragment>
            {
                //telephone private
                builder =>
                {
                    builder.OpenComponent<ContactPrinoriaPhonePanel>(0);
                    builder.AddAttribute(1, "isPhonePrivateVisible", isPhonePrivateVisible);
                    builder.AddAttribute(2, "CallPrivate", CallPrivate);
                    builder.AddAttribute(3, "PhoneStatus", PhoneStatus);
                    builder.AddAttribute(4, "MaxWaitTimePhone", MaxWaitTimePhone);
                    builder.CloseComponent();
                },
                //telephone company
                builder =>
                {
                    builder.OpenComponent<ContactPrinoriaPhoneCompanyPanel>(0);
                    builder.AddAttribute(1, "isPhoneCompanyVisible", isPhoneCompanyVisible);
                    builder.AddAttribute(2, "CallBusiness", CallBusiness);
                    builder.AddAttribute(3, "PhoneStatusCompany", PhoneStatusCompany);
                    builder.AddAttribute(4, "MaxWaitTimePhoneCompany", MaxWaitTimePhoneCompany);
                    builder.CloseComponent();
                },
                //chat
                builder =>
                {
                    builder.OpenComponent<ContactPrinoriaChatPanel>(0);
                    builder.AddAttribute(1, "ContactBlockItem", Chat);
                    // Every chat status and wait-time value comes from the shared PuzzelContext
                    // rather than from this component's fields, so the chat panel shows whatever
                    // is stored there when it renders.
                    builder.AddAttribute(2, "StatusText", context.ChatStatus);
                    builder.AddAttribute(3, "MaxWaitTimeText", context.MaxWaitTimeChat);
                    builder.AddAttribute(4, "MaxWaitTimeTextBil", context.MaxWaitTimeBil);
                    builder.AddAttribute(5, "StatusTextBil", context.ChatStatusBil);
                    builder.AddAttribute(6, "MaxWaitTimeTextMC", context.MaxWaitTimeMC);
                    builder.AddAttribute(7, "StatusTextMC", context.ChatStatusMC);
                    builder.AddAttribute(8, "MaxWaitTimeTextDjur", context.MaxWaitTimeDjur);
                    builder.AddAttribute(9, "StatusTextDjur", context.ChatStatusDjur);
                    builder.AddAttribute(10, "MaxWaitTimeTextBat", context.MaxWaitTimeBat);
                    builder.AddAttribute(11, "StatusTextBat", context.ChatStatusBat);
                    builder.AddAttribute(12, "MaxWaitTimeTextCompany", context.MaxWaitTimeForetag);
                    builder.AddAttribute(13, "StatusTextCompany", context.ChatStatusForetag);
                    builder.AddAttribute(14, "MaxWaitTimeTextPrivat", context.MaxWaitTimePrivat);
                    builder.AddAttribute(15, "StatusTextPrivat", context.ChatStatusPrivat);
                    // PuzzelSettings is dereferenced whenever this fragment renders, so the
                    // parameter must be set.
                    builder.AddAttribute(16, "CustomerKey", PuzzelSettings.CustomerKey);
                    builder.AddAttribute(17, "QueueKey", PuzzelSettings.QueueKeyPrinoria);
                    builder.AddAttribute(18, "ConfigId", PuzzelSettings.ConfigIdPrinoria);
                    // The same context.IsChatVisible flag selects the chat-first branches in
                    // PanelOrder.
                    builder.AddAttribute(19, "IsChatOpen", context.IsChatVisible);
                    builder.CloseComponent();
                },
                //mail
                builder =>
                {
                    builder.OpenComponent<ContactPagePrinoriaEmailPanel>(0);
                    builder.AddAttribute(1, "Email", Email);
                    builder.AddAttribute(2, "FormId", FormId);
                    builder.AddAttribute(3, "Host", Host);
                    builder.AddAttribute(4, "APIKey", APIKey);
                    builder.AddAttribute(5, "Form", Form);
                    builder.CloseComponent();
                },
                //MyPages and claim
                builder =>
                {
                    builder.OpenComponent<ContactPagePrinoriaClaimsMyPagesPanel>(0);
                    builder.AddAttribute(1, "ReportClaim", ReportClaim);
                    builder.AddAttribute(2, "MyPages", MyPages);
                    builder.CloseComponent();
                },
                // Questions And Answers
                builder =>
                {
                    builder.OpenComponent<ContactPagePrinoriaQuestionsAndAnswersPanel>(0);
                    builder.AddAttribute(1, "QuestionsAndAnswers", QuestionsAndAnswers);
                    builder.CloseComponent();
                },
            };
        }

        // Lifecycle method that is called after the component is rendered for the first time
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Data is fetched only once, after the first render. The page therefore first appears
            // with the loading text and the default order and is then rendered again.
            if (firstRender)
            {
                ChatBlockIcon = new()
                {
                    IconImageUrl = Chat.Icon.IconImageUrl,
                    IconImageAltText = Chat.Icon.IconImageAltText,
                };
                PhoneBlockIcon = new()
                {
                    IconImageUrl = CallPrivate?.Icon.IconImageUrl,
                    IconImageAltText = CallPrivate?.Icon.IconImageAltText
                };
                if (!string.IsNullOrEmpty(Email.FormHtml))
                {
                    Form = (MarkupString)Email.FormHtml;
                }
                // A failed phone fetch leaves its queue null, so that channel keeps its default
                // closed state while statuses and panel ordering still run.
                await GetChatQueue();
                await GetPhoneQueue();
                // Must run after both fetches, because it tests ChatQueue, PhoneQueuePrivate and
                // PhoneQueueCompany for null. It already ends with PanelOrder, so the following
                // call gives the same order from the same flags.
                await InitializeStatuses();
                PanelOrder();
                StateHasChanged();
            }
        }

        protected override Task OnInitializedAsync()
        {
            // All three opening-hours values start as the closed literal. A channel whose time
            // data comes back null is then treated as closed by the comparison in
            // InitializeStatuses.
            context.puzzelOpen = "stängt";
            TelephoneExit = "stängt";
            TelephoneCompanyExit = "stängt";
            Panels = GetPanels();
            // The named references are taken here, before PanelOrder overwrites list slots,
            // because PanelOrder rebuilds the list only from these six fields.
            phonePriv = Panels[0];
            phoneBusiness = Panels[1];
            chatt = Panels[2];
            email = Panels[3];
            claimsMyPages = Panels[4];
            questionsAndAnswers = Panels[5];

            return base.OnInitializedAsync();
        }

        public async Task GetChatQueue()
        {
            StateHasChanged(); // Ensure UI is updated with loader before data fetch
            try
            {
                // int.Parse throws on a missing or non-numeric visual queue id. That exception
                // lands in the catch, leaving ChatQueue null and PrioritizeChat false.
                ChatQueues = await contactModuleService.GetChatQueues(PuzzelSettings, CustomerType.Private, int.Parse(PuzzelSettings.PuzzelChatVisualQueueId)); // Fetch chat queues
                int estimatedQueueTime = contactModuleService.CalculateEstimatedQueueTime(ChatQueues); // Calculate estimated queue time

                // The shared context is passed to the service together with the queues; the chat
                // fragment later reads its per-category wait and status fields.
                await contactModuleService.CalculateAndStoreIndividualQueueTimes(ChatQueues, PuzzelSettings, context);

                // The combined queue carries the CalculateEstimatedQueueTime result as
                // WaitTimeMaxSeconds, which InitializeStatuses turns into the chat status message.
                ChatQueue = new Queue
                {
                    AgentsLoggedOn = 0,
                    WaitTimeMaxSeconds = estimatedQueueTime,
                    Description = "Combined Chat queues",
                    Id = 38973
                };
                PrioritizeChat = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred while fetching the chat queue: " + ex.Message); // Log any exceptions
            }
            finally
            {
                StateHasChanged(); // Ensure UI updates regardless of the result of data fetching
            }
        }

        public async Task GetPhoneQueue()
        {
            StateHasChanged(); // Ensure UI is updated with loader before data fetch
            try
            {
                // If the private fetch throws, the company fetch never runs. The exception is
                // logged, as in the chat fetch.
                PhoneQueuePrivate = await contactModuleService.GetPhoneQueue(PuzzelSettings, CustomerType.Private); // Fetch private phone queue
                PhoneQueueCompany = await contactModuleService.GetPhoneQueue(PuzzelSettings, CustomerType.Company); // Fetch company phone queue
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred while fetching the phone queue: " + ex.Message); // Log any exceptions
            }
            finally
            {
                StateHasChanged(); // Ensure UI updates regardless of the result of data fetching
            }
        }

        private async Task InitializeStatuses()
        {
            if (ChatQueue != null)
            {
                // If GetTimeData returns null, puzzelOpen keeps its closed literal and
                // puzzelTimeOK is not touched, so chat is processed as closed.
                var Open = await contactModuleService.GetTimeData(PuzzelSettings.TimeKeys.Chat, PuzzelSettings);
                if (Open != null)
                {
                    context.puzzelTimeOK = true;
                    context.puzzelOpen = Open;
                }
                var ChatStatus = contactModuleService.StatusMessage(ChatQueue.WaitTimeMaxSeconds);
                // Trim and ToLower make the test ignore case and surrounding spaces: " Öppet "
                // becomes "öppet" and counts as open. Any other text, including the initial closed
                // literal, counts as closed.
                contactModuleService.ProcessChatResult(context.puzzelOpen.ToLower().Trim() == "öppet", ChatStatus, context);
                StateHasChanged();
            }
            // Each phone line is handled only when its queue was fetched. After a failed fetch its
            // flag stays false and its text stays the loading message.
            if (PhoneQueuePrivate != null)
            {
                var teleOpen = await contactModuleService.GetTimeData(PuzzelSettings.TimeKeys.PrivatTelephone, PuzzelSettings);
                if (teleOpen != null)
                {
                    TelephoneTime = true;
                    TelephoneExit = teleOpen;
                }
                var TelStatus = contactModuleService.StatusMessage(PhoneQueuePrivate.WaitTimeMaxSeconds);
                ProcessPhoneResult(TelephoneExit.ToLower().Trim() == "öppet", TelStatus);
            }
            if (PhoneQueueCompany != null)
            {
                var companyOpen = await contactModuleService.GetTimeData(PuzzelSettings.TimeKeys.CompanyTelephone, PuzzelSettings);
                if (companyOpen != null)
                {
                    TelephoneCompanyTime = true;
                    TelephoneCompanyExit = companyOpen;
                }
                var TelCompanyStatus = contactModuleService.StatusMessage(PhoneQueueCompany.WaitTimeMaxSeconds);
                ProcessPhoneCompanyResult(TelephoneCompanyExit.ToLower().Trim() == "öppet", TelCompanyStatus);
            }
            PanelOrder();
        }

        /// <summary>
        /// Rearranges the six slots by which phone lines are open and whether chat is visible: open
        /// channels come first, then claims with my pages, questions and answers and email, with
        /// closed channels last. Every branch fills all six slots from the named fragments, so each
        /// panel appears exactly once. Example: with only the company line open and chat visible,
        /// the order is chat, company phone, claims, questions, email, private phone.
        /// </summary>
        private void PanelOrder()
        {
            if (Panels != null)
            {
                // True when exactly one phone line is open. The open line goes right after chat,
                // or first when chat is hidden, and the closed line goes to the last slot.
                if ((!isPhonePrivateVisible || !isPhoneCompanyVisible) && (isPhonePrivateVisible || isPhoneCompanyVisible)) // ! = inte
                {
                    if (context.IsChatVisible)
                    {
                        Panels[0] = chatt;
                        if (isPhonePrivateVisible)
                        {
                            Panels[1] = phonePriv;
                            Panels[5] = phoneBusiness;
                        }
                        else
                        {
                            Panels[1] = phoneBusiness;
                            Panels[5] = phonePriv;
                        }

                        Panels[2] = claimsMyPages;
                        Panels[3] = questionsAndAnswers;
                        Panels[4] = email;
                    }
                    else
                    {
                        if (isPhonePrivateVisible)
                        {
                            Panels[0] = phonePriv;
                            Panels[5] = phoneBusiness;
                        }
                        else
                        {
                            Panels[0] = phoneBusiness;
                            Panels[5] = phonePriv;
                        }

                        Panels[1] = claimsMyPages;
                        Panels[2] = questionsAndAnswers;
                        Panels[3] = email;
                        Panels[4] = chatt;
                    }

                }
                else if (!isPhonePrivateVisible && !isPhoneCompanyVisible) // && = och
                {
                    // Neither line is open: chat leads if it is visible; otherwise email leads and
                    // chat goes last.
                    if (context.IsChatVisible)
                    {
                        Panels[0] = chatt;
                        Panels[1] = claimsMyPages;
                        Panels[2] = questionsAndAnswers;
                        Panels[3] = email;
                        Panels[4] = phonePriv;
                        Panels[5] = phoneBusiness;
                    }
                    else
                    {
                        Panels[0] = email;
                        Panels[1] = claimsMyPages;
                        Panels[2] = questionsAndAnswers;
                        Panels[3] = phonePriv;
                        Panels[4] = phoneBusiness;
                        Panels[5] = chatt;
                    }
                }
                else if ((isPhonePrivateVisible && isPhoneCompanyVisible))
                {
                    // Both lines are open: they stay in private-then-company order directly after
                    // chat, or at the top when chat is hidden.
                    if (context.IsChatVisible)
                    {
                        Panels[0] = chatt;
                        Panels[1] = phonePriv;
                        Panels[2] = phoneBusiness;
                        Panels[3] = claimsMyPages;
                        Panels[4] = questionsAndAnswers;
                        Panels[5] = email;
                    }
                    else
                    {
                        Panels[0] = phonePriv;
                        Panels[1] = phoneBusiness;
                        Panels[2] = claimsMyPages;
                        Panels[3] = questionsAndAnswers;
                        Panels[4] = email;
                        Panels[5] = chatt;
                    }
                }
            }
            // Runs even when Panels is null, so the component re-renders after any reorder.
            StateHasChanged();
        }

        // Process the phone result and update the visibility and wait time message
        private void ProcessPhoneResult(bool IsVisible, ContactModuleService.MessageStatus Status)
        {
            // Set the visibility based on the result
            isPhonePrivateVisible = IsVisible;
            // Update the phone status and message based on the visibility
            if (IsVisible)
            {
                // Status and message come from StatusMessage applied to the private queue's
                // WaitTimeMaxSeconds in InitializeStatuses.
                PhoneStatus = Status.Status;
                MaxWaitTimePhone = Status.Message; // Set the wait time message
            }
            else // phone is closed
            {
                MaxWaitTimePhone = defaultQueueClosedMessage;
            }
            StateHasChanged(); // Re-render the component to update the UI
        }

        // Process the phone company's result and update the visibility and wait time message
        private void ProcessPhoneCompanyResult(bool IsVisible, ContactModuleService.MessageStatus Status)
        {
            // Set the visibility based on the result
            isPhoneCompanyVisible = IsVisible;
            // Update the phone company status and message based on the visibility
            if (IsVisible)
            {
                // Same handling as the private line, applied to the company fields and the company
                // queue's wait time.
                PhoneStatusCompany = Status.Status;
                MaxWaitTimePhoneCompany = Status.Message; // Set the wait time message
            }
            else // phone is closed
            {
                MaxWaitTimePhoneCompany = defaultQueueClosedMessage;
            }
            StateHasChanged(); // Re-render the component to update the UI
        }
    }
}
