using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;
using System.Linq.Expressions;

namespace Components.Prinoria.Component
{
    /// <summary>
    /// Shows the validation messages of one EditContext field. When the field has none, it shows
    /// the model's UserMessage property as a warning instead. It re-renders whenever the context's
    /// validation state changes.
    /// </summary>
    public class CustomValidationMessage : ComponentBase, IDisposable
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            string usermessage = null;
            if (DisplayMultipleMessages)
            {
                foreach (var message in ValidationMessages)
                {
                    __builder.OpenComponent<ValidationMessage>(0);
                    __builder.AddAttribute(1, "UserClasses", UserClasses);
                    __builder.AddAttribute(2, "ChildContent", (RenderFragment)(__builder2 =>
                    {
                        __builder2.AddContent(3, (MarkupString)message);
                    }));
                    __builder.CloseComponent();
                }
            }
            else
            {
                // Single-message mode shows only the first message. With no messages, nothing is
                // rendered by this branch.
                var message = ValidationMessages?.FirstOrDefault();
                if(message != null)
                {
                    // This variant renders a warning InfoMessageContainer instead of a
                    // ValidationMessage, and UserClasses is not applied to it.
                    if (StyleWithRedBorder)
                    {
                        __builder.OpenComponent<InfoMessageContainer>(4);
                        __builder.AddAttribute(5, "MessageStyle", Components.Prinoria.Models.MessageStyle.warning);
                        __builder.AddAttribute(6, "InfoMessage", (RenderFragment)(__builder2 =>
                        {
                            __builder2.AddContent(7, (MarkupString)message);
                        }));
                        __builder.CloseComponent();
                    }
                    else
                    {
                        __builder.OpenComponent<ValidationMessage>(8);
                        __builder.AddAttribute(9, "UserClasses", UserClasses);
                        __builder.AddAttribute(10, "ChildContent", (RenderFragment)(__builder2 =>
                        {
                            __builder2.AddContent(11, (MarkupString)message);
                        }));
                        __builder.CloseComponent();
                    }
                }
            }

            // The user message is only a fallback. UserMessage() runs only when the field has no
            // validation messages, and its result is kept in usermessage for the content below.
            if (!ValidationMessages.Any() && (usermessage = UserMessage()) != null)
            {
                __builder.OpenComponent<ValidationMessage>(12);
                __builder.AddAttribute(13, "UserClasses", "warning " + UserClasses);
                __builder.AddAttribute(14, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    __builder2.AddContent(15, (MarkupString)usermessage);
                }));
                __builder.CloseComponent();
            }
        }

        /// <summary>
        /// The current edit context. This will be supplied automatically
        /// as the a cascading parameter by the surrounding EditForm context.
        /// </summary>
        [CascadingParameter]
        protected EditContext EditContext { get; set; }

        /// <summary>
        /// Identifies the validation field. It will work if you just specify
        /// Field, but if you want it to work via a cascading edit-form context,
        /// you also need to specify the Model. It works better this way because
        /// there it will not render the first time, but it will properly subscribe
        /// and render correctly the first time that validation changes.
        /// </summary>
        /// /// <example>
        /// Model = new FieldIdentifier(DataModel, "Title"),
        /// </example>
        [Parameter]
        public FieldIdentifier FieldIdent
        {
            // default(FieldIdentifier) has a null FieldName, so an unset FieldIdent falls back to
            // a new identifier built from For on every read.
            get => _fieldIdentifier.FieldName != null ? _fieldIdentifier : FieldIdentifier.Create(For);
            set => _fieldIdentifier = value;
        }
        protected FieldIdentifier _fieldIdentifier;

        /// <summary>
        /// Let's just you create the FieldIdentifier with just the name of
        /// the field in the model instead of instantiated the FieldIdentifier itself.
        /// </summary>
        /// <example>
        /// For = () => DataModel.DataPropertyToWatch,
        /// </example>
        [Parameter]
        public Expression<Func<object>> For { get; set; }

        /// <summary>
        /// Additional classes to be added to the validation control.
        /// </summary>
        [Parameter]
        public string UserClasses { get; set; }

        /// <summary>
        /// Checks if the object validated has a UserMessage field
        /// </summary>
        /// <returns></returns>
        protected string UserMessage()
        {
            // Read by reflection from the field's model. A missing property or a non-string value
            // yields null, which suppresses the fallback message.
            return GetPropValue(FieldIdent.Model, "UserMessage") as string;
        }

        private static object? GetPropValue(object src, string propName)
        {
            return src?.GetType()?.GetProperty(propName)?.GetValue(src, null);
        }

        /// <summary>
        /// Insures that ValidationMessages always is a list, or null
        /// </summary>
        protected IEnumerable<string>? ValidationMessages => EditContext.GetValidationMessages(FieldIdent)?.ToList();

        protected override void OnInitialized()
        {
            // Checked once at initialization. The subscription below also needs the cascading
            // EditContext to be present.
            if (FieldIdent.FieldName == null) throw new ArgumentException("Either FieldIdent or For must be set.");
            EditContext.OnValidationStateChanged += HandleValidationStateChanged;
        }

        /// <summary>
        /// The editcontext tells us when the validation is done.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="args"></param>
        private void HandleValidationStateChanged(object o, ValidationStateChangedEventArgs args)
        {
            StateHasChanged();
        }

        /// <summary>
        /// The component needs to dispose of it's event subscription on dispose,
        /// to avoid memory leaks. This is not very big, of course, but there
        /// is no need to be sloppy.
        /// </summary>
        public void Dispose()
        {
            // Removes the same handler added in OnInitialized, so the EditContext stops calling
            // this component after disposal.
            EditContext.OnValidationStateChanged -= HandleValidationStateChanged;
        }

        [Parameter]
        public bool StyleWithRedBorder { get; set; } = false;

        /// <summary>
        /// When true, every message gets its own ValidationMessage and StyleWithRedBorder is
        /// ignored.
        /// </summary>
        [Parameter]
        public bool DisplayMultipleMessages { get; set; } = false;
    }
}
