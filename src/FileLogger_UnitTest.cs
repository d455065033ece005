/*
 * Checks FileLogger's text files and their rotation against the real file system. class_setup
 * builds four full paths once from FileLogger.LogPath: a current and a Prev file for the default
 * log and for the custom type. setup and shutdown delete all four around every test, so each test
 * starts and ends with none present. The tests write entries, read them back with StreamReader,
 * and assert which of the four files exist after rotate_log or rotate_logs is called with and
 * without a type.
 */
using System;
using CyleBex.Logging;
using System.IO;
using UnitTest;

public class FileLogger_UnitTest : TestCase 
{
    /// <summary>
    /// Filled once in class_setup and read by setup, shutdown and every test.
    /// </summary>
    static string s_default_file_path;
    static string s_default_prev_file_path;

    static string s_custom_file_path;
    static string s_custom_prev_file_path;

    /// <summary>
    /// The file names the tests expect FileLogger to use for the default log and for its rotated
    /// Prev copy.
    /// </summary>
    string DEFAULT_FILE_PATH = "CyleBex.FileLog.txt";
    string DEFAULT_PREV_FILE_PATH = "CyleBex.FileLogPrev.txt";

    string CUSTOM_FILE_PATH = "LoggerUnitTestFileLog.txt";
    string CUSTOM_PREV_FILE_PATH = "LoggerUnitTestFileLogPrev.txt";
    /// <summary>
    /// The type passed to FileLogger; the tests expect it to map to CUSTOM_FILE_PATH and, after
    /// rotation, to CUSTOM_PREV_FILE_PATH.
    /// </summary>
    string CUSTOM_FILE_TYPE = "LoggerUnitTestFileLog";

    public override void class_setup ()
    {
		// Plain concatenation, so LogPath must already end with a path separator for these paths
		// to match the files FileLogger writes.
		s_default_file_path = FileLogger.LogPath + DEFAULT_FILE_PATH;
		s_default_prev_file_path = FileLogger.LogPath + DEFAULT_PREV_FILE_PATH;

		s_custom_file_path = FileLogger.LogPath + CUSTOM_FILE_PATH;
		s_custom_prev_file_path = FileLogger.LogPath + CUSTOM_PREV_FILE_PATH;
	}
    
    public override void setup() 
    {
        // Files left over from an earlier run would break the existence checks at the start of
        // each test.
        if (File.Exists(s_default_file_path))
        {
            File.Delete(s_default_file_path);
        }
        if (File.Exists(s_default_prev_file_path))
        {
            File.Delete(s_default_prev_file_path);
        }

        if (File.Exists(s_custom_file_path))
        {
            File.Delete(s_custom_file_path);
        }
        if (File.Exists(s_custom_prev_file_path))
        {
            File.Delete(s_custom_prev_file_path);
        }
    }

    /// <summary>
    /// Repeats the cleanup so no test file outlives the run.
    /// </summary>
    public override void shutdown()
    {
        if (File.Exists(s_default_file_path))
        {
            File.Delete(s_default_file_path);
        }
        if (File.Exists(s_default_prev_file_path))
        {
            File.Delete(s_default_prev_file_path);
        }

        if (File.Exists(s_custom_file_path))
        {
            File.Delete(s_custom_file_path);
        }
        if (File.Exists(s_custom_prev_file_path))
        {
            File.Delete(s_custom_prev_file_path);
        }
    }

    [UnitTestMethod]
    public void test_log_to_default_file() 
    {
        // Check default log file works
        FileLogger.log("Unit Test Log 1");
        FileLogger.log("Unit Test Log 2");
        // The first log call to the default type created its file.
        Assert.isTrue(File.Exists(s_default_file_path));
        using (StreamReader reader = new StreamReader(s_default_file_path, true))
        {
            string s = reader.ReadLine();
            // Each entry is the timestamp in general date/time form inside brackets, then two
            // spaces, then the message.
            Assert.isEqual(string.Format("[{0}]  {1}", 
                System.DateTime.Now.ToString("G"), "Unit Test Log 1"), 
                s);

            // skip next empty line (because default log separator is Environment.NewLine)
            s = reader.ReadLine(); // Header    [Information]
            s = reader.ReadLine(); // Log 2
            Assert.isEqual(string.Format("[{0}]  {1}", System.DateTime.Now.ToString("G"), "Unit Test Log 2"), s);
        }

        // Verify it's now rotating
        FileLogger.rotate_log();
        // Rotation moves the current file to the Prev name: the current file is gone, and the Prev
        // copy holds the same two entries in the same order.
        Assert.isFalse(File.Exists(s_default_file_path));
        Assert.isTrue(File.Exists(s_default_prev_file_path));
        using (StreamReader reader = new StreamReader(s_default_prev_file_path, true))
        {
            string s = reader.ReadLine();
            Assert.isEqual(
                string.Format("[{0}]  {1}", 
                               System.DateTime.Now.ToString("G"), 
                               "Unit Test Log 1"
                              ), 
                              s);

            // skip next empty line (because default log separator is Environment.NewLine)
            s = reader.ReadLine(); // Header    [Information]
            s = reader.ReadLine(); // Log 2
            Assert.isEqual(string.Format("[{0}]  {1}", System.DateTime.Now.ToString("G"), "Unit Test Log 2"), s);
        }
    }

