using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class CollectionExtensions
{
	/// <summary> True for a null collection or one without items (lists, arrays, dictionaries, queries). </summary>
	public static bool is_null_or_empty<T>(this IEnumerable<T> collection)
	{
		return collection == null || !collection.Any();
	}

	public static bool is_index_valid(this IList list, int index)
	{
		return list != null && index >= 0 && index < list.Count;
	}

	public static T last<T>(this T[] array)
	{
		return array[array.Length - 1];
	}
}
