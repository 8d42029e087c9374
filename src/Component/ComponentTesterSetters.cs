/*
 * Toggles a named flag on the injected component by reflection, and only when the component type
 * is Panel, by calling its parameterless method named the property name plus "Switch".
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component
{
    public class ComponentTesterSetters<TComponentType> : ComponentBase where TComponentType : ComponentBase
    {
        [Inject]
        public TComponentType Component { get; set; }

        public void SwitchTrueFalse(string PropertyName)
        {
            if (typeof(TComponentType) == typeof(Panel))
            {
                var method = this.Component.GetType().GetMethod(PropertyName + "Switch");
                method.Invoke(this.Component, null);

            }
            
        }
    }
}
