using System;
using System.Collections.Generic;

/// <summary>
/// An IComparer made from a comparison delegate.
/// </summary>
public class FunctionalComparer<T> : IComparer<T>
{
	readonly Comparison<T> m_comparison;

	FunctionalComparer(Comparison<T> comparison)
	{
		m_comparison = comparison;
	}

	public static IComparer<T> Create(Comparison<T> comparison)
	{
		return new FunctionalComparer<T>(comparison);
	}

	public int Compare(T x, T y)
	{
		return m_comparison(x, y);
	}
}
