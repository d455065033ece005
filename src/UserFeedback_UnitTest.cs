using System;
using System.IO;
using System.Net.Mail;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;

public class UserFeedback_UnitTest : UnitTest.TestCase 
{
	/// <summary>
	/// With Multiline, this matches any line that ends in a colon followed only by whitespace,
	/// meaning a label whose value came back empty. The test expects no matches.
	/// </summary>
	private const string SYSTEM_INFO_VALIDATION = @"^.*:(\s)*(?!.)";
	
	private bool m_received_response = false;
	private bool m_created_error_display_file = false;
	private bool m_created_manifest_file = false;
	private Action m_restore_feedback_values = null;
	private static string ManifestPath { get { return Path.Combine(DownloadManager.Instance.CacheDirectory, DownloadManager.MANIFEST_FILE_NAME); } }
	
	
	public UserFeedback_UnitTest() {}
	
	public override void class_setup()
	{
		// The tests set the FEEDBACK_* values one by one; class_shutdown gives the game its own back.
		string recipient = ABVariables.FEEDBACK_RECIPIENT_EMAIL.Value;
		string sender = ABVariables.FEEDBACK_SENDER_EMAIL.Value;
		string host = ABVariables.FEEDBACK_SENDER_HOST.Value;
		string password = ABVariables.FEEDBACK_SENDER_PASSWORD.Value;
		string user = ABVariables.FEEDBACK_SENDER_USER_NAME.Value;
		int port = ABVariables.FEEDBACK_SENDER_PORT.Value;
		int fail_limit = ABVariables.FEEDBACK_FAIL_LIMIT.Value;
		m_restore_feedback_values = () =>
		{
			ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value(recipient);
			ABVariables.FEEDBACK_SENDER_EMAIL.debug_set_value(sender);
			ABVariables.FEEDBACK_SENDER_HOST.debug_set_value(host);
			ABVariables.FEEDBACK_SENDER_PASSWORD.debug_set_value(password);
			ABVariables.FEEDBACK_SENDER_USER_NAME.debug_set_value(user);
			ABVariables.FEEDBACK_SENDER_PORT.debug_set_value(port);
			ABVariables.FEEDBACK_FAIL_LIMIT.debug_set_value(fail_limit);
		};

		// The UserFeedback system grabs the error message that is being saved to disk. For unit-testing we need to manually create this file, since some tests
		// may happen before the core exception system has had a chance to create it, which would mean there is no dummy unit test file for us to use to test.
		try
		{
			// The file is only written when it is missing, so an existing error file is never
			// overwritten.
			if(!File.Exists(ErrorDisplay.SaveFilePath) == true)
			{
				using(StreamWriter sw = new StreamWriter(ErrorDisplay.SaveFilePath))
				{
					sw.Write("Blank Unit Test File");
				}
				
				// Records ownership so class_shutdown deletes only a file this class made.
				m_created_error_display_file = true;
			}
		}
		catch(Exception) { }

		// The mail attaches the cached DLC manifest as well: a device that has not downloaded DLC yet gets a small valid one.
		if(!File.Exists(ManifestPath))
		{
			Directory.CreateDirectory(DownloadManager.Instance.CacheDirectory);
			File.WriteAllText(ManifestPath, "{\"base_info\": {\"dlc_system_version\": 1, \"manifest_file_version\": 1}, \"bundles_info\": [{\"bundle_id\": \"unit_test\", \"major_bundle_versions\": {\"1\": " +
				"{\"minor_bundle_version\": 0, \"size_in_bytes\": 4, \"md5\": \"" + new string('0', 32) + "\", \"min_app_version\": \"1.0\", \"chunk_info\": [{\"size_in_bytes\": 4, \"md5\": \"" + new string('0', 32) + "\"}]}}}]}");
			m_created_manifest_file = true;
		}
	}
	
	
	public override void class_shutdown()
	{
		// Only delete the file if we created it, otherwise this could corrupt the main file in the Editor if the developer is unit testing, but also happens
		// to have an error file that the system should try uploading for.
		try
		{
			if(m_created_error_display_file == true) File.Delete(ErrorDisplay.SaveFilePath);
			if(m_created_manifest_file == true) File.Delete(ManifestPath);
		}
		catch(Exception) { }		
		m_restore_feedback_values();
	}
	
