/*
 * TokenGenerator draws random integers from a cryptographic generator, and PagingInfo carries
 * paging numbers and derives the page count.
 */
using System;
using System.Security.Cryptography;
using System.Web;

namespace EVTELIO.Core
{
    public static class TokenGenerator
    {

        public static int NumberGenerted()
        {
            const int min = 12345678;
            const int max = 999999999;
            uint range = (uint)(max - min);
            // range is 987654321; limit, 3950617284, is the largest multiple of it that fits in
            // uint, and redrawing values at or above it keeps the modulo unbiased.
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            byte[] bytes = new byte[4];
            uint value;
            do
            {
                _r.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            } while (value >= limit);
            return (int)(min + value % range);

        }
        static private RandomNumberGenerator _r = RandomNumberGenerator.Create();

    }
    public class PagingInfo
    {
        public int TotalItems { get; set; }
        public int ItemsPerPage { get; set; }
        public int CurrentPage { get; set; }
        public int TotalPages
        {
            get
            {
                // Rounds up, so 45 items at 10 per page give 5 pages; an ItemsPerPage of 0 throws
                // DivideByZeroException.
                return (int)Math.Ceiling((decimal)TotalItems / ItemsPerPage);
            }
        }
        public int TotalDisplayPages { get; set; }
    }
}
