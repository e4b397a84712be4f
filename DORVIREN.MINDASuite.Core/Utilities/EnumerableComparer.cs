using System;
using System.Collections.Generic;
using System.Linq;

namespace DORVIREN.MINDASuite.Core.Utilities
{
    /// <summary>
    /// Compares sequences element by element (natural sort keys mixing numbers and text);
    /// a number comes before text, and a shorter sequence before a longer one it starts.
    /// </summary>
    public class EnumerableComparer<T> : IComparer<IEnumerable<T>>
    {
        public int Compare(IEnumerable<T> x, IEnumerable<T> y)
        {
            // Each sequence is read once into a list, so a lazy sequence is not enumerated twice.
            // A null sequence throws.
            var left = x.ToList();
            var right = y.ToList();
            for (int i = 0; i < Math.Min(left.Count, right.Count); i++)
            {
                int result = CompareElement(left[i], right[i]);
                if (result != 0)
                    return result;
            }
            return left.Count.CompareTo(right.Count);
        }

        private static int CompareElement(object a, object b)
        {
            if (a is string && b is string)
                return string.Compare((string)a, (string)b, StringComparison.OrdinalIgnoreCase);
            // Non-string elements of different types, such as int and long, fall through to the
            // next line and compare as equal.
            if (a != null && b != null && a.GetType() == b.GetType() && a is IComparable)
                return ((IComparable)a).CompareTo(b);
            // false sorts before true, so a non-string sorts first: 5 against "a" gives -1. Two
            // non-strings that cannot be compared give 0.
            return (a is string).CompareTo(b is string);
        }
    }
}