	public override void setup()
	{
		// Normally UserFeedback saves the current AB files on initialization, but since unit testing will initialize this differently (potentially before
		// we even have real files to save), we need to set the content manually here. Save both the Cached and Dashboard versions since we want to unit
		// test both in different tests.
		Singleton<UserFeedback>.Instance.save_ab_variables(UserFeedback.get_save_file_directory() + "/ABVariables.json", ABTestManager.VariableValueType.Dashboard);
		Singleton<UserFeedback>.Instance.save_ab_variables(UserFeedback.get_save_file_directory() + "/ABVariables.Cached.json", ABTestManager.VariableValueType.Local);
	}
	
	public override void shutdown()
	{
		// By default this will not delete the dummy ErrorDisplay file we are creating for unit testing, so don't worry about removing it here.
		Singleton<UserFeedback>.Instance.clear_files();
	}
	
	[UnitTest.UnitTestMethod]
	public void test_is_available()
	{
		// Check initial state
		ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value(string.Empty);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value("feedback@mail.com");
		ABVariables.FEEDBACK_SENDER_EMAIL.debug_set_value("bob@mail.com");
		ABVariables.FEEDBACK_SENDER_HOST.debug_set_value("localhost");
		ABVariables.FEEDBACK_SENDER_PASSWORD.debug_set_value("password");
		ABVariables.FEEDBACK_SENDER_USER_NAME.debug_set_value("user");
		ABVariables.FEEDBACK_SENDER_PORT.debug_set_value(587);
		ABVariables.FEEDBACK_FAIL_LIMIT.debug_set_value(1);
		UnitTest.Assert.isTrue(Singleton<UserFeedback>.Instance.IsAvailable);

		// Each blank setting makes it unavailable
		ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value(string.Empty);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value("feedback@mail.com");
		ABVariables.FEEDBACK_SENDER_EMAIL.debug_set_value(string.Empty);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_SENDER_EMAIL.debug_set_value("bob@mail.com");
		ABVariables.FEEDBACK_SENDER_HOST.debug_set_value(string.Empty);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_SENDER_HOST.debug_set_value("localhost");
		ABVariables.FEEDBACK_SENDER_PASSWORD.debug_set_value(string.Empty);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_SENDER_PASSWORD.debug_set_value("password");
		ABVariables.FEEDBACK_SENDER_USER_NAME.debug_set_value(string.Empty);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_SENDER_USER_NAME.debug_set_value("user");
		ABVariables.FEEDBACK_SENDER_PORT.debug_set_value(0);
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		ABVariables.FEEDBACK_SENDER_PORT.debug_set_value(587);
		UnitTest.Assert.isTrue(Singleton<UserFeedback>.Instance.IsAvailable);

		// Check that a cancelled send disables, and a completed send enables
		Singleton<UserFeedback>.Instance.send_completed_callback(new object(), new System.ComponentModel.AsyncCompletedEventArgs(null, true, null));
		UnitTest.Assert.isFalse(Singleton<UserFeedback>.Instance.IsAvailable);
		Singleton<UserFeedback>.Instance.send_completed_callback(new object(), new System.ComponentModel.AsyncCompletedEventArgs(null, false, null));
		UnitTest.Assert.isTrue(Singleton<UserFeedback>.Instance.IsAvailable);
	}

