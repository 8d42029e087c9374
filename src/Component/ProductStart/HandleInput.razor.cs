/*
 * Holds the parameters and focus state for the field dispatcher. The parent's ProductStart arrives
 * by cascade, and fieldHandler calls RenderField again on every read.
 */
using Components.Prinoria.Component.ProductStart;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Component.ProductStart
{
    public partial class HandleInput
    {
        [CascadingParameter]
        public ProductStart ProductStart { get; set; }

        [Parameter] public InputValue Input { get; set; }
        [Parameter] public EventCallback<bool> OnGotFocus { get; set; }
        [Parameter] public RenderFragment ExtraHtml { get; set; }

        protected Input input => Input.InputField;

        protected bool IsLookup => !string.IsNullOrWhiteSpace(input.lookupfunction) ||
                                          input.lookupvalues.Any();

        private bool _hasFocus { get; set; } = false;

        /// <summary>
        /// Records the child's focus flag and forwards the same value to the parent's OnGotFocus
        /// without awaiting it. If no parent callback was bound, InvokeAsync does nothing.
        /// </summary>
        private void HandleGotFocus(bool focus)
        {
            _hasFocus = focus;
            OnGotFocus.InvokeAsync(focus);
        }

        protected RenderFragment fieldHandler => RenderField();
    }
}
