using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// This class parses the data from a manifest file and stores its contents.
/// The main contents of a manifest file is a list of DLC included in the manifest 
/// along with all the information relevant to each DLC.
/// </summary>
public class DownloadManifest
	{
		// Keys in the manifest data
		private const string BASE_INFO_KEY = "base_info";
		private const string BUNDLES_INFO_KEY = "bundles_info";
		private const string BASE_INFO_DLC_SYSTEM_VERSION_KEY = "dlc_system_version";
		private const string BASE_INFO_MANIFEST_FILE_VERSION_KEY = "manifest_file_version";
		private const string ADDITIONAL_DATA_KEY = "additional_data";
		private const string BUNDLES_INFO_BUNDLE_ID_KEY = "bundle_id";
		private const string BUNDLES_MAJOR_BUNDLE_VERSIONS_KEY = "major_bundle_versions";
		private const string BUNDLES_MINOR_BUNDLE_VERSION_KEY = "minor_bundle_version";
		private const string BUNDLES_SIZE_KEY = "size_in_bytes";
		private const string BUNDLES_MD5_KEY = "md5";
		private const string BUNDLES_MIN_APP_VERSION = "min_app_version";
		private const string BUNDLES_BUILD_COMMIT_VERSION = "bundle_build_commit";
		private const string BUNDLES_ADDITIONAL_DATA_KEY = "additional_data";
		private const string BUNDLES_CHUNK_INFO_KEY = "chunk_info";
		private const int MD5_LENGTH = 32;

		// Public properties

		// The general info in the manifest
		[JsonProperty("base_info")]
		public BaseInfo ManifestBaseInfo { get; protected set; }

		// The list of DLC descriptions
		[JsonProperty("bundles_info")]
		public List<BundleInfo> BundleInfoList { get; protected set; }

		// Constructor
		public DownloadManifest()
		{
			ManifestBaseInfo = new BaseInfo();
			BundleInfoList = new List<BundleInfo>();
		}

		// Interface to meet game-specific requirements

		/// <summary>
		/// This function is expected to return a serialized chunk of json text that encapsulates
		/// all the relevant data that was parsed into this object.
		/// </summary>
		public string serialize_to_json()
		{
			return JsonConvert.SerializeObject(this, Formatting.Indented);
		}

		/// <summary>
		/// Determine if this DownloadManifest is a valid one.
		/// Return false if it should be considered invalid.
		/// </summary>
		/// <returns><c>true</c>, if successfully validated, <c>false</c> otherwise.</returns>
		public bool validate()
		{
			if (null == ManifestBaseInfo)
			{
				return false;
			}

			if (BundleInfoList.is_null_or_empty())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// This function validates the json and returns a DownloadManifest parsed
		/// from the provided text. Json data is stored within the BaseInfo and 
		/// BundleInfoList class objects.
		/// 
		/// NOTE: this function will parse the data into *nested objects* inside the 
		/// object it returns.
		/// </summary>
		/// <returns>The validated manifest.</returns>
		public static DownloadManifest parse_manifest(string manifest_text, bool fail_on_validation_error = true)
		{
			var manifest_data = manifest_text.dictionary_from_json();
			// A null result means the text did not parse as a JSON object; callers get null, never
			// a half-filled manifest.
			if (null == manifest_data)
			{
				return null;
			}

			// Make sure the text is actually a manifest file
			if (!manifest_data.ContainsKey(BASE_INFO_KEY))
			{
				return null;
			}

			// Keys other than base_info and bundles_info are skipped, so unknown top-level
			// sections do not block parsing.
			var manifest = new DownloadManifest();

			// Gets base info and bundles info
			foreach (var pair in manifest_data)
			{
				switch (pair.Key)
				{
					case BASE_INFO_KEY:
						// A base_info value that is not an object is cast to null, and
						// parse_base_info then leaves the default BaseInfo in place, whose
						// versions of zero fail validate().
						parse_base_info(manifest, pair.Value as Dictionary<string, object>, fail_on_validation_error);
						break;
					case BUNDLES_INFO_KEY:
						parse_bundles_info(manifest, pair.Value as List<object>, fail_on_validation_error);
						break;
					default:
						break;
				}
			}

			// Validate after parsing. If the object is not valid, return no manifest
			if (!manifest.validate() && fail_on_validation_error)
			{
				return null;
			}

			return manifest;
		}

		/// <summary>
		/// Parses the base info.
		/// </summary>
		private static void parse_base_info(DownloadManifest manifest, Dictionary<string, object> data, bool fail_on_validation_error)
		{
			if (null == data)
			{
				return;
			}

			foreach (var pair in data)
			{
				// A value that cannot be converted to an int is swallowed per key, leaving that
				// field at 0, which then fails BaseInfo.validate().
				try
				{
					switch (pair.Key)
					{
						case BASE_INFO_DLC_SYSTEM_VERSION_KEY:
							manifest.ManifestBaseInfo.dlc_system_version = System.Convert.ToInt32(pair.Value);
							break;
						case BASE_INFO_MANIFEST_FILE_VERSION_KEY:
							manifest.ManifestBaseInfo.manifest_file_version = System.Convert.ToInt32(pair.Value);
							break;
						case ADDITIONAL_DATA_KEY:
							manifest.ManifestBaseInfo.additional_data = pair.Value as Dictionary<string, object>;
							break;
					}
				}
				catch (System.Exception)
				{
				}
			}

			// Validate after parsing. If the object is not valid, clear the base info.
			if (!manifest.ManifestBaseInfo.validate() && fail_on_validation_error)
			{
				// Setting this to null makes manifest.validate() fail afterwards, so
				// parse_manifest returns null when validation errors are fatal.
				manifest.ManifestBaseInfo = null;
			}
		}

		/// <summary>
		/// Parses the bundles info.
		/// </summary>
		private static void parse_bundles_info(DownloadManifest manifest, List<object> data, bool fail_on_validation_error)
		{
			if (null == data)
			{
				return;
			}

			foreach (var object_entry in data)
			{
				// Cast the current item of the list to dict
				var manifest_entry = object_entry as Dictionary<string, object>;
				// List entries that are not JSON objects are skipped without any error.
				if (null == manifest_entry)
				{
					continue;
				}

				// Store parsed data into the bundle info object
				var bundle_info = new BundleInfo();

				// Parses a Dictionary into the object
				foreach (var pair in manifest_entry)
				{
					switch (pair.Key)
					{
						// Keys of a bundle entry other than bundle_id and major_bundle_versions
						// are ignored at this level.
						case BUNDLES_INFO_BUNDLE_ID_KEY:
							bundle_info.bundle_id = pair.Value as string;
							break;
						case BUNDLES_MAJOR_BUNDLE_VERSIONS_KEY:
							parse_major_bundle_versions(bundle_info, pair.Value as Dictionary<string, object>, fail_on_validation_error);
							break;
						default:
							break;
					}
				}

				// Validate after parsing. If the object is not valid, skip it
				if (!bundle_info.validate() && fail_on_validation_error)
				{
					continue;
				}

				// add individual bundle info
				manifest.BundleInfoList.Add(bundle_info);
			}
		}

		/// <summary>
		/// Parses the map of major version number to version details into bundle_info. Keys that
		/// are not integers and values that are not objects are skipped, and a later entry with the
		/// same major number overwrites an earlier one.
		/// </summary>
		private static void parse_major_bundle_versions(BundleInfo bundle_info, Dictionary<string, object> data, bool fail_on_validation_error)
		{
			if (null == data)
			{
				return;
			}

			foreach (var pair in data)
			{
				var major_bundle_version = 0;

				try
				{
					// Dictionary keys are strings in JSON, so the major version arrives as text
					// such as "3" and is converted here.
					major_bundle_version = System.Convert.ToInt32(pair.Key);
				}
				catch (System.Exception)
				{
					// Explicitly ignore this exception, since it's non-fatal
					// and mainly just means some metadata leaked into the 
					// manifest data
					continue;
				}

				var individual_bundle_data = pair.Value as Dictionary<string, object>;
				if (null == individual_bundle_data)
				{
					continue;
				}

				var ibi = new IndividualBundleInfo();
				ibi.major_bundle_version = major_bundle_version;

				foreach (var item in individual_bundle_data)
				{
					// A conversion failure on one field leaves that field at its default and
					// carries on; validate() then decides whether the entry is kept.
					try
					{
						switch (item.Key)
						{
							case BUNDLES_MINOR_BUNDLE_VERSION_KEY:
								ibi.minor_bundle_version = System.Convert.ToInt32(item.Value);
								break;
							case BUNDLES_SIZE_KEY:
								ibi.size_in_bytes = System.Convert.ToInt64(item.Value);
								break;
							case BUNDLES_MD5_KEY:
								ibi.md5 = item.Value as string;
								break;
							case BUNDLES_MIN_APP_VERSION:
								ibi.min_app_version = item.Value as string;
								break;
							case BUNDLES_BUILD_COMMIT_VERSION:
								ibi.bundle_build_commit = item.Value as string;
								break;
							case BUNDLES_ADDITIONAL_DATA_KEY:
								ibi.additional_data = item.Value as Dictionary<string, object>;
								break;
							case BUNDLES_CHUNK_INFO_KEY:
								parse_chunk_info(ibi, item.Value as List<object>, fail_on_validation_error);
								break;
						}
					}
					catch (System.Exception)
					{
						// Suppress exception, since it's non-fatal and mainly
						// just means some metadata leaked into the manifest data.
					}
				}

				// Validate after parsing. If the object is not valid, skip it
				if (!ibi.validate() && fail_on_validation_error)
				{
					continue;
				}

				// Builds text such as "3.12" from major 3 and minor 12. Parsed as a float this is
				// 3.12, so minor 2 ("3.2") gives a larger float than minor 12; the float only
				// orders correctly while minor numbers have the same digit count.
				ibi.VersionString = ibi.major_bundle_version + "." + ibi.minor_bundle_version;
				float version_float = 0.0f;
				// float.TryParse uses the invariant culture, so "3.12" parses the same on every
				// device; entries that fail to parse are dropped.
				if (!float.TryParse(ibi.VersionString, NumberStyles.Float, CultureInfo.InvariantCulture, out version_float))
				{
					continue;
				}

				ibi.VersionFloat = version_float;

				// add individual bundle info
				bundle_info.major_bundle_versions[ibi.major_bundle_version] = ibi;
			}
		}

		private static void parse_chunk_info(IndividualBundleInfo ibi, List<object> data, bool fail_on_validation_error)
		{
			if (null == data)
			{
				return;
			}

			foreach (var chunk_entry in data)
			{
				// Cast the current item of the list to dict
				var chunk_data = chunk_entry as Dictionary<string, object>;
				if (null == chunk_data)
				{
					continue;
				}

				// Store data for this chunk
				var chunk_entry_info = new ChunkInfo();

				// Parses a Dictionary into the object
				foreach (var pair in chunk_data)
				{
					// Keys in a chunk other than size_in_bytes and md5 are ignored.
					switch (pair.Key)
					{
						case BUNDLES_SIZE_KEY:
							// This conversion is not wrapped in its own try here; an exception
							// from it reaches the try in parse_major_bundle_versions and stops the
							// rest of the chunk list from being parsed.
							chunk_entry_info.size_in_bytes = System.Convert.ToInt64(pair.Value);
							break;
						case BUNDLES_MD5_KEY:
							chunk_entry_info.md5 = pair.Value as string;
							break;
					}
				}

				// Validate after parsing. If the object is not valid, drop the chunk info
				if (!chunk_entry_info.validate() && fail_on_validation_error)
				{
					// stop parsing. This object is invalid.
					ibi.chunk_info = null;
					// One bad chunk clears the whole chunk list to null, so
					// IndividualBundleInfo.validate() then rejects the whole version.
					break;
				}

				// Add data
				ibi.chunk_info.Add(chunk_entry_info);
			}
		}

		public class BaseInfo
		{
			public int dlc_system_version;
			public int manifest_file_version;

			// The contents of this dictionary must follow the restricted format
			public Dictionary<string, object> additional_data;

			public BaseInfo()
			{
				// No-op
			}

			public bool validate()
			{
				// If there is a manifest version, it must be at least the first version
				if (this.dlc_system_version < 1)
				{
					return false;
				}

				// If there is a group info version, it must be at least the first version
				if (this.manifest_file_version < 1)
				{
					return false;
				}

				return true;
			}
		}

		public class BundleInfo
		{
			// Public
			public string bundle_id;
			public SortedDictionary<int, IndividualBundleInfo> major_bundle_versions;

			// Constructor
			public BundleInfo()
			{
				// Comparer reversed so that iteration goes from the highest major version to the
				// lowest, e.g. keys 1, 3, 2 enumerate as 3, 2, 1.
				this.major_bundle_versions = new SortedDictionary<int, IndividualBundleInfo>(FunctionalComparer<int>.Create((x, y) => (x > y) ? -1 : ((x < y) ? 1 : 0)));
			}

			// Public methods

			public bool validate()
			{
				// String must have a valid DLC id
				if (string.IsNullOrEmpty(this.bundle_id))
				{
					return false;
				}

				if (this.major_bundle_versions.is_null_or_empty())
				{
					return false;
				}

				// Everything is valid
				return true;
			}
		}

		public class IndividualBundleInfo
		{
			// Public

			[JsonIgnore]
			public int major_bundle_version;
			public int minor_bundle_version;
			public long size_in_bytes;
			public string md5;
			public string min_app_version;
			public string bundle_build_commit;

			public List<ChunkInfo> chunk_info;

			// This object must follow the data restrictions of the whole document
			public Dictionary<string, object> additional_data;

			[JsonIgnore]
			public string VersionString { get; set; }

			[JsonIgnore]
			public float VersionFloat { get; set; }

			// Constructor
			public IndividualBundleInfo()
			{
				chunk_info = new List<ChunkInfo>();
			}

			// Methods

			public bool validate()
			{
				if (major_bundle_version < 0)
				{
					return false;
				}

				if (minor_bundle_version < 0)
				{
					return false;
				}

				// File size must be greater than 0
				if (size_in_bytes <= 0)
				{
					return false;
				}

				// MD5 hash must be present
				if (string.IsNullOrEmpty(md5) || (md5.Length != DownloadManifest.MD5_LENGTH))
				{
					return false;
				}

				// Min application version string must be present
				if (string.IsNullOrEmpty(min_app_version))
				{
					return false;
				}

				// chunk info must be present
				if (chunk_info.is_null_or_empty())
				{
					return false;
				}

				return true;
			}
		}

		public class ChunkInfo
		{
			// Public
			public long size_in_bytes;
			public string md5;

			// Constructors
			public ChunkInfo()
			{
				// no op
			}

			// Public methods

			public bool validate()
			{
				// File size must be greater than 0
				if (size_in_bytes <= 0)
				{
					return false;
				}

				// MD5 hash must be present
				if (string.IsNullOrEmpty(md5) || (md5.Length != DownloadManifest.MD5_LENGTH))
				{
					return false;
				}

				// Everything seems to be in order
				return true;
			}
		}
	}
