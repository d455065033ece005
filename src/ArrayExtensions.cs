/*
 * Checks that indexes address an element of a multi-dimensional array: one index per dimension,
 * each from zero up to that dimension's length minus one.
 */
using System;

public static class ArrayExtensions
{
	public static bool is_index_valid_multi_dimensional(this Array arr, params int[] indexes)
	{
		if(arr == null || indexes == null || indexes.Length == 0 || arr.Rank != indexes.Length)
		{
			return false;
		}

		for(int i = 0; i < indexes.Length; ++i)
		{
			if(indexes[i] < 0 || indexes[i] >= arr.GetLength(i))
			{
				return false;
			}
		}

		return true;
	}
}
