/*
 * Renders a test page for the component type TComponent. It finds that type's public [Parameter]
 * properties of string or enum type and keeps a value for each in a shared dictionary. It then
 * shows the component through DynamicComponent, fed from that dictionary. OnInitialized sets the
 * type, the property list and the starting values, so it must run before BuildRenderTree does any
 * work. Each enum property gets a dropdown whose change writes into the dictionary, so the tested
 * component picks up the new value; string properties are listed but stay null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Reflection;

namespace Components.Prinoria.Component
{
    public class MiniComponentTester<TComponent> : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        private Type _componentType;
        private PropertyInfo[] _componentProperties;
        public MiniComponentTester()
        {
        }
        /// <summary>
        /// Keyed by property name. DynamicComponent receives this same instance, so it should only
        /// hold names of real [Parameter] properties.
        /// </summary>
        private Dictionary<string, object?> _componentParameters = new Dictionary<string, object?>();
        protected override void OnInitialized()
        {
            _componentType = typeof(TComponent);
            // Only [Parameter] properties, since DynamicComponent sets every entry as a parameter.
            _componentProperties = _componentType.GetProperties().Where(p => p.GetCustomAttribute<ParameterAttribute>() != null && (p.PropertyType == typeof(string) || p.PropertyType.IsEnum)).ToArray();

            foreach (var property in _componentProperties)
            {
                if (property.PropertyType.IsEnum)
                {
                    // An enum starts at the first value Enum.GetValues returns. An enum with no
                    // members makes GetValue(0) throw.
                    _componentParameters.Add(property.Name, Enum.GetValues(property.PropertyType).GetValue(0));
                }
                else
                {
                    // String parameters start as null, and nothing on this page sets them.
                    _componentParameters.Add(property.Name, null);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // _componentType is null only before OnInitialized has run; in that case the hint
            // below is shown instead.
            if (_componentType != null)
            {
                builder.OpenElement(0, "h3");
                builder.AddContent(1, _componentType.Name);
                builder.CloseElement();
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "row");
                foreach (var property in _componentProperties)
                {
                    builder.OpenElement(4, "div");
                    // For a string property the base type shown is Object, and for an enum it is
                    // Enum.
                    builder.AddContent(5, $"Property name: {property.Name}, type: {property.PropertyType.Name}, basetype: {property.PropertyType.BaseType.Name}");
                    builder.CloseElement();
                    if (property.PropertyType != typeof(object))
                    {
                        builder.OpenElement(6, "div");
                        builder.AddAttribute(7, "class", "col-md-4");
                        builder.OpenElement(8, "label");
                        builder.AddAttribute(9, "for", property.Name);
                        builder.AddContent(10, property.Name);
                        builder.CloseElement();
                        if (property.PropertyType.IsEnum)
                        {
                            builder.OpenElement(11, "select");
                            builder.AddAttribute(12, "class", "form-control");
                            // BindConverter formats the stored enum value as text so the matching
                            // option shows as selected.
                            builder.AddAttribute(13, "value", BindConverter.FormatValue(_componentParameters[property.Name], culture: null));
                            // A selected option arrives as its text and is parsed back into the enum type.
                            builder.AddAttribute(14, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _componentParameters[property.Name] = Enum.Parse(property.PropertyType, (string)e.Value)));
                            // Marks onchange as the updater of value, so the browser's select and
                            // the stored value stay in step between renders.
                            builder.SetUpdatesAttributeName("value");
                            foreach (var enumValue in Enum.GetValues(property.PropertyType))
                            {
                                builder.OpenElement(15, "option");
                                builder.AddAttribute(16, "value", enumValue);
                                builder.AddContent(17, enumValue.ToString());
                                builder.CloseElement();
                            }
                            builder.CloseElement();
                        }
                        builder.CloseElement();
                    }
                }
                builder.CloseElement();
                builder.AddMarkupContent(18, "<hr>");
                builder.AddMarkupContent(19, "<h4>Test component:</h4>\r\n    ");
                // The tested component gets every dictionary entry as a parameter. The change
                // handler is created with this as receiver, so each selection re-renders this
                // component and passes the updated dictionary again.
                builder.OpenComponent<DynamicComponent>(20);
                builder.AddAttribute(21, "Type", _componentType);
                builder.AddAttribute(22, "Parameters", _componentParameters);
                builder.CloseComponent();
                builder.AddMarkupContent(23, "<hr>");
                builder.AddMarkupContent(24, "<h4>Test form:</h4>\r\n    ");
                // The form holds only a label per property, with no input fields.
                builder.OpenElement(25, "form");
                foreach (var property in _componentProperties)
                {
                    builder.OpenElement(26, "div");
                    builder.AddAttribute(27, "class", "form-group");
                    builder.OpenElement(28, "label");
                    builder.AddAttribute(29, "for", property.Name);
                    builder.AddContent(30, property.Name);
                    builder.AddContent(31, ":");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(32, "<p>Please specify a component to test.</p>");
            }
        }
    }
}