	[UnitTest.UnitTestMethod]
	public void test_send_feedback_fail()
	{
		// Check for email address failures
		UserFeedback.on_send_complete_event += on_send_complete_listener_sender;
		// An empty sender address is expected to fail validation before any subject or body checks
		// run.
		Singleton<UserFeedback>.Instance.send_feedback(String.Empty, String.Empty, String.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		Singleton<UserFeedback>.Instance.send_feedback("user@mail.com", string.Empty, string.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		Singleton<UserFeedback>.Instance.send_feedback("bob", string.Empty, string.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		Singleton<UserFeedback>.Instance.send_feedback("bob.whatever", string.Empty, string.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		Singleton<UserFeedback>.Instance.send_feedback("bo b.wh  ate ver@", string.Empty, string.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		// Check for subject line failures
		UserFeedback.on_send_complete_event -= on_send_complete_listener_sender;
		UserFeedback.on_send_complete_event += on_send_complete_listener_subject;
		// The sender address here is valid, so an empty subject is the first thing to fail.
		Singleton<UserFeedback>.Instance.send_feedback("bob@whatever.com", string.Empty, string.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		Singleton<UserFeedback>.Instance.send_feedback("bob@whatever.com", "    ", string.Empty, string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		// Check for body failures
		UserFeedback.on_send_complete_event -= on_send_complete_listener_subject;
		UserFeedback.on_send_complete_event += on_send_complete_listener_body;
		Singleton<UserFeedback>.Instance.send_feedback("bob@whatever.com", "subject_line", "  ", string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		// Text that is only the placeholder prompt, here with leading spaces, is expected to be
		// rejected like an empty body.
		Singleton<UserFeedback>.Instance.send_feedback("bob@whatever.com", "subject_line", "  Type feedback here...", string.Empty, new string[0]);
		UnitTest.Assert.isTrue(m_received_response);
		m_received_response = false;
		
		// Unsubscribing prevents this static event from calling into this test object during later
		// tests.
		UserFeedback.on_send_complete_event -= on_send_complete_listener_body;
	}

	private void on_send_complete_listener_sender(UserFeedback.ErrorCodes error_code, string result_message)
	{
		UnitTest.Assert.isEqual(UserFeedback.ErrorCodes.InvalidSenderEmail, error_code);
		UnitTest.Assert.isEqual(UserFeedback.SEND_RESULT_TEXT_VALUES[UserFeedback.ErrorCodes.InvalidSenderEmail], result_message);
		m_received_response = true;
	}

	private void on_send_complete_listener_subject(UserFeedback.ErrorCodes error_code, string result_message)
	{
		UnitTest.Assert.isEqual(UserFeedback.ErrorCodes.InvalidSubject, error_code);
		UnitTest.Assert.isEqual(UserFeedback.SEND_RESULT_TEXT_VALUES[UserFeedback.ErrorCodes.InvalidSubject], result_message);
		m_received_response = true;
	}

	private void on_send_complete_listener_body(UserFeedback.ErrorCodes error_code, string result_message)
	{
		UnitTest.Assert.isEqual(UserFeedback.ErrorCodes.InvalidFeedbackBody, error_code);
		UnitTest.Assert.isEqual(UserFeedback.SEND_RESULT_TEXT_VALUES[UserFeedback.ErrorCodes.InvalidFeedbackBody], result_message);
		m_received_response = true;
	}

	[UnitTest.UnitTestMethod]
	public void test_create_mail_message()
	{
		// Default attachment count. If the default attachments are changed, update this to the new amount.
		Int32 default_attachments_count = 3;
		// Adds one to the three default attachments, giving 4 expected when no custom files are
		// passed.
		default_attachments_count++;
		
		
		String temp_email = "bob@bob.bob";
		String temp_subject = "Unit Test Subject";
		String temp_body = "This is the stuff being sent in the Unit Test message";
		
		String sender_email = "steve@steve.steve";
		ABVariables.FEEDBACK_SENDER_EMAIL.debug_set_value(sender_email);

		
		MailMessage message = Singleton<UserFeedback>.Instance.create_mock_mail_message(temp_email, temp_subject, temp_body, null);
		
		// Make sure email address subject line is intact
		UnitTest.Assert.isTrue(message.Subject.Contains(temp_subject));
		
		// Make sure subject line is embedded with specific application name and app version
		UnitTest.Assert.isTrue(message.Subject.Contains(AppInfo.Instance.ProductNameSuffix + AppInfo.Instance.ProductName));
		
		// Confirm email address
		UnitTest.Assert.isEqual(sender_email, message.From.Address);
		
		// Check that the body includes the body user typed to send.
		UnitTest.Assert.isTrue(message.Body.Contains(temp_body));

		// Check that the AB test attachments exist (Cached and Dashboard)
		List<Attachment> current_attachments = message.Attachments.ToList();
		
		// Make sure the the ABVariables.json and cached files exist
		UnitTest.Assert.isTrue(current_attachments.Exists(
			x => ((x.ContentStream as FileStream).Name == UserFeedback.get_save_file_directory() + "/ABVariables.json"))
			);
		
		// Both AB files are expected on every message. They were saved by setup() before this test
		// ran.
		UnitTest.Assert.isTrue(current_attachments.Exists(
			x => ((x.ContentStream as FileStream).Name == UserFeedback.get_save_file_directory() + "/ABVariables.Cached.json"))
			);
		
		// Check that the correct amount are attached.
		UnitTest.Assert.isEqual(default_attachments_count, current_attachments.Count);

		// Dispose of message here, since attachments are not cleaned up by the system (just clear_files() that doesn't dispose of handles)
		message.Attachments.Dispose();
		// The attachments are disposed first so their file handles close, which lets later tests
		// rewrite or delete these files.
		message.Dispose();
		
		
		// Create a dummy file to test that a customer attachment is also attached
		String new_file_path = UserFeedback.get_save_file_directory() + "/unit_test_file.txt";
		try
		{
			File.WriteAllText(new_file_path, "Here is a custom file to attach");
		}
		catch(Exception) { UnitTest.Assert.isTrue(false, "Failed to write out test file for new attachment test in UserFeedback."); }
		
		// The same default set plus one custom file should give 4 + 1 = 5 attachments.
		message = Singleton<UserFeedback>.Instance.create_mock_mail_message(temp_email, temp_subject, temp_body, new string[]{ new_file_path });

		
		// Confirm that the default attachments were still attached, and the new file attached as well.
		current_attachments = message.Attachments.ToList();
		
		UnitTest.Assert.isTrue(current_attachments.Exists(
			x => ((x.ContentStream as FileStream).Name == UserFeedback.get_save_file_directory() + "/ABVariables.json"))
			);
		
		UnitTest.Assert.isTrue(current_attachments.Exists(
			x => ((x.ContentStream as FileStream).Name == UserFeedback.get_save_file_directory() + "/ABVariables.Cached.json"))
			);
		
		UnitTest.Assert.isTrue(current_attachments.Exists(
			x => ((x.ContentStream as FileStream).Name == new_file_path))
			);
		
		UnitTest.Assert.isEqual(default_attachments_count + 1, current_attachments.Count);
		
		message.Attachments.Dispose();
		message.Dispose();
		// The file is deleted only after the message is disposed, because the attachment holds it
		// open until then.
		File.Delete(new_file_path);
	}
	
	
	[UnitTest.UnitTestMethod]
	public void test_fetch_system_info()
	{
		// Test the initial result from fetch_system_info()
		String sys_info = Singleton<UserFeedback>.Instance.fetch_system_info();
		
		List<String> empty_value_results = Regex.Matches(sys_info, SYSTEM_INFO_VALIDATION, RegexOptions.Multiline)
        						   .OfType<Match>()
        						   .Select(m => m.Value).ToList();
		
		// On failure, the message lists the offending "Label:" lines as JSON. On success it is
		// left empty.
		UnitTest.Assert.isEqual(0, empty_value_results.Count, (empty_value_results.Count > 0)? empty_value_results.to_json() : string.Empty);

		// Make sure that all available values are are present
		UnitTest.Assert.isTrue(sys_info.Contains("Device Model:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Device Name:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Device Type:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Device Time:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Network Time(Projected):"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Device ID:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Device Name:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Device Type:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Device Vendor:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Memory Size:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Multi Threaded:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Graphics Shader Level:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Max Texture Size:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Operating System:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Processor Count:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Processor Frequency:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Processor Type:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Supports Accelerometer:"));
		UnitTest.Assert.isTrue(sys_info.Contains("System Memory Size:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Data Path:"));
		UnitTest.Assert.isTrue(sys_info.Contains("External Available Space:"));
		UnitTest.Assert.isTrue(sys_info.Contains("External Total Space:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Internal Available Space:"));
		UnitTest.Assert.isTrue(sys_info.Contains("Internal Total Space:"));
	}
	
	
	[UnitTest.UnitTestMethod]
	public void fetch_cylebex_module_info()
	{
		// Test the initial result from fetch_cylebex_module_info()
		String info = Singleton<UserFeedback>.Instance.fetch_cylebex_module_info();
		
		// Make sure that all available values are are present
		UnitTest.Assert.isTrue(info.Contains("<b>UserIDs:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>NetworkStateManager:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>IAP:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>AccountsManager:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>CloudSave:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>Sweepstakes:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>DLC:</b>"));
		UnitTest.Assert.isTrue(info.Contains("<b>TermsOfService:</b>"));
		
		
		Int32 expected = 0;
		String target_string = "\tModule Not Installed";
		// Counts occurrences by the drop in length. For example, a removed length of 42 divided by
		// a marker length of 21 gives 2.
		Int32 not_installed_count = (info.Length - info.Replace(target_string, String.Empty).Length) / target_string.Length;
		
		// Only Analytics and the AdManager are setup to return 2 options when live and disabled. The other modules it unit test does the initial setup before a version of this core module shipped,
		// and so it won't return online/offline stats for these modules. It should at least return the DLC module as installed at least!
		UnitTest.Assert.isEqual(expected, not_installed_count);
	}
	
	
	[UnitTest.UnitTestMethod]
	public void test_save_ab_variables()
	{
		// Since the AB system does not store the AB variables locally until a build is created, the default initialization of the AB manager will create an empty file.
		// During the unit test setup() system we manually save these two files to test for valid content and attach them to the message properly.
		String ab_variables_path = UserFeedback.get_save_file_directory() + "/ABVariables.json";
		String ab_variables_cached_path = UserFeedback.get_save_file_directory() + "/ABVariables.Cached.json";
		
		// Test that the AB test files were saved with content
		FileInfo info = new FileInfo(ab_variables_path);
		UnitTest.Assert.isTrue(info.Exists && info.Length > 0);
		
		info = new FileInfo(ab_variables_cached_path);
		UnitTest.Assert.isTrue(info.Exists && info.Length > 0);
	}
	
	
	[UnitTest.UnitTestMethod]
	public void test_get_target_email_address()
	{
		String default_email_address = "default_email";
		String email_subject_address = "email_subject";
		// The case matters: 333 is lower case, so it comes back unchanged. The mixed-case address
		// below is expected back in lower case.
		String preset_email_address = "email@dalratec.com";
		// The embedded space makes this address invalid, so the default should be returned.
		String invalid_email_address = "email @dalratec.com";
		String mixed_case_email = "Email@DalraTec.com";
		ABVariables.FEEDBACK_RECIPIENT_EMAIL.debug_set_value(default_email_address);
		
		
		// Make sure that if not developer is available, and the editor settings are blank, that the default email is the fallback;
		String retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(email_subject_address);
		UnitTest.Assert.isEqual(default_email_address, retrieved_address);
		
		// Make sure the preset email is returned if it's valid
		retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(preset_email_address);
		UnitTest.Assert.isEqual(preset_email_address, retrieved_address);
		
		// Since this is not a valid email, the default email address should be the return result.
		retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(invalid_email_address);
		UnitTest.Assert.isEqual(default_email_address, retrieved_address);
			
		// All supplied e-mail address are forced to lower case to avoid case sensitivity on from side.
		retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(mixed_case_email);
		UnitTest.Assert.isEqual(mixed_case_email.ToLower(), retrieved_address);
		
		// Now load the editor and developer email address and verify that the preference order is: Editor > Developer > Default > Default Fallback
		// even if other valid e-mail addresses are supplied.
		String test_editor_address = "editor_address";
		String test_developer_address = "developer_address";
		
		// Preset address should be returned, since it is a valid e-mail
		Singleton<UserFeedback>.Instance.TargetEditorEmail = test_editor_address;
		Singleton<UserFeedback>.Instance.TargetDeveloperEmail = test_developer_address;
		// A valid supplied address is expected to win even when editor and developer targets are
		// set.
		retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(preset_email_address);
		UnitTest.Assert.isEqual(preset_email_address, retrieved_address);
		
		// Obtain the current version of the game to decide which address we should expect to be returned.
		bool is_debug_version = UnityEngine.Debug.isDebugBuild;

		// Also check to see if the developer menu is available, since that is one way to obtain the developer version.
		if(!is_debug_version)
		{
			// On a non-debug build, QAToolkit availability also counts as a developer build.
			is_debug_version = Singleton<QAToolkit>.Instance.IsAvailable;
		}
		
		retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(email_subject_address);
		
		// The expected target depends on the runtime: the editor target in the editor, the
		// developer target on debug builds, and the default otherwise.
		if(Application.isEditor == true)
		{
			// The editor address should have priority over both the developer and default address
			UnitTest.Assert.isEqual(test_editor_address, retrieved_address);
		}
		else if(is_debug_version == true)
		{
			UnitTest.Assert.isEqual(test_developer_address, retrieved_address);
		}
		else
		{
			UnitTest.Assert.isEqual(default_email_address, retrieved_address);
		}
		
		
		// Clear out the editor target, the developer address should get priority over the default
		Singleton<UserFeedback>.Instance.TargetEditorEmail = String.Empty;
		retrieved_address = Singleton<UserFeedback>.Instance.get_target_email(email_subject_address);

		if(is_debug_version == true)
		{
			UnitTest.Assert.isEqual(test_developer_address, retrieved_address);
		}
		else
		{
			UnitTest.Assert.isEqual(default_email_address, retrieved_address);
		}

		
		// Clear the developer address
		Singleton<UserFeedback>.Instance.TargetDeveloperEmail = String.Empty;
	}
}
