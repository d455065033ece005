using Xunit;

public class DownloadManifestTests
{
    const string MD5 = "0123456789abcdef0123456789abcdef";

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
        Assert.Equal(new[] { 2, 1 }, parsed.BundleInfoList[0].major_bundle_versions.Keys);
        Assert.Equal("1.3", parsed.BundleInfoList[0].major_bundle_versions[1].VersionString);

        var again = DownloadManifest.parse_manifest(parsed.serialize_to_json());
        Assert.Equal(new[] { 2, 1 }, again.BundleInfoList[0].major_bundle_versions.Keys);
        Assert.Equal(20, again.BundleInfoList[0].major_bundle_versions[2].size_in_bytes);
        Assert.Equal(MD5, again.BundleInfoList[0].major_bundle_versions[1].chunk_info[0].md5);
    }

    [Fact]
    public void a_version_whose_md5_has_the_wrong_length_is_refused()
    {
        var parsed = DownloadManifest.parse_manifest(manifest("abc"));
        Assert.Equal(new[] { 1 }, parsed.BundleInfoList[0].major_bundle_versions.Keys);
        Assert.Null(DownloadManifest.parse_manifest(manifest("abc").Replace("\"md5\":\"" + MD5 + "\"", "\"md5\":\"x\"")));
    }
}
