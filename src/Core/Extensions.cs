/*
 * Joins count copies of value with separator: ("ab", 3, "-") gives "ab-ab-ab", and count 0 gives
 * an empty string.
 */
using System.Linq;
namespace BrineRia.Core.Extensions
{
    public static class StringExtensions
    {
        public static string Replicate(this string value, int count, string separator) => string.Join(separator, Enumerable.Repeat(value, count));
    }
}
