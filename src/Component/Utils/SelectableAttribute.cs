using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Components.Prinoria.Component.Utils
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Returns the element type T of the first IEnumerable&lt;T&gt; found, checking the type's
        /// interfaces before the type itself. Returns null for non-enumerable types. A string gives
        /// char.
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
            // Returns the first SelectableAttribute, or null when there is none or the sequence is
            // empty.
            return attributes.FirstOrDefault(a => a is SelectableAttribute) as SelectableAttribute;
        }
    }

    public static class PropertyInfoExtensions
    {
        public static bool TryGetSelectableAttribute(this PropertyInfo property, out SelectableAttribute attribute)
        {
            attribute = property.GetCustomAttribute<SelectableAttribute>();

            return attribute != null;
        }
        public static SelectableAttribute TryGetSelectableAttribute(this MemberInfo memberInfo)
        {
            // Passing false excludes inherited attributes, unlike the PropertyInfo overload above,
            // which uses GetCustomAttribute's default of true.
            return memberInfo.GetCustomAttributes(false).OfType<SelectableAttribute>().FirstOrDefault();
        }
    }

    public static class SelectableAttributeExtensions
    {
        public static bool TryGetSelectableAttribute(this Object obj, out SelectableAttribute selectableAttribute)
        {
            // Reads the attribute from the runtime type of obj, not from the member that holds it.
            // A null obj throws.
            selectableAttribute = obj.GetType().GetCustomAttribute<SelectableAttribute>();
            Console.WriteLine(obj.GetType().Name);
            return selectableAttribute != null;
        }
    }

}
