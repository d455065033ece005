using System;
using System.Reflection;

namespace UnitTest
{
    /// <summary>
    /// Base of the in-game tests. UnitTestManager calls class_setup once, then for each test method
    /// setup, the test and shutdown on a fresh instance, then class_shutdown.
    /// </summary>
    public class TestCase
    {
        public virtual void class_setup() { }
        public virtual void class_shutdown() { }
        public virtual void setup() { }
        public virtual void shutdown() { }

        /// <summary> Runs one test between setup and shutdown (shutdown also after a failure); returns the failure, or null. </summary>
        public string run_test(MethodInfo test)
        {
            string failure = null;
            try
            {
                setup();
                test.Invoke(this, null);
            }
            catch (Exception exception)
            {
                failure = describe(exception);
            }

            try
            {
                shutdown();
            }
            catch (Exception exception)
            {
                failure = failure ?? "shutdown: " + describe(exception);
            }
            return failure;
        }

        internal static string describe(Exception exception)
        {
            if (exception is TargetInvocationException && exception.InnerException != null) { exception = exception.InnerException; }
            return exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace;
        }
    }
}
