using System;

namespace UnitTest
{
    /// <summary> Marks a method of a TestCase as a test the runner calls. </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class UnitTestMethod : Attribute
    {
    }
}
