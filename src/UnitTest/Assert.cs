/*
 * Assertion checks for the in-game tests: each failing check throws AssertFailedException, whose
 * text joins the caller's optional message with what was expected, and isEqual counts numbers of
 * different types as equal when their values match.
 */
using System;

namespace UnitTest
{
    /// <summary> Thrown by a failing assert; the runner reports it as the test's failure. </summary>
    public class AssertFailedException : Exception
    {
        public AssertFailedException(string message) : base(message) { }
    }

    public static class Assert
    {
        public static void isTrue(bool value, string message = null)
        {
            if (!value) { fail("expected true", message); }
        }

        public static void isFalse(bool value, string message = null)
        {
            if (value) { fail("expected false", message); }
        }

        public static void isNull(object value, string message = null)
        {
            if (value != null) { fail("expected null but was <" + value + ">", message); }
        }

        public static void isNotNull(object value, string message = null)
        {
            if (value == null) { fail("expected not null", message); }
        }

        /// <summary> Numbers compare by value, whatever their types: 250L equals 250. </summary>
        public static void isEqual<T>(T expected, T actual, string message = null)
        {
            // Equals settles same-typed values and nulls; only when it fails are both checked as
            // numbers, so isEqual<object>(250L, 250) passes.
            if (!Equals(expected, actual) && !numbers_equal(expected, actual))
            {
                fail("expected <" + expected + "> but was <" + actual + ">", message);
            }
        }

        private static bool numbers_equal(object a, object b)
        {
            if (!is_number(a) || !is_number(b)) { return false; }
            // A float or double on either side compares as double, because Convert.ToDecimal
            // throws for NaN, infinity or values out of decimal's range; integers compare exactly
            // through decimal.
            if (a is float || a is double || b is float || b is double) { return Convert.ToDouble(a) == Convert.ToDouble(b); }
            return Convert.ToDecimal(a) == Convert.ToDecimal(b);
        }

        private static bool is_number(object o)
        {
            return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long || o is ulong || o is float || o is double || o is decimal;
        }

        private static void fail(string what, string message)
        {
            // A message "score" gives "score (expected true)"; a null or empty message gives just
            // "expected true".
            throw new AssertFailedException(string.IsNullOrEmpty(message) ? what : message + " (" + what + ")");
        }
    }
}
