/*
 * Compares two objects of type T by reading every public property through reflection and calling
 * Equals on each pair of values, so two distinct instances with matching values count as equal.
 * GetHashCode walks the same property list, so objects that Equals treats as equal get the same
 * hash.
 */
using System.Reflection;

namespace Components.Prinoria.Models
{
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null || y == null)
                return false;

            PropertyInfo[] properties = typeof(T).GetProperties();

            foreach (var property in properties)
            {
                object xValue = property.GetValue(x);
                object yValue = property.GetValue(y);

                // Each value is compared with its own Equals, so a reference-type property without
                // an Equals override matches only the same instance.
                if (xValue == null && yValue == null)
                    continue;
                else if (xValue == null || yValue == null)
                    return false;
                else if (!xValue.Equals(yValue))
                    return false;
            }

            return true;
        }

        public int GetHashCode(T obj)
        {
            if (obj == null)
                return 0;

            // Starts at 17 and folds in each property's hash with multiplier 23, with null
            // counting as 0. For example, hashes 5 and null give 17*23+5 = 396, then 396*23+0 =
            // 9108.
            int hash = 17;
            PropertyInfo[] properties = typeof(T).GetProperties();

            foreach (var property in properties)
            {
                object value = property.GetValue(obj);
                hash = hash * 23 + (value != null ? value.GetHashCode() : 0);
            }

            return hash;
        }
    }
}