    [UnitTestMethod]
    public void test_log_to_custom_file()
    {
        // Check custom log file works
        FileLogger.log("Unit Test Log 1");
        FileLogger.log("Unit Test Log Custom 1", CUSTOM_FILE_TYPE);
        FileLogger.log("Unit Test Log Custom 2", CUSTOM_FILE_TYPE);
        // The default entry is written first so the checks below can show that rotating the custom
        // type leaves the default log alone.
        Assert.isTrue(File.Exists(s_default_file_path));
        Assert.isTrue(File.Exists(s_custom_file_path));
        using (StreamReader reader = new StreamReader(s_custom_file_path, true))
        {
            string s = reader.ReadLine();
            Assert.isEqual(string.Format("[{0}]  {1}", System.DateTime.Now.ToString("G"), "Unit Test Log Custom 1"), s);

            // skip next empty line (because default log separator is Environment.NewLine)
            s = reader.ReadLine(); // Header    [Information]
            s = reader.ReadLine(); // Log 2
            Assert.isEqual(string.Format("[{0}]  {1}", System.DateTime.Now.ToString("G"), "Unit Test Log Custom 2"), s);
        }

        // Verify it's now rotating
        FileLogger.rotate_log(CUSTOM_FILE_TYPE);
        Assert.isTrue(File.Exists(s_default_file_path));
        Assert.isFalse(File.Exists(s_default_prev_file_path));
        Assert.isFalse(File.Exists(s_custom_file_path));
        // rotate_log with a type rotated only that type, so the default log has no Prev copy.
        Assert.isTrue(File.Exists(s_custom_prev_file_path));
        using (StreamReader reader = new StreamReader(s_custom_prev_file_path, true))
        {
            string s = reader.ReadLine();
            Assert.isEqual(string.Format("[{0}]  {1}", System.DateTime.Now.ToString("G"), "Unit Test Log Custom 1"), s);
            
            // skip next empty line (because default log separator is Environment.NewLine)
            s = reader.ReadLine(); // Header    [Information]
            s = reader.ReadLine(); // Log 2
            Assert.isEqual(string.Format("[{0}]  {1}", System.DateTime.Now.ToString("G"), "Unit Test Log Custom 2"), s);
        }
    }

    [UnitTestMethod]
    public void test_log_rotating()
    {
        // Check both are rotating at the same time
        FileLogger.log("Unit Test Log 1");
        Assert.isTrue(File.Exists(s_default_file_path));
        Assert.isFalse(File.Exists(s_default_prev_file_path));
        FileLogger.rotate_log();
        Assert.isFalse(File.Exists(s_default_file_path));
        Assert.isTrue(File.Exists(s_default_prev_file_path));
        // Cleared here so the next stage starts with no files, as its isFalse checks on the Prev
        // files require.
        if (File.Exists(s_default_file_path))
        {
            File.Delete(s_default_file_path);
        }
        if (File.Exists(s_default_prev_file_path))
        {
            File.Delete(s_default_prev_file_path);
        }
        FileLogger.log("Unit Test Log Custom 1", CUSTOM_FILE_TYPE);
        Assert.isTrue(File.Exists(s_custom_file_path));
        Assert.isFalse(File.Exists(s_custom_prev_file_path));
        FileLogger.rotate_log(CUSTOM_FILE_TYPE);
        Assert.isFalse(File.Exists(s_custom_file_path));
        Assert.isTrue(File.Exists(s_custom_prev_file_path));
        if (File.Exists(s_custom_file_path))
        {
            File.Delete(s_custom_file_path);
        }
        if (File.Exists(s_custom_prev_file_path))
        {
            File.Delete(s_custom_prev_file_path);
        }
        FileLogger.log("Unit Test Log 1");
        FileLogger.log("Unit Test Log Custom 1", CUSTOM_FILE_TYPE);
        Assert.isTrue(File.Exists(s_default_file_path));
        Assert.isFalse(File.Exists(s_default_prev_file_path));
        Assert.isTrue(File.Exists(s_custom_file_path));
        Assert.isFalse(File.Exists(s_custom_prev_file_path));
        // rotate_logs with a type rotates only that type: the default file stays and gets no Prev
        // copy.
        FileLogger.rotate_logs(CUSTOM_FILE_TYPE);
        Assert.isTrue(File.Exists(s_default_file_path));
        Assert.isFalse(File.Exists(s_default_prev_file_path));
        Assert.isFalse(File.Exists(s_custom_file_path));
        Assert.isTrue(File.Exists(s_custom_prev_file_path));

        if (File.Exists(s_default_file_path))
        {
            File.Delete(s_default_file_path);
        }
        if (File.Exists(s_default_prev_file_path))
        {
            File.Delete(s_default_prev_file_path);
        }
        if (File.Exists(s_custom_file_path))
        {
            File.Delete(s_custom_file_path);
        }
        if (File.Exists(s_custom_prev_file_path))
        {
            File.Delete(s_custom_prev_file_path);
        }

        FileLogger.log("Unit Test Log 1");
        FileLogger.log("Unit Test Log Custom 1", CUSTOM_FILE_TYPE);
        Assert.isTrue(File.Exists(s_default_file_path));
        Assert.isFalse(File.Exists(s_default_prev_file_path));
        Assert.isTrue(File.Exists(s_custom_file_path));
        Assert.isFalse(File.Exists(s_custom_prev_file_path));
        // rotate_logs with no argument rotates both the default and the custom log.
        FileLogger.rotate_logs();
        Assert.isFalse(File.Exists(s_default_file_path));
        Assert.isTrue(File.Exists(s_default_prev_file_path));
        Assert.isFalse(File.Exists(s_custom_file_path));
        Assert.isTrue(File.Exists(s_custom_prev_file_path));

        // Do the final cleaning
        if (File.Exists(s_default_file_path))
        {
            File.Delete(s_default_file_path);
        }
        if (File.Exists(s_default_prev_file_path))
        {
            File.Delete(s_default_prev_file_path);
        }
        if (File.Exists(s_custom_file_path))
        {
            File.Delete(s_custom_file_path);
        }
        if (File.Exists(s_custom_prev_file_path))
        {
            File.Delete(s_custom_prev_file_path);
        }
    }
}
