/*
 * All constructors chain to the five-argument one, which stores a null name or type as an empty
 * string and copies the string data into a new object-valued dictionary, so keys added later never
 * reach the caller's map. Equality and hashing ignore the data and the value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One metric event: its name, up to three type levels ("Primary:Secondary:Tertiary:Name"), an
/// optional value and its additional data. Two events are equal when their name and types are,
/// which is how Metrics matches the blacklist.
/// </summary>
public class MetricEventData
{
	public string EventName { get; private set; }

	public string PrimaryType { get; private set; }

	public string SecondaryType { get; private set; }

	public string TertiaryType { get; private set; }

	/// <summary>
	/// Never null; Metrics adds its own keys to it.
	/// </summary>
	public Dictionary<string, object> AdditionalData { get; private set; }

	public int? ValueInt { get; private set; }

	public double? ValueDouble { get; private set; }

	public bool IsValueInt
	{
		get { return ValueInt.HasValue; }
	}

	public bool IsValueDouble
	{
		get { return ValueDouble.HasValue; }
	}

	public bool HasEventValue
	{
		get { return IsValueInt || IsValueDouble; }
	}

	/// <summary>
	/// An int value wins over a double when both are set, and with no value the text is empty.
	/// Invariant culture keeps the decimal point a dot on any device locale, so 2.5 gives "2.5".
	/// </summary>
	public string ValueToString
	{
		get
		{
			if (IsValueInt)
			{
				return ValueInt.Value.ToString(CultureInfo.InvariantCulture);
			}
			return IsValueDouble ? ValueDouble.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
		}
	}

	public MetricEventData(string event_name, Dictionary<string, string> additional_data = null)
		: this(event_name, null, null, null, additional_data)
	{
	}

	public MetricEventData(string event_name, string primary_type, Dictionary<string, string> additional_data)
		: this(event_name, primary_type, null, null, additional_data)
	{
	}

	/// <summary>
	/// The float widens to a double, so ValueToString can show digits past the float's precision:
	/// 0.1f widens to slightly more than 0.1.
	/// </summary>
	public MetricEventData(string event_name, string primary_type, Dictionary<string, string> additional_data, float value)
		: this(event_name, primary_type, null, null, additional_data)
	{
		ValueDouble = value;
	}

	public MetricEventData(string metric_type_base, string category, string subcategory, Dictionary<string, string> flag_fields)
		: this(metric_type_base, category, subcategory, null, flag_fields)
	{
	}

	/// <summary>
	/// The enum names become the strings: Variables with ABTest gives EventName "ABTest" and
	/// PrimaryType "Variables".
	/// </summary>
	public MetricEventData(MetricEventCategory category, MetricEventType type, Dictionary<string, string> additional_data)
		: this(type.ToString(), category.ToString(), null, null, additional_data)
	{
	}

	public MetricEventData(string event_name, string primary_type, string secondary_type, string tertiary_type, Dictionary<string, string> additional_data)
	{
		// Turning nulls into empty strings means an event built with a null type equals one built
		// with an empty type.
		EventName = event_name ?? string.Empty;
		PrimaryType = primary_type ?? string.Empty;
		SecondaryType = secondary_type ?? string.Empty;
		TertiaryType = tertiary_type ?? string.Empty;
		AdditionalData = new Dictionary<string, object>();
		if (additional_data != null)
		{
			foreach (var pair in additional_data)
			{
				AdditionalData[pair.Key] = pair.Value;
			}
		}
	}

	public override bool Equals(object obj)
	{
		var other = obj as MetricEventData;
		return other != null && EventName == other.EventName && PrimaryType == other.PrimaryType
			&& SecondaryType == other.SecondaryType && TertiaryType == other.TertiaryType;
	}

	/// <summary>
	/// Uses the same four fields as Equals, so equal events hash alike and can key a set or
	/// dictionary.
	/// </summary>
	public override int GetHashCode()
	{
		return HashCode.Combine(EventName, PrimaryType, SecondaryType, TertiaryType);
	}
}
