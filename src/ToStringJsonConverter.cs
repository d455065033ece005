using System;
using Newtonsoft.Json;

/// <summary>
/// Writes a value as its ToString() text (put on a field with [JsonConverter(typeof(ToStringJsonConverter))]).
/// </summary>
public class ToStringJsonConverter : JsonConverter
{
	public override bool CanRead
	{
		get { return false; }
	}

	public override bool CanConvert(Type object_type)
	{
		return true;
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		writer.WriteValue(value.ToString());
	}

	public override object ReadJson(JsonReader reader, Type object_type, object existing_value, JsonSerializer serializer)
	{
		throw new NotSupportedException();
	}
}
