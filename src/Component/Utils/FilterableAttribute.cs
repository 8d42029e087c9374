/*
 * Marks properties as filterable, carrying a display name and filter types, and turns the
 * comma-separated PossibleValues text into typed values for string, int or bool properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Components.Prinoria.Component.Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterableAttribute : Attribute
    {
        public string? DisplayName { get; set; }
        public bool IsFilterable { get; set; } = true;
        public Type[] FilterTypes { get; set; } = new Type[0];
        public string? PossibleValues { get; set; } = null;

        public FilterableAttribute(bool isFilterable = true, params Type[] filterTypes)
        {
            IsFilterable = isFilterable;
            FilterTypes = filterTypes;
        }

        public IEnumerable<object>? GetPossibleValues(Type type)
        {
            if (string.IsNullOrEmpty(PossibleValues))
                return null;

            // Empty entries are dropped and each item trimmed, so "a, ,b" yields "a" and "b".
            var values = PossibleValues.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim());

            if (type == typeof(string))
                return values;

            // Items that fail to parse are skipped, so with int "1,x,3" yields 1 and 3.
            if (type == typeof(int))
                return values.Select(x => int.TryParse(x, out var intValue) ? (object)intValue : null).Where(x => x != null);

            if (type == typeof(bool))
                return values.Select(x => bool.TryParse(x, out var boolValue) ? (object)boolValue : null).Where(x => x != null);

            // Any other type, including int?, yields null, as an empty PossibleValues does.
            return null;
        }
    }
}
