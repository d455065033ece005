/*
 * Defines an empty marker attribute for methods and an empty class.
 */
using System;

namespace UnitTest
{
    /// <summary>
    /// AllowMultiple lets one method carry this attribute more than once.
    /// </summary>
    [AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
    public class SweepstakesUnitTestMethod : Attribute {
    }

    public class UnitTestEditor
    {
    }
}
