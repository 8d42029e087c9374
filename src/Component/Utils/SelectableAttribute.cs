/*
 * Defines the attribute that marks selectable component parameters and the holder classes whose
 * static members supply selectable values. It also holds reflection helpers that look the
 * attribute up on a property, a member, an attribute list or an object's type. TypeExtensions
 * finds the element type of an enumerable type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Components.Prinoria.Models;

namespace Components.Prinoria.Component.Utils
{
    /// <summary>
    /// Marks a component parameter that ComponentTester shows a selector for. SelectableValues are the
    /// values the selector offers: the members of an enum type, or the public static values of a
    /// holder class; null without a type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SelectableAttribute : Attribute
    {
        public enum DisplayType { Default, TrueFalse, RadioGroup, RadioGroupColor }

        public Type type { get; }
        public string DisplayName { get; set; }
        public bool IsSelectable { get; set; } = true;
        public string PropertyName { get; set; }
        public string ValueForComponentTester { get; set; } = "";
        public DisplayType Display { get; set; }

        public SelectableAttribute() { }

        public SelectableAttribute(Type type)
        {
            this.type = type;
        }

        public IEnumerable<object> SelectableValues
        {
            get
            {
                if (type == null)
                    return null;
                if (type.IsEnum)
                    return Enum.GetValues(type).Cast<object>();
                // Values of public static fields come first, then those of public static
                // properties; for PanelBackgroundColorSelectableValues this yields the four
                // colours.
                return type.GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.GetValue(null))
                    .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Static).Select(p => p.GetValue(null)));
            }
        }
    }

    /// <summary>The background colours ComponentTester offers as swatches.</summary>
    public static class PanelBackgroundColorSelectableValues
    {
        public static readonly BackgroundColor Blue = BackgroundColor.blue;
        public static readonly BackgroundColor Grey = BackgroundColor.grey;
        public static readonly BackgroundColor White = BackgroundColor.white;
        public static readonly BackgroundColor Beige = BackgroundColor.beige;
    }

    /// <summary>The block sizes ComponentTester offers for OneColumnContent, by label.</summary>
    public static class OneColumnContentContainerSizeSelectableValues
    {
        /// <summary>
        /// This is the class's only static member, so SelectableValues on this class yields a
        /// single value, the whole dictionary.
        /// </summary>
        public static readonly Dictionary<string, object> Sizes = new Dictionary<string, object>
        {
            { "Normal", BlockSize.Default },
            { "Stor", BlockSize.Large },
            { "Extra stor", BlockSize.ExtraLarge }
        };
    }

    public static class TypeExtensions
    {
        /// <summary>
        /// Collects the implemented IEnumerable&lt;&gt; interfaces, plus the type itself when it is
        /// IEnumerable&lt;&gt;, and returns the first one's element type, or null if there is none.
        /// Examples: List&lt;int&gt; gives int, string gives char, int gives null.
        /// </summary>
        public static Type TryGetEnumerableType(this Type type)
        {
            var enumerableType = typeof(IEnumerable<>);
            var result = type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == enumerableType).ToList();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == enumerableType)
                result.Add(type);
            return result.Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
        }
    }

    public static class AttributeExtensions
    {
        ///<summary>
        /// Kollar om selectableattribute finns
        ///</summary>
        public static SelectableAttribute TryGetSelectableAttribute(this IEnumerable<Attribute> attributes)
        {
            // Returns the first SelectableAttribute in the sequence, or null when there is none.
            return attributes.FirstOrDefault(a => a is SelectableAttribute) as SelectableAttribute;
        }
    }

    public static class PropertyInfoExtensions
    {
        public static bool TryGetSelectableAttribute(this PropertyInfo property, out SelectableAttribute attribute)
        {
            // This search includes inherited attributes, and because AllowMultiple is false at
            // most one can be present.
            attribute = property.GetCustomAttribute<SelectableAttribute>();

            return attribute != null;
        }
        public static SelectableAttribute TryGetSelectableAttribute(this MemberInfo memberInfo)
        {
            // Unlike the PropertyInfo overload, this reads only attributes declared on the member
            // itself, not inherited ones.
            return memberInfo.GetCustomAttributes(false).OfType<SelectableAttribute>().FirstOrDefault();
        }
    }

    public static class SelectableAttributeExtensions
    {
        public static bool TryGetSelectableAttribute(this Object obj, out SelectableAttribute selectableAttribute)
        {
            // Looks at attributes on the object's runtime type, not on its properties, and writes
            // the type name to the console.
            selectableAttribute = obj.GetType().GetCustomAttribute<SelectableAttribute>();
            Console.WriteLine(obj.GetType().Name);
            return selectableAttribute != null;
        }
    }

}
