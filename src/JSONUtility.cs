/// <summary>
/// JSON encoding and decoding of plain values, lists and maps (the text MiniJsonExtensions writes and reads).
/// </summary>
public static class JSONUtility
{
	public static string encode_json(object obj)
	{
		return MiniJsonExtensions.serialize(obj);
	}

	/// <summary> Generic gives Dictionary&lt;string, object&gt;/List&lt;object&gt;, else Hashtable/ArrayList; null when the text does not parse. </summary>
	public static object decode_json(string json, bool generic)
	{
		return MiniJsonExtensions.parse(json, generic);
	}
}
