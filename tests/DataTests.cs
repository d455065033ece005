/*
 * Checks that data formats round trip. A download manifest is parsed, validated by md5 length and
 * serialized back. Stats are saved and then reloaded through the private load_state. Save files of
 * four typed dictionaries are written and read back, with and without encryption. Private members
 * are reached through reflection, so renaming them breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class DownloadManifestTests
{
    /// <summary>
    /// Thirty-two hex characters, the length of an md5 digest written in hex; the second test shows
    /// a hash of another length being refused.
    /// </summary>
    const string MD5 = "0123456789abcdef0123456789abcdef";

    /// <summary>
    /// Builds a manifest with one bundle holding major versions 1 and 2. Version 1 carries this
    /// file's valid hash, and version 2 carries the hash that is passed in.
    /// </summary>
    static string manifest(string md5)
    {
        return "{\"base_info\":{\"dlc_system_version\":1,\"manifest_file_version\":2},\"bundles_info\":[{\"bundle_id\":\"cards\",\"major_bundle_versions\":{"
            + "\"1\":{\"minor_bundle_version\":3,\"size_in_bytes\":10,\"md5\":\"" + MD5 + "\",\"min_app_version\":\"1.0\",\"chunk_info\":[{\"size_in_bytes\":10,\"md5\":\"" + MD5 + "\"}]},"
            + "\"2\":{\"minor_bundle_version\":0,\"size_in_bytes\":20,\"md5\":\"" + md5 + "\",\"min_app_version\":\"1.1\",\"chunk_info\":[{\"size_in_bytes\":20,\"md5\":\"" + md5 + "\"}]}}}]}";
    }

    [Fact]
    public void a_manifest_is_parsed_validated_and_serialized_back()
    {
        var parsed = DownloadManifest.parse_manifest(manifest(MD5));
        Assert.Equal(2, parsed.ManifestBaseInfo.manifest_file_version);
        // Major versions come back in descending order. VersionString joins major and minor, so 1
        // and 3 give "1.3".
        Assert.Equal(new[] { 2, 1 }, parsed.BundleInfoList[0].major_bundle_versions.Keys);
        Assert.Equal("1.3", parsed.BundleInfoList[0].major_bundle_versions[1].VersionString);

        // Parsing the serialized text again must keep the order, the sizes and the chunk hashes.
        var again = DownloadManifest.parse_manifest(parsed.serialize_to_json());
        Assert.Equal(new[] { 2, 1 }, again.BundleInfoList[0].major_bundle_versions.Keys);
        Assert.Equal(20, again.BundleInfoList[0].major_bundle_versions[2].size_in_bytes);
        Assert.Equal(MD5, again.BundleInfoList[0].major_bundle_versions[1].chunk_info[0].md5);
    }

    [Fact]
    public void a_version_whose_md5_has_the_wrong_length_is_refused()
    {
        var parsed = DownloadManifest.parse_manifest(manifest("abc"));
        // Only version 2 carries the short hash, so version 1 is the only one kept.
        Assert.Equal(new[] { 1 }, parsed.BundleInfoList[0].major_bundle_versions.Keys);
        // Replacing version 1's hash as well leaves no valid version, and the test expects
        // parse_manifest to return null.
        Assert.Null(DownloadManifest.parse_manifest(manifest("abc").Replace("\"md5\":\"" + MD5 + "\"", "\"md5\":\"x\"")));
    }
}

public class StatsTests : EngineTest
{
    static void reload()
    {
        // load_state is private; invoking it rereads the saved state as a fresh start would.
        typeof(Stats).GetMethod("load_state", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    [Fact]
    public void stats_set_and_saved_are_read_back_by_a_new_load()
    {
        // The private save directory is set through reflection before anything is saved.
        typeof(Stats).GetField("s_save_directory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
        Stats.set_value(1, 5);
        Stats.change_value(1, 2);
        Stats.change_value(2, 0.5f);
        Stats.set_value(3, "gold");
        Stats.save_state();
        // This change comes after the save, so a reload that returns 7 (5 plus 2) shows that load
        // replaces the in-memory value with the saved one.
        Stats.set_value(1, 99);

        reload();
        Assert.Equal(7, Convert.ToInt32(Stats.get_value(1)));
        // Stat 2 was never set, and a change of 0.5 on it reads back as 0.5.
        Assert.Equal(0.5f, Convert.ToSingle(Stats.get_value(2)));
        Assert.Equal("gold", Stats.get_value(3));
    }

    [Fact]
    public void a_float_stat_changed_by_an_int_stays_a_float_before_and_after_a_reload()
    {
        typeof(Stats).GetField("s_save_directory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
        Stats.set_value(4, 2.5f);
        Stats.change_value(4, 1);
        // Assert.Equal compares boxed objects here, so the value must be a float: 2.5 plus the int
        // 1 gives 3.5f, not an int or a double.
        Assert.Equal(3.5f, Stats.get_value(4));
        Stats.save_state();

        reload();
        Stats.change_value(4, 1);
        // After the reload the stored type is still float: 3.5 plus 1 gives 4.5f.
        Assert.Equal(4.5f, Stats.get_value(4));
    }
}

public class SaveStateExporterTests : EngineTest
{
    /// <summary>
    /// xUnit creates a new test class instance for each test, so tests that change these fields
    /// don't affect one another. The values cover a negative int, non-ASCII keys, an empty string
    /// and an emoji.
    /// </summary>
    Dictionary<string, int> m_ints = new Dictionary<string, int> { { "coins", 120 }, { "level", -3 }, { "münzen", 7 } };
    Dictionary<string, float> m_floats = new Dictionary<string, float> { { "volume", 0.75f } };
    Dictionary<string, double> m_doubles = new Dictionary<string, double> { { "playtime", 12345.678 } };
    Dictionary<string, string> m_strings = new Dictionary<string, string> { { "name", "Ada" }, { "deck", "" }, { "städte", "Zürich 😀" } };

    void save(bool encrypted)
    {
        SaveStateExporter.EncryptionKey = "save key";
        SaveStateExporter.EncryptionEnabled = encrypted;
        SaveStateExporter.save_game_state_to_file("game", m_ints, m_floats, m_doubles, m_strings);
    }

    void assert_loaded(bool loaded, Dictionary<string, int> ints, Dictionary<string, float> floats, Dictionary<string, double> doubles, Dictionary<string, string> strings)
    {
        Assert.True(loaded);
        Assert.Equal(m_ints, ints);
        Assert.Equal(m_floats, floats);
        Assert.Equal(m_doubles, doubles);
        // A null string dictionary is expected to load back as an empty one.
        Assert.Equal(m_strings ?? new Dictionary<string, string>(), strings);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void a_save_of_all_four_dictionaries_reads_back_equal(bool encrypted)
    {
        save(encrypted);
        // Starting with null references checks that loading creates the dictionaries itself.
        Dictionary<string, int> ints = null; Dictionary<string, float> floats = null; Dictionary<string, double> doubles = null; Dictionary<string, string> strings = null;
        bool loaded = SaveStateExporter.load_game_state_from_file("game", ref ints, ref floats, ref doubles, ref strings);
        assert_loaded(loaded, ints, floats, doubles, strings);
    }

    [Fact]
    public void a_null_string_dictionary_saves_an_empty_section_with_the_save_log_on()
    {
        m_strings = null;
        SaveSystem.IsLoggingEnabled = true;
        save(false);
        SaveSystem.IsLoggingEnabled = false;
        var ints = new Dictionary<string, int>(); var floats = new Dictionary<string, float>(); var doubles = new Dictionary<string, double>(); var strings = new Dictionary<string, string>();
        assert_loaded(SaveStateExporter.load_game_state_from_file("game", ref ints, ref floats, ref doubles, ref strings), ints, floats, doubles, strings);
    }

    [Fact]
    public void many_entries_with_short_keys_are_accepted()
    {
        // Keys '0' through 'z' add 75 one-character entries, each holding its character code, so
        // "A" gets 65. None of them collides with the longer existing keys.
        for (char key = '0'; key <= 'z'; key++)
        {
            m_ints[key.ToString()] = key;
        }
        save(true);
        var ints = new Dictionary<string, int>(); var floats = new Dictionary<string, float>(); var doubles = new Dictionary<string, double>(); var strings = new Dictionary<string, string>();
        assert_loaded(SaveStateExporter.load_game_state_from_file("game", ref ints, ref floats, ref doubles, ref strings), ints, floats, doubles, strings);
    }

    [Fact]
    public void data_saved_unencrypted_is_not_decrypted_on_load()
    {
        save(false);
        // Reading the raw bytes and loading them in a separate step tests loading from data. With
        // encryption off, the bytes must load without being decrypted.
        byte[] data = SaveStateExporter.load_bytes_from_file("game");
        var ints = new Dictionary<string, int>(); var floats = new Dictionary<string, float>(); var doubles = new Dictionary<string, double>(); var strings = new Dictionary<string, string>();
        assert_loaded(SaveStateExporter.load_game_state_from_data(data, ref ints, ref floats, ref doubles, ref strings), ints, floats, doubles, strings);
    }
}
