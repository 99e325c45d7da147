// Stand-in for the socket.io plug-in's JSONObject (the plug-in can't be had here); it holds real JSON text.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	private readonly string json;

	public JSONObject(Dictionary<string, string> dic)
	{
		json = Write(writer =>
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, string> pair in dic)
			{
				writer.WriteString(pair.Key, pair.Value);
			}
			writer.WriteEndObject();
		});
	}

	// Parses the text (throws when it is not JSON) and keeps it in compact form, as the plug-in prints it.
	internal JSONObject(string text)
	{
		using (JsonDocument document = JsonDocument.Parse(text))
		{
			json = Write(writer => document.RootElement.WriteTo(writer));
		}
	}

	public override string ToString()
	{
		return json;
	}

	private static string Write(System.Action<Utf8JsonWriter> write)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				write(writer);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}
}
