/*
 * Shows an error message in a red container, or renders nothing when there is none. The tree nests
 * a Container, a Title with an error icon and no bottom margin, and a FontType paragraph that
 * holds the text and is passed to the Title as its TitleText fragment.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Components.Prinoria.Component
{
    public class ErrorMessageContainer : ComponentBase
    {
        [Parameter]
        public string ErrorMessage { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null, empty or whitespace-only message emits no markup at all, so no empty red box
            // appears.
            if (string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return;
            }

            RenderFragment messageText = textBuilder =>
            {
                textBuilder.OpenComponent<FontType>(7);
                textBuilder.AddAttribute(8, "Style", FontStyle.paragraph);
                // The message is wrapped in a MarkupString, so any HTML inside it is rendered as
                // markup rather than escaped as text.
                textBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(contentBuilder =>
                    contentBuilder.AddContent(10, new MarkupString(ErrorMessage))));
                textBuilder.CloseComponent();
            };

            RenderFragment containerContent = titleBuilder =>
            {
                titleBuilder.OpenComponent<Title>(3);
                titleBuilder.AddAttribute(4, "MarginBottomStyle", TitleMarginBottomStyle.none);
                titleBuilder.AddAttribute(5, "IconStyle", ComponentStyles.GetIconClassName("message-type-error"));
                titleBuilder.AddAttribute(6, "TitleText", messageText);
                titleBuilder.CloseComponent();
            };

            builder.OpenComponent<Container>(0);
            builder.AddAttribute(1, "UserClasses", "mt-20 error-message-container message-type-error red-bg");
            builder.AddAttribute(2, "ChildContent", containerContent);
            builder.CloseComponent();
        }
    }
}
