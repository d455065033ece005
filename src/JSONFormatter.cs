/*
 * Reformats JSON text one character at a time, tracking the nesting depth and whether it is inside
 * a quoted string, so that text inside quotes is copied as it is.
 */
using System.Text;

/// <summary>
/// Lays JSON text out one value per line, each level indented by the given text; strings are kept as they are.
/// </summary>
public static class JSONFormatter
{
	public static string format(string json, string indent)
	{
		if (string.IsNullOrEmpty(json))
		{
			return string.Empty;
		}
		StringBuilder builder = new StringBuilder();
		int depth = 0;
		bool in_string = false;
		for (int index = 0; index < json.Length; ++index)
		{
			char c = json[index];
			if (in_string)
			{
				builder.Append(c);
				// The escaped character is copied with its backslash and skipped, so an escaped
				// quote does not end the string.
				if (c == '\\' && index + 1 < json.Length)
				{
					builder.Append(json[++index]);
				}
				in_string = c != '"';
				continue;
			}
			switch (c)
			{
				case '"':
					in_string = true;
					builder.Append(c);
					break;
				case '{':
				case '[':
					// Inserting at the end with a count appends the indent depth times; for
					// example, depth 2 with "  " gives four spaces.
					builder.Append(c).Append('\n').Insert(builder.Length, indent, ++depth);
					break;
				case '}':
				case ']':
					builder.Append('\n').Insert(builder.Length, indent, --depth).Append(c);
					break;
				case ',':
					builder.Append(c).Append('\n').Insert(builder.Length, indent, depth);
					break;
				case ':':
					builder.Append(": ");
					break;
				default:
					// Whitespace outside strings is dropped, so the layout of the input never
					// reaches the output.
					if (!char.IsWhiteSpace(c))
					{
						builder.Append(c);
					}
					break;
			}
		}
		return builder.ToString();
	}
}
