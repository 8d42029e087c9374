/*
 * Runs a test harness for a component type. It collects TComponent's public properties and builds
 * a name-to-value parameter dictionary from three sources: the instance's starting values, tester
 * defaults in SelectableAttribute, and an optional SelectableData dictionary. It then rebuilds a
 * TComponent instance from that dictionary. OnInitialized must run first, because it creates the
 * instance that FillComponentParameters reads from before calling UpdateComponentDisplay.
 * HandleSwitch and HandleValueChanged each change one entry and then call UpdateComponentDisplay
 * again. Most reflection failures are caught and either swallowed or written to the console, so an
 * entry that can't be applied is skipped rather than stopping the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Utils
{
    public partial class ComponentTester<TComponent> : ComponentBase where TComponent : ComponentBase
    {
        [Parameter] public Type Component { get; set; }

        /// <summary>
        /// Parameter name to value. FillComponentParameters replaces it whole and the two handlers
        /// edit it one key at a time. Each key is expected to be the name of a property on
        /// TComponent.
        /// </summary>
        private Dictionary<string, object> _componentParameters = new Dictionary<string, object>();
        /// <summary>
        /// Public properties of TComponent. FillComponentParameters walks them to apply
        /// SelectableData entries.
        /// </summary>
        private IEnumerable<PropertyInfo> _allProperties;
        /// <summary>
        /// Properties marked with SelectableAttribute. The handlers only act on names found here.
        /// </summary>
        private IEnumerable<PropertyInfo> _selectableProperties;
        private IEnumerable<PropertyInfo> _defaultProperties;
        /// <summary>
        /// The instance whose properties give the starting values and receive the parameters.
        /// UpdateComponentDisplay replaces it with a new instance on every call, so values set
        /// directly on an earlier instance don't carry over.
        /// </summary>
        private object _component;
        DynamicComponent dynamicComponent {get;set;}

public ComponentTesterSetters<TComponent>? componentTesterSetter{ get; set; }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
        }

        protected override void OnInitialized()
        {
            _allProperties = typeof(TComponent)
                .GetProperties().Where(p => p.GetType() != typeof(Prinoria.Models.ImageObject));
            _selectableProperties = GetSelectableProperties()?.Where(p => p.GetType() != typeof(Prinoria.Models.ImageObject));
            _defaultProperties = GetSelectableDefaultValues()?.Where(p => p.GetType() != typeof(Prinoria.Models.ImageObject));
            // Activator.CreateInstance needs a public parameterless constructor. The instance must
            // exist before FillComponentParameters, which reads each parameter's starting value
            // from it.
            _component = (TComponent)Activator.CreateInstance(typeof(TComponent));

            // A component with a property named FAQ gets a sample accordion holding one entry of
            // two paragraphs. The assignment sits outside the try blocks, so that property's type
            // must accept this Accordion.
            if (_component.GetType().GetProperty("FAQ") != null)
            {
                var data = new Prinoria.Models.prinoria.se.Accordion(){
                    rubrik = "Default Rubrik",
                    Accordions = new List<Prinoria.Models.prinoria.se.AccordionMultiSelect>(){
                        new Prinoria.Models.prinoria.se.AccordionMultiSelect(){
                            Title = "Default Name",
                            AcceptedAnswer = new Prinoria.Models.prinoria.se.AcceptedAnswer(){
                                text = new List<Prinoria.Models.Blocks.RichTextItem>(){
                                    new Prinoria.Models.Blocks.RichTextItem(){
                                        Content = "paragraph 1 of the answer",
                                        HtmlTag = "p"
                                    },
                                    new Prinoria.Models.Blocks.RichTextItem(){
                                        Content = "paragraph 2 of the answer",
                                        HtmlTag = "p"
                                    }
                                }
                            }
                        }
                    }
                };

                _component.GetType().GetProperty("FAQ").SetValue(_component, data);
            }
            // Both steps swallow any exception. If FillComponentParameters fails part way,
            // _componentParameters keeps its earlier contents (initially empty) and
            // UpdateComponentDisplay still runs.
            try
            {
                FillComponentParameters();
            }
            catch (Exception error)
            {
            }

            try
            {
                UpdateComponentDisplay();
            }
            catch (Exception error)
            {
            }
        }

        private IEnumerable<PropertyInfo> GetSelectableProperties()
        {
            // Only attributes declared on the property itself are checked, since inherit is false.
            // The result is materialised as a list, so later Any and FirstOrDefault calls don't
            // repeat the reflection.
            return typeof(TComponent)
                .GetProperties().Where(p => p.GetCustomAttributes(typeof(SelectableAttribute), false).Any())?.ToList();
        }

        private IEnumerable<PropertyInfo> GetSelectableDefaultValues()
        {
            // Same filter as GetSelectableProperties, narrowed to attributes whose IsSelectable is
            // false.
            return typeof(TComponent)
                .GetProperties().Where(p => p.GetCustomAttributes(typeof(SelectableAttribute), false).Any() &&
                p.GetCustomAttribute<SelectableAttribute>().IsSelectable == false)?.ToList();
        }

        private void HandleSwitch(string propertyName, object chosenValue)
        {
            // With no selectable properties at all, nothing happens. A name that isn't among them
            // changes no parameter but still reaches the rebuild at the end.
            if (_selectableProperties == null || !_selectableProperties.Any()) return;

            var selectedProperty = _selectableProperties
                .FirstOrDefault(p => p.Name == propertyName);

            if (selectedProperty != null)
            {
                   try
                   {
                    var propertyMain = typeof(TComponent).GetProperty(propertyName);
                    // For a TrueFalse switch, the current flag is read from the property named by
                    // the attribute's PropertyName, not from propertyName itself. Its negation
                    // becomes the parameter, so a current false stores true. The cast needs that
                    // property to hold a bool; otherwise the catch leaves the parameter unchanged.
                    if(propertyMain.GetCustomAttribute<SelectableAttribute>().Display == SelectableAttribute.DisplayType.TrueFalse){
                        var propertyToCheck = typeof(TComponent).GetProperty(selectedProperty.GetCustomAttribute<SelectableAttribute>().PropertyName);
                        var currentValue = propertyToCheck.GetValue(_component);
                        _componentParameters[propertyName] = !((bool)currentValue);
                        propertyToCheck.SetValue(_component, currentValue);
                    }
                    else if (propertyMain.GetCustomAttribute<SelectableAttribute>().Display == SelectableAttribute.DisplayType.RadioGroup || 
                    propertyMain.GetCustomAttribute<SelectableAttribute>().Display == SelectableAttribute.DisplayType.RadioGroupColor)
                    {
                        Console.WriteLine(chosenValue);
                        // The chosen option is stored as given, without conversion, and
                        // UpdateComponentDisplay later assigns it as is.
                        _componentParameters[propertyName] =  chosenValue;
                    }
                   }
                   catch (Exception error)
                   {
                     
                   }
            }
            UpdateComponentDisplay();
        }

               private void HandleValueChanged(string propertyName, object value)
        {
            if (_selectableProperties == null || !_selectableProperties.Any()) return;

            var selectedProperty = _selectableProperties
                .FirstOrDefault(p => p.Name == propertyName);

            if (selectedProperty != null)
            {
                // Every selectable property carries the attribute, so this compares its
                // ValueForComponentTester. A null value also differs from "", so only an explicit
                // empty string lets the raw value through in the else branch.
                if(selectedProperty.GetCustomAttribute<SelectableAttribute>()?.ValueForComponentTester != "" )
                {
                    //is special props
                    if(selectedProperty.GetCustomAttribute<SelectableAttribute>().Display == SelectableAttribute.DisplayType.TrueFalse)
                    {
                        // Toggles between empty and the tester value. With ValueForComponentTester
                        // "large" and a stored "", the entry becomes "large", and the next call
                        // resets it to "". The key must already exist with a non-null value, or
                        // the indexer or ToString throws; FillComponentParameters adds a key for
                        // each [Parameter] property.
                        if(_componentParameters[propertyName].ToString() == "")
                        {
                            _componentParameters[propertyName] = selectedProperty.GetCustomAttribute<SelectableAttribute>()?.ValueForComponentTester;
                        }
                        else
                        {
                            _componentParameters[propertyName] = "";
                        }
                    }
                    else if(selectedProperty.GetCustomAttribute<SelectableAttribute>().Display == SelectableAttribute.DisplayType.RadioGroup ||
                            selectedProperty.GetCustomAttribute<SelectableAttribute>().Display == SelectableAttribute.DisplayType.RadioGroupColor)
                    {
                        // Radio groups toggle between "" and the tester value the same way as
                        // TrueFalse above.
                        if(_componentParameters[propertyName].ToString() == "")
                        {
                            _componentParameters[propertyName] = selectedProperty.GetCustomAttribute<SelectableAttribute>()?.ValueForComponentTester;
                        }
                        else
                        {
                            _componentParameters[propertyName] = "";
                        }
                    }
                }
                else
                {
                    // Reached only when ValueForComponentTester is exactly "". A non-empty tester
                    // value on any other display type leaves the entry as it was.
                    _componentParameters[propertyName] = value;
                }
            }
            UpdateComponentDisplay();
        }

        private void UpdateComponentDisplay()
        {
            if (_component != null)
            {
                var type = _component.GetType();
                // Collects one value per parameter, in dictionary order, by property type. The
                // listed model types pass through unchanged and bool becomes its string form.
                // ImageObject, ContentItem and LinkItem get fixed sample objects, and any other
                // type is logged as unknown.
                var newLookParams = new List<object>();
                foreach (var kvp in _componentParameters)
                {
                    
                    try{
                        // A key with no matching property on the instance yields null here and is
                        // skipped.
                        var propertyType = type.GetProperty(kvp.Key)?.PropertyType;

                        if (propertyType != null)
                        {
                            if(propertyType == typeof(Prinoria.Models.BackgroundColor) ||
                            propertyType == typeof(Panel.PanelSizeStyle) ||
                            propertyType == typeof(Prinoria.Models.PillColour) ||
                            propertyType == typeof(Prinoria.Models.FontStyle) ||
                            propertyType == typeof(Panel.MarginTopStyle) ||
                            propertyType == typeof(Prinoria.Models.BlockSize) ||
                            propertyType == typeof(Prinoria.Models.ContainerSize))
                            {
                                newLookParams.Add(kvp.Value);
                            }
                            else if (propertyType == typeof(bool))
                            {
                                newLookParams.Add(kvp.Value.ToString());
                            }
                            else if (propertyType == typeof(Prinoria.Models.ImageObject))
                            {
                                var imagecontentItem = new Prinoria.Models.ImageObject()
                                {
                                    ImageUrl = "url",
                                    ImageAltTag = "ALT",
                                };
                                newLookParams.Add(imagecontentItem);
                            }
                            else if (propertyType == typeof(Prinoria.Models.Blocks.ContentItem))
                            {
                                var contentItem = new Prinoria.Models.Blocks.ContentItem()
                                {
                                    HeadingText = "Content Heading",
                                    Content = "Content Content",
                                };
                                newLookParams.Add(contentItem);
                            }
                            else if (propertyType == typeof(LinkItem))
                            {
                                var link = new LinkItem()
                                {
                                    Href = "somhref",
                                    Title = "some title",
                                };
                                newLookParams.Add(link);
                            }
                            else if (propertyType == typeof(string))
                            {
                                // A string value is collected unless its property is a TrueFalse
                                // selectable or its tester value is exactly "". A property without
                                // the attribute gives null for both checks, so it is collected.
                                var matchingProperty = typeof(TComponent).GetProperties().Where(x => x.Name == kvp.Key).FirstOrDefault();
                                if(matchingProperty == null || matchingProperty?.GetCustomAttribute<SelectableAttribute>()?.Display != SelectableAttribute.DisplayType.TrueFalse){
                                    if(matchingProperty?.GetCustomAttribute<SelectableAttribute>()?.ValueForComponentTester != ""){
                                        newLookParams.Add(kvp.Value);
                                    }
                                }
                            }
                            else
                            {
                                Console.WriteLine("UNKNOWN");
                            }
                        }

                    }
                    catch(Exception error){

                    }
                }
                Type componentType = typeof(TComponent);
                // A fresh instance on each call, so only values held in _componentParameters reach
                // it.
                _component = (ComponentBase)Activator.CreateInstance(componentType);

                foreach (var kvp in _componentParameters)
                {
            try{

                    var property = typeof(TComponent).GetProperty(kvp.Key);
                    // A key with no matching property throws on PropertyType and is skipped by the
                    // catch. SetValue also throws on a runtime type mismatch, for example ""
                    // stored for a bool. In that case the catch leaves the property at its
                    // default.
                    if (property.PropertyType != typeof(Prinoria.Models.ImageObject) && property.PropertyType != typeof(LinkItem) && property.PropertyType != typeof(Prinoria.Models.Blocks.ContentItem))
                    {
                        property?.SetValue(_component, kvp.Value);
                    }
                    else
                    {
                        // ImageObject, LinkItem and ContentItem land here. ContentItem gets a
                        // fixed sample, ImageObject is set from the stored value, and LinkItem is
                        // left unset on the new instance.
                        if (property.PropertyType == typeof(Prinoria.Models.Blocks.ContentItem))
                        {
                            var contentItem = new Prinoria.Models.Blocks.ContentItem()
                            {
                                Content = "CONTENT",
                                HeadingText = "CONTENT HEADING TEXT"
                            };
                            property?.SetValue(_component, contentItem);
                        }
                        else if (property.PropertyType == typeof(Prinoria.Models.ImageObject))
                        {
                            var imagecontentItem = new Prinoria.Models.ImageObject()
                            {
                                ImageUrl = "test",
                                ImageAltTag = "test",
                            };
                            property?.SetValue(_component, kvp.Value);
                        }
                        Console.WriteLine(property);
                        Console.WriteLine("all params NOT IN");
                    }
                    }
                    catch(Exception error){

                    }
                }

                // Passes all parameter values, in dictionary order, as constructor arguments. If
                // no constructor matches, the exception is swallowed and _component keeps the
                // instance filled by the loop above.
                try
                {
                    // Assuming all the components have a constructor with the parameters in the _allselectableparams
                    _component = (TComponent)Activator.CreateInstance(typeof(TComponent), _componentParameters.Values.ToArray());
                }
                catch (Exception error)
                {
                }

            }
        }
        private void FillComponentParameters()
        {
            // Starting values are read from _component, so the FAQ sample set in OnInitialized
            // shows up here. Parameters with CaptureUnmatchedValues true are left out.
            Type componentType = typeof(TComponent);
            // Get default values from the component's parameters
            var defaultParams = componentType.GetProperties()
                .Where(prop => prop.GetCustomAttribute<ParameterAttribute>() is { CaptureUnmatchedValues: false })
                .ToDictionary(prop => prop.Name, prop => prop.GetValue(_component));

            // Retrieve SelectableData via reflection
            var selectableDataProperty = componentType.GetProperty("SelectableData", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            
            var selectableData = (Dictionary<string, object>)null;
            try
            {
                // SelectableData is read as a public or non-public instance property. When the component has
                // no such property, the GetValue call throws and selectableData stays null, so the
                // override loop below does nothing.
                selectableData = (Dictionary<string, object>)selectableDataProperty.GetValue(_component);
            }
            catch (Exception error)
            {
            }

            try
            {
                // Overrides starting values with each selectable property's tester value, but only
                // when that value is non-empty and the property is a [Parameter]. TrueFalse values
                // compare case-insensitively with "true": "True" gives true and "yes" gives false.
                // Every other display type stores the string as is. A failure on one property is
                // logged and the loop moves on.
                foreach (var property in _selectableProperties)
                {
                    var testerValue = property.GetCustomAttribute<SelectableAttribute>()?.ValueForComponentTester;
                    Type typeselectable = property.GetCustomAttribute<SelectableAttribute>().type;
                    try
                    {                        
                        if (!string.IsNullOrEmpty(testerValue) && defaultParams.ContainsKey(property.Name))
                        {
                            if(property.GetCustomAttribute<SelectableAttribute>()?.Display == SelectableAttribute.DisplayType.TrueFalse)
                            {
                                defaultParams[property.Name] = testerValue.ToString().ToLower() == "true"? true : false;
                            }
                            else if(
                                property.GetCustomAttribute<SelectableAttribute>()?.Display == SelectableAttribute.DisplayType.RadioGroup ||
                                property.GetCustomAttribute<SelectableAttribute>()?.Display == SelectableAttribute.DisplayType.RadioGroupColor)
                                {
                                    defaultParams[property.Name] = testerValue;
                                }
                            else{
                                defaultParams[property.Name] = testerValue;
                            }
                        }
                    }
                    catch(Exception error){
                        Console.WriteLine(error);
                        Console.WriteLine(error.InnerException);
                    }
                }

                
            }
            catch(Exception error){
                Console.WriteLine(error);
                Console.WriteLine(error.InnerException);
            }

            // Loop through the _allProperties and gather their default values
            foreach (var property in _allProperties)
            {
                // Get the property of the component based on the name
                var componentProperty = typeof(TComponent).GetProperty(property.Name);
                var value = componentProperty.GetValue(_component);

                // SelectableData is applied after the tester values, so for the same name
                // SelectableData wins. A null entry, a missing name or a non-parameter property
                // keeps the earlier value and is only logged.
                if (selectableData != null)
                {
                    var selectableValue = selectableData.TryGetValue(componentProperty.Name, out var sValue) ? sValue : null;
                    try
                    {
                        if (selectableValue != null && defaultParams.ContainsKey(property.Name))
                        {
                            Console.WriteLine(property.GetType()?.ToString() + " == " + selectableValue.GetType()?.ToString());
                            defaultParams[property.Name] = selectableValue;
                        }
                        else
                        {
                            Console.WriteLine(property.GetType()?.ToString() + " is the type");
                            Console.WriteLine(componentProperty.Name + " is null");
                        }
                    }
                    catch (Exception error)
                    {
                    }
                }
            }

            // Every [Parameter] property of TComponent ends up here, not only the selectable ones.
            // The same dictionary is passed as Parameters to the DynamicComponent, so each key must
            // match a parameter name on the rendered type.
            _componentParameters = defaultParams;
        }
    }
}
