/*
 * Checks the project's JSON extension methods. Each test serializes a fixed object graph with
 * to_json and compares the text to an expected string, then parses it back through list_from_json,
 * array_list_from_json, dictionary_from_json or hash_table_from_json. Most round-trip tests
 * re-serialize both parse results and require identical text, so the target container must not
 * change the output. The static constructor builds three shared fixtures: an object array, an
 * ArrayList nesting it and a Hashtable nesting it. One test instead uses Newtonsoft's JsonConvert
 * to check a field-level converter attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnitTest;
using UnityEngine;

public class JSONUtility_UnitTest : TestCase
{
	/// <summary>
	/// Written into several fixtures; the expected strings show it as 3.14159265359, so the
	/// serialized double must keep all eleven decimals.
	/// </summary>
	private const double PI = 3.14159265359;
	/// <summary>
	/// Expected to_json output for a null receiver; extension methods are static, so calling one on
	/// a null reference reaches the method instead of throwing.
	/// </summary>
	private const string m_null_value_json = "null";

	/// <summary>
	/// Matches ARRAY_OF_VALUES: elements are joined with a comma and a space, and Single.MaxValue
	/// and Single.MinValue appear as 3.402823E+38 and -3.402823E+38.
	/// </summary>
	private const string EXPECTED_ARRAY_OF_VALUES_JSON =
		"[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]";

	private const string EXPECTED_ARRAY_OF_VALUES_AS_LIST_JSON =
		"[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]";

	/// <summary>
	/// ARRAYLIST_OF_VALUES holds ARRAY_OF_VALUES at its first and seventh positions, so the same
	/// nested array text appears twice.
	/// </summary>
	private const string EXPECTED_ARRAYLIST_OF_VALUES_JSON =
		"[[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"a string\", null, true, 1234567890, 3.14159265359, [\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]";

	/// <summary>
	/// Object members are written as "key":value, with no space after the colon but a comma and a
	/// space between members.
	/// </summary>
	private const string EXPECTED_HASHTABLE_OF_VALUES_JSON =
		"{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}";

	/// <summary>
	/// An object array holding the ArrayList fixture and then the Hashtable fixture serializes as a
	/// two-element array: an array followed by an object.
	/// </summary>
	private const string EXPECTED_LIST_WITH_ARRAYLIST_AND_HASHTABLE_JSON =
		"[[[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"a string\", null, true, 1234567890, 3.14159265359, [\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], {\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}]";

	private const string EXPECTED_HASHTABLE_WITH_NESTED_CONTAINERS_JSON =
		"{\"Key 1\":\"Value One\", \"Key 2\":null, \"Key 3\":true, \"Key 4\":1234567890, \"Key 5\":3.14159265359, \"Key 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"Key 7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";

	private const string EXPECTED_DICTIONARY_WITH_NESTED_CONTAINERS_JSON =
		"{\"Key 1\":\"Value One\", \"Key 2\":null, \"Key 3\":true, \"Key 4\":1234567890, \"Key 5\":3.14159265359, \"Key 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"Key 7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";

	/// <summary>
	/// Same text as the unsorted dictionary even though the test adds keys from Key 7 down to Key
	/// 1; a SortedDictionary enumerates in ascending key order, so Key 1 comes out first.
	/// </summary>
	private const string EXPECTED_SORTED_DICTIONARY_WITH_NESTED_CONTAINERS_JSON =
		"{\"Key 1\":\"Value One\", \"Key 2\":null, \"Key 3\":true, \"Key 4\":1234567890, \"Key 5\":3.14159265359, \"Key 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"Key 7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";

	/// <summary>
	/// Integer keys are written as quoted strings, since JSON object member names must be strings.
	/// </summary>
	private const string EXPECTED_DICTIONARY_WITH_INT_KEYS_JSON =
		"{\"1\":\"Value One\", \"2\":null, \"3\":true, \"4\":1234567890, \"5\":3.14159265359, \"6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38], \"7\":{\"Nested 1\":\"Nested Object\", \"Nested 2\":null, \"Nested 3\":true, \"Nested 4\":1234567890, \"Nested 5\":3.14159265359, \"Nested 6\":[\"Nested Array\", null, false, 1234567890, 3.14159265359, 18446744073709551615, -9223372036854775808, 3.402823E+38, -3.402823E+38]}}";

	/// <summary>
	/// Unlike the to_json strings, this JsonConvert output has no spaces after commas or colons.
	/// </summary>
	private const string EXPECTED_TO_STRING_JSON_CONVERTER_JSON =
		"{\"key\":{\"this_should_serialize\":\"this was serialized\",\"default_serialization\":{\"regular_field\":\"this is a string\"},\"to_string_serialization\":\"this is ToString output\"}}";

	/// <summary>
	/// Fixtures are assigned in the static constructor and shared by the tests that read them;
	/// changing their contents would change the expected text of several tests.
	/// </summary>
	private static readonly object[] ARRAY_OF_VALUES;

	private static readonly ArrayList ARRAYLIST_OF_VALUES;

	private static readonly Hashtable HASHTABLE_OF_VALUES;

	[UnitTestMethod]
	public void test_is_json()
	{
		string json = ARRAY_OF_VALUES.to_json();
		Assert.isEqual(json, EXPECTED_ARRAY_OF_VALUES_JSON);
	}

	[UnitTestMethod]
	public void test_values_recovered_from_json()
	{
		// Parses the array text back and compares the first seven elements by value.
		string json = ARRAY_OF_VALUES.to_json();
		List<object> new_array = json.list_from_json();
		Assert.isTrue(new_array != null);
		object[] array_of_values = new_array.ToArray();
		// object.Equals on boxed values also requires equal types, so entries whose parsed type
		// may differ are converted before comparing.
		Assert.isTrue(object.Equals(ARRAY_OF_VALUES[0], array_of_values[0]));
		Assert.isTrue(object.Equals(ARRAY_OF_VALUES[1], array_of_values[1]));
		Assert.isTrue(object.Equals(ARRAY_OF_VALUES[2], array_of_values[2]));
		// A boxed int 1234567890 only equals another boxed int, so the parsed number is converted
		// to Int32 first.
		Assert.isTrue(object.Equals(ARRAY_OF_VALUES[3], Convert.ToInt32(array_of_values[3])));
		// PI is compared as float, which tolerates any digits beyond single precision lost in the
		// text round trip.
		Assert.isTrue(
			object.Equals(Convert.ToSingle(ARRAY_OF_VALUES[4]), Convert.ToSingle(array_of_values[4])));
		// ulong.MaxValue, 18446744073709551615, is compared as double (about
		// 1.8446744073709552E+19), so the parsed value need not come back as ulong.
		Assert.isTrue(
			object.Equals(Convert.ToDouble(ARRAY_OF_VALUES[5]), Convert.ToDouble(array_of_values[5])));
		// long.MinValue is likewise compared through double.
		Assert.isTrue(
			object.Equals(Convert.ToDouble(ARRAY_OF_VALUES[6]), Convert.ToDouble(array_of_values[6])));
	}

	[UnitTestMethod]
	public void test_null_value_json()
	{
		object[] array_of_values = null;
		string json = array_of_values.to_json();
		Assert.isEqual(json, m_null_value_json);
	}

	[UnitTestMethod]
	public void test_for_numeric_type()
	{
		// Values of byte, sbyte, int, uint, long, ulong, float and double, including their
		// extremes, must all count as numeric.
		List<object> numeric_type_list = new List<object>
		{
			123,
			234.5,
			4.567e+21,
			(byte)0,
			(byte)255,
			(sbyte)(-128),
			(sbyte)127,
			uint.MaxValue,
			int.MinValue,
			int.MaxValue,
			ulong.MaxValue,
			long.MinValue,
			long.MaxValue,
			float.MaxValue,
			float.MinValue,
			double.MaxValue,
			double.MinValue
		};

		for (int index = 0; index < numeric_type_list.Count; index++)
		{
			Assert.isTrue(numeric_type_list[index].is_numeric_type());
		}

		// Text that looks numeric must still count as non-numeric, as must pointer-sized integers,
		// char, bool and a null reference.
		List<object> non_numeric_type_list = new List<object>
		{
			"123",
			"234.5",
			"456.7e+19",
			"12abc",
			new UIntPtr(uint.MaxValue),
			new IntPtr(int.MinValue),
			'c',
			null,
			true,
			false
		};

		for (int index = 0; index < non_numeric_type_list.Count; index++)
		{
			Assert.isFalse(non_numeric_type_list[index].is_numeric_type());
		}
	}

	[UnitTestMethod]
	public void test_ilist_to_json()
	{
		// Serializing through the IList static type must still give the array text.
		IList ilist = ARRAY_OF_VALUES;
		string json = ilist.to_json();
		Assert.isEqual(EXPECTED_ARRAY_OF_VALUES_JSON, json);

		// The same text is parsed into both a List<object> and an ArrayList, and re-serializing
		// the two must give identical strings.
		List<object> new_list = json.list_from_json();
		Assert.isTrue(new_list != null);
		ArrayList array_list = json.array_list_from_json();
		Assert.isTrue(array_list != null);

		string list_json = new_list.to_json();
		string array_list_json = array_list.to_json();
		Assert.isEqual(list_json, array_list_json);

		// A List<object> copy of the array must serialize to the same text as the array itself and
		// survive the same dual parse.
		List<object> ilist_conversion = new List<object>(ARRAY_OF_VALUES);
		string ilist_conversion_json = ilist_conversion.to_json();
		Assert.isEqual(EXPECTED_ARRAY_OF_VALUES_JSON, ilist_conversion_json);

		new_list = ilist_conversion_json.list_from_json();
		array_list = ilist_conversion_json.array_list_from_json();

		list_json = new_list.to_json();
		array_list_json = array_list.to_json();
		Assert.isEqual(list_json, array_list_json);
	}

	[UnitTestMethod]
	public void test_array_with_nested_array()
	{
		// Nested arrays must survive parsing, and both parsed containers must re-serialize to the
		// same text.
		IList ilist = ARRAYLIST_OF_VALUES;
		string json = ilist.to_json();
		Assert.isEqual(EXPECTED_ARRAYLIST_OF_VALUES_JSON, json);

		List<object> new_list = json.list_from_json();
		Assert.isTrue(new_list != null);
		ArrayList new_array_list = json.array_list_from_json();
		Assert.isTrue(new_array_list != null);

		string list_json = new_list.to_json();
		string array_list_json = new_array_list.to_json();
		Assert.isEqual(list_json, array_list_json);
	}

	[UnitTestMethod]
	public void test_hashtable_with_nested_array()
	{
		IDictionary idictionary = HASHTABLE_OF_VALUES;
		string json = idictionary.to_json();
		Assert.isEqual(EXPECTED_HASHTABLE_OF_VALUES_JSON, json);

		// Each parse serializes the fixture again instead of reusing json, so this also requires
		// to_json to give the same text on repeated calls.
		Dictionary<string, object> new_dictionary = HASHTABLE_OF_VALUES.to_json().dictionary_from_json();
		Assert.isTrue(new_dictionary != null);
		Hashtable new_hash_table = HASHTABLE_OF_VALUES.to_json().hash_table_from_json();
		Assert.isTrue(new_hash_table != null);

		string dictionary_json = new_dictionary.to_json();
		string hash_table_json = new_hash_table.to_json();
		Assert.isEqual(dictionary_json, hash_table_json);
	}

	[UnitTestMethod]
	public void test_array_with_nested_objects()
	{
		// Puts an ArrayList and a Hashtable side by side inside a plain array to check nested
		// arrays and objects together.
		object[] array_with_nested_objects = { ARRAYLIST_OF_VALUES, HASHTABLE_OF_VALUES };
		string json = array_with_nested_objects.to_json();
		Assert.isEqual(EXPECTED_LIST_WITH_ARRAYLIST_AND_HASHTABLE_JSON, json);

		List<object> new_list = json.list_from_json();
		Assert.isTrue(new_list != null);
		ArrayList new_array_list = json.array_list_from_json();
		Assert.isTrue(new_array_list != null);

		string list_json = new_list.to_json();
		string array_list_json = new_array_list.to_json();
		Assert.isEqual(list_json, array_list_json);
	}

	[UnitTestMethod]
	public void test_hashtable_with_nested_hashtables()
	{
		// Key 6 and Key 7 hold the shared fixtures, so the expected text embeds the array and the
		// Hashtable object unchanged inside the outer object.
		Hashtable hashtable_with_nested_containers = new Hashtable
		{
			{
				"Key 1", "Value One"
			},
			{
				"Key 2", null
			},
			{
				"Key 3", true
			},
			{
				"Key 4", 0x499602D2
			},
			{
				"Key 5", PI
			},
			{
				"Key 6", 
				ARRAY_OF_VALUES
			},
			{
				"Key 7", HASHTABLE_OF_VALUES
			}
		};

		string json = hashtable_with_nested_containers.to_json();
		Assert.isEqual(EXPECTED_HASHTABLE_WITH_NESTED_CONTAINERS_JSON, json);
		Dictionary<string, object> new_dictionary = json.dictionary_from_json();
		Assert.isTrue(new_dictionary != null);
		Hashtable new_hash_table = json.hash_table_from_json();
		Assert.isTrue(new_hash_table != null);

		string dictionary_json = new_dictionary.to_json();
		string hash_table_json = new_hash_table.to_json();
		Assert.isEqual(dictionary_json, hash_table_json);
	}

	[UnitTestMethod]
	public void test_dictionary_with_nested_objects()
	{
		// Same entries as the Hashtable test in a generic dictionary; the expected text is
		// identical, so the container type must not affect output.
		Dictionary<string, object> dictionary_with_nested_containers = new Dictionary<string, object>
		{
			{
				"Key 1", "Value One"
			},
			{
				"Key 2", null
			},
			{
				"Key 3", true
			},
			{
				"Key 4", 0x499602D2
			},
			{
				"Key 5", PI
			},
			{
				"Key 6", 
				ARRAY_OF_VALUES
			},
			{
				"Key 7", HASHTABLE_OF_VALUES
			}
		};

		string json = dictionary_with_nested_containers.to_json();
		Assert.isEqual(EXPECTED_DICTIONARY_WITH_NESTED_CONTAINERS_JSON, json);
		Dictionary<string, object> new_dictionary = json.dictionary_from_json();
		Assert.isTrue(new_dictionary != null);
		Hashtable new_hash_table = json.hash_table_from_json();
		Assert.isTrue(new_hash_table != null);

		string dictionary_json = new_dictionary.to_json();
		string hash_table_json = new_hash_table.to_json();
		Assert.isEqual(dictionary_json, hash_table_json);
	}

	[UnitTestMethod]
	public void test_sorted_dictionary_with_nested_objects()
	{
		SortedDictionary<string, object> sorted_dictionary_with_nested_containers =
			new SortedDictionary<string, object>();
		sorted_dictionary_with_nested_containers.Add("Key 7", HASHTABLE_OF_VALUES);
		sorted_dictionary_with_nested_containers.Add("Key 6", ARRAY_OF_VALUES);
		sorted_dictionary_with_nested_containers.Add("Key 5", PI);
		sorted_dictionary_with_nested_containers.Add("Key 4", 0x499602D2);
		sorted_dictionary_with_nested_containers.Add("Key 3", true);
		sorted_dictionary_with_nested_containers.Add("Key 2", null);
		sorted_dictionary_with_nested_containers.Add("Key 1", "Value One");

		string json = sorted_dictionary_with_nested_containers.to_json();
		Assert.isEqual(EXPECTED_SORTED_DICTIONARY_WITH_NESTED_CONTAINERS_JSON, json);
		Dictionary<string, object> new_dictionary = json.dictionary_from_json();
		Assert.isTrue(new_dictionary != null);
		Hashtable new_hash_table = json.hash_table_from_json();
		Assert.isTrue(new_hash_table != null);

		string dictionary_json = new_dictionary.to_json();
		string hash_table_json = new_hash_table.to_json();
		Assert.isEqual(dictionary_json, hash_table_json);
	}

	[UnitTestMethod]
	public void test_dictionary_with_int_as_key()
	{
		// Int keys 1 to 7 become string member names, and the parsed results are string-keyed, so
		// only non-null parses are checked here.
		Dictionary<int, object> dictionary_with_nested_containers = new Dictionary<int, object>
		{
			{
				1, "Value One"
			},
			{
				2, null
			},
			{
				3, true
			},
			{
				4, 0x499602D2
			},
			{
				5, PI
			},
			{
				6, 
				ARRAY_OF_VALUES
			},
			{
				7, HASHTABLE_OF_VALUES
			}
		};

		string json = dictionary_with_nested_containers.to_json();
		Assert.isEqual(EXPECTED_DICTIONARY_WITH_INT_KEYS_JSON, json);
		Dictionary<string, object> new_dictionary = json.dictionary_from_json();
		Assert.isTrue(new_dictionary != null);
		Hashtable new_hash_table = json.hash_table_from_json();
		Assert.isTrue(new_hash_table != null);
	}

	[UnitTestMethod]
	public void test_to_string_json_converter()
	{
		// Serialized with Newtonsoft directly. Per the expected text, default_serialization
		// becomes a nested object with regular_field, while to_string_serialization becomes the
		// string its ToString returns.
		var test_class = new JsonConverterTestClass_Outer();

		string json = JsonConvert.SerializeObject(new Dictionary<string, JsonConverterTestClass_Outer> { {"key", test_class}});

		Assert.isEqual(EXPECTED_TO_STRING_JSON_CONVERTER_JSON, json);

	}

	/// <summary>
	/// Public fields are serialized by Newtonsoft's default rules, and the expected text lists them
	/// in the order declared here.
	/// </summary>
	class JsonConverterTestClass_Outer
	{
		public string this_should_serialize = "this was serialized";
		public object default_serialization = new JsonConverterTestClass_Inner();

		/// <summary>
		/// The attribute routes only this field through ToStringJsonConverter;
		/// default_serialization holds the same type and is still written as an object.
		/// </summary>
		[JsonConverter(typeof(ToStringJsonConverter))]
		public object to_string_serialization = new JsonConverterTestClass_Inner();

	}

	class JsonConverterTestClass_Inner
	{
		public string regular_field = "this is a string";

		/// <summary>
		/// Fixed text that the converter test expects in place of the inner object's fields.
		/// </summary>
		public override string ToString()
		{
			return string.Format("this is ToString output");
		}
	}

	/// <summary>
	/// Order matters: ARRAY_OF_VALUES must be assigned first because the ArrayList and Hashtable
	/// store references to it, and reading it earlier would store null.
	/// </summary>
	static JSONUtility_UnitTest()
	{
		// 0x499602D2 equals 1234567890, as in the expected strings; PI, ulong.MaxValue,
		// long.MinValue and the float bounds exercise numeric formatting at the extremes.
		ARRAY_OF_VALUES = new object[]
		{
			"Nested Array",
			null,
			false,
			0x499602D2,
			PI,
			UInt64.MaxValue,
			Int64.MinValue,
			Single.MaxValue,
			Single.MinValue
		};

		// Holds the array by reference twice, at indexes 0 and 6, alongside scalar values.
		ARRAYLIST_OF_VALUES = new ArrayList
		{
			ARRAY_OF_VALUES,
			"a string",
			null,
			true,
			0x499602D2,
			PI,
			ARRAY_OF_VALUES,
			UInt64.MaxValue,
			Int64.MinValue,
			Single.MaxValue,
			Single.MinValue
		};

		// Built in a local and assigned at the end, so HASHTABLE_OF_VALUES is set once with all
		// six entries.
		Hashtable hashtable_of_values = new Hashtable();
		hashtable_of_values.Add("Nested 1", "Nested Object");
		hashtable_of_values.Add("Nested 2", null);
		hashtable_of_values.Add("Nested 3", true);
		hashtable_of_values.Add("Nested 4", 0x499602D2);
		hashtable_of_values.Add("Nested 5", PI);
		hashtable_of_values.Add("Nested 6", ARRAY_OF_VALUES);
		HASHTABLE_OF_VALUES = hashtable_of_values;
	}
}
