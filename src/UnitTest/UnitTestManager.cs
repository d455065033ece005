using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnitTest
{
    /// <summary>
    /// Finds the TestCase classes of the build and runs their tests, reporting each failure and a
    /// closing line "N passed, N failed".
    /// </summary>
    [DebugMenuCyleBexFunctionClass]
    public static class UnitTestManager
    {
        /// <summary> True for the whole run, class_setup and class_shutdown included. </summary>
        public static bool IsUnitTestingActive { get; private set; }
        public static int PassedCount { get; private set; }
        public static int FailedCount { get; private set; }

        /// <summary>
        /// Runs the methods that carry the category attribute (UnitTestMethod when null; e.g.
        /// SweepstakesUnitTestMethod) in the given classes, or in every TestCase class when none is
        /// given. Returns the closing line.
        /// </summary>
        public static string run_tests(Type category = null, params Type[] test_classes)
        {
            category = category ?? typeof(UnitTestMethod);
            if (test_classes == null || test_classes.Length == 0)
            {
                test_classes = typeof(TestCase).Assembly.GetTypes()
                    .Where(t => t.IsSubclassOf(typeof(TestCase)) && !t.IsAbstract).OrderBy(t => t.FullName).ToArray();
            }

            PassedCount = FailedCount = 0;
            IsUnitTestingActive = true;
            try
            {
                foreach (Type test_class in test_classes)
                {
                    run_class(test_class, category);
                }
            }
            finally
            {
                IsUnitTestingActive = false;
            }

            string summary = PassedCount + " passed, " + FailedCount + " failed";
            Debug.Log("UnitTestManager: " + summary);
            return summary;
        }

        /// <summary> The debug menu's "[CyleBex] > Run Unit Tests": runs every in-game test and shows the closing line as an alert. </summary>
        [DebugMenuMainFunction("Run Unit Tests", 0)]
        public static void run_tests_from_menu()
        {
            TextAlertDisplay.Instance.display_debug_alert(run_tests());
        }

        private static void run_class(Type test_class, Type category)
        {
            List<MethodInfo> tests = test_class.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.IsDefined(category, true)).OrderBy(m => m.MetadataToken).ToList();
            if (tests.Count == 0) { return; }

            var class_case = (TestCase)Activator.CreateInstance(test_class);
            try
            {
                class_case.class_setup();
            }
            catch (Exception exception)
            {
                FailedCount += tests.Count;
                report(test_class.Name + "::class_setup", TestCase.describe(exception));
                return;
            }

            foreach (MethodInfo test in tests)
            {
                string failure = ((TestCase)Activator.CreateInstance(test_class)).run_test(test);
                if (failure == null) { PassedCount++; }
                else
                {
                    FailedCount++;
                    report(test_class.Name + "::" + test.Name, failure);
                }
            }

            try
            {
                class_case.class_shutdown();
            }
            catch (Exception exception)
            {
                FailedCount++;
                report(test_class.Name + "::class_shutdown", TestCase.describe(exception));
            }
        }

        private static void report(string test, string failure)
        {
            Debug.LogError("UnitTestManager: FAILED " + test + ": " + failure);
        }
    }
}
