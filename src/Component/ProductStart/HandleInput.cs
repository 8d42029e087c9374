/*
 * Chooses which Blazor child component renders one product-start field and builds it by hand
 * through RenderTreeBuilder. RenderField maps the field's Input definition to one of the private
 * RenderFragment properties. Each fragment opens a single component and passes the shared
 * InputValue as Input. All but the fallback also pass a GotFocus callback bound to HandleGotFocus,
 * so focus changes from those children flow back through this component to its own OnGotFocus.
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
        /// <summary>
        /// Switch arms are tested top to bottom and the first match wins, so validation rules
        /// outrank the field name, which outranks lookup settings, which outrank the data type. For
        /// example, a field with validation "regno" becomes a RegistrationNumber even if it also
        /// has lookup values, and a DATE field with no lookup function or values becomes a
        /// ProductStartDate.
        /// </summary>
        private RenderFragment RenderField() =>
            input switch
            {
                {validation: "regno" } => 
                    RenderRegistrationNumber,
                {validation: "orgno" } =>
                    RenderOrganizationNumber,
                {fieldname: "organizationtype" } => 
                    RenderOrganizationType,
                { lookupfunction : var function } when !string.IsNullOrWhiteSpace(function) =>
                    RenderLookupFunction,
                { lookupvalues : var values } when values.Count() == 2 && (this.ProductStart.Saleprocess.name.ToLower().Contains("bil") || this.ProductStart.Saleprocess.name.ToLower().Contains("vagn")) =>
                    RenderCheckBox,
                { lookupvalues: var values } when values.Count() == 2  =>
                    RenderRadioGroup,
                { lookupvalues: var values } when values.Any() =>
                    RenderLookupValues,
                {Data_type : WSDatatype.BOOLEAN } => 
                    RenderBoolean,
                {Data_type : WSDatatype.CHAR } => 
                    RenderCharacter,
                {Data_type : WSDatatype.INTEGER } =>
                    RenderInteger,
                {Data_type : WSDatatype.DATE } =>
                    RenderDate,
                 _ =>
                    RenderDecimal
            };

        private RenderFragment RenderOrganizationType => render =>
        {
            // Each integer is a sequence number the Blazor renderer uses to diff frames between
            // renders. Within one fragment they stay constant and increasing, which is why every
            // fragment restarts at 0.
            render.OpenComponent<OrganizationType>(0);
            // The callback is created with this component as receiver, so invoking it from the
            // child also re-renders this component after HandleGotFocus runs.
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };
        private RenderFragment RenderRegistrationNumber => render =>
        {
            render.OpenComponent<RegistrationNumber>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };
        private RenderFragment RenderOrganizationNumber => render =>
        {
            render.OpenComponent<OrganizationNumber>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };

        private RenderFragment RenderLookupFunction => render =>
        {
            render.OpenComponent<LookupFunction>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };
        private RenderFragment RenderCheckBox => render =>
        {
            render.OpenComponent<ProductStartCheckBox>(0);
            // Only the checkbox receives the parent's ExtraHtml fragment; no other fragment passes
            // it on.
            render.AddAttribute(1, "ExtraHtml", ExtraHtml);
            render.AddAttribute(2, "Input", Input);
            render.AddAttribute(3, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.CloseComponent();
        };

        private RenderFragment RenderRadioGroup => render =>
        {
            render.OpenComponent<ProductStartRadioGroup>(0);
            render.AddAttribute(1, "Input", Input);
            render.AddAttribute(2, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.CloseComponent();
        };

        private RenderFragment RenderLookupValues => render =>
        {
            render.OpenComponent<LookupValues>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };

        #region Inputs

        private RenderFragment RenderInteger => render =>
        {
            render.OpenComponent<ProductStartInteger>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };

        private RenderFragment RenderBoolean => render =>
        {
            render.OpenComponent<ProductStartBoolean>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };
        private RenderFragment RenderCharacter => render =>
        {
            render.OpenComponent<ProductStartCharacter>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };
        private RenderFragment RenderDate => render =>
        {
            render.OpenComponent<ProductStartDate>(0);
            render.AddAttribute(1, "GotFocus", EventCallback.Factory.Create<bool>(this, HandleGotFocus));
            render.AddAttribute(2, "Input", Input);
            render.CloseComponent();
        };

        private RenderFragment RenderDecimal => render =>
        {
            // The fallback passes no GotFocus callback, so focus in this field never updates
            // _hasFocus or raises OnGotFocus.
            render.OpenComponent<ProductStartOthers>(0);
            render.AddAttribute(1, "Input", Input);
            render.CloseComponent();
            // A raw line break is written as markup after the closed component, at sequence 2.
            render.AddMarkupContent(2, "\r\n");
        };
        #endregion
    }
}
