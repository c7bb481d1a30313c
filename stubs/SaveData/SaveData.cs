// Stands in for the outside SaveData library that the game saves its records with (namespace
// DataUseful). Records are kept by key as JSON (public fields included) in one file, SaveData.json,
// in the folder named by the environment variable YANDERE_SAVE_DIR, or else in "save" under the
// current directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DataUseful
{
	public static class SaveData
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static Dictionary<string, JsonNode> records;	// read from the file on first use

		static string FilePath()
		{
			string dir = Environment.GetEnvironmentVariable("YANDERE_SAVE_DIR");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
			return Path.Combine(dir, "SaveData.json");
		}

		static Dictionary<string, JsonNode> Records()
		{
			if (records == null)
			{
				string path = FilePath();
				records = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonNode>>(File.ReadAllText(path)) : new Dictionary<string, JsonNode>();
			}
			return records;
		}

		// The stored record under key as a new object, or defaultValue when there is none.
		public static T GetClass<T>(string key, T defaultValue)
		{
			JsonNode node;
			if (!Records().TryGetValue(key, out node) || node == null) return defaultValue;
			return node.Deserialize<T>(options);
		}

		// Keeps a copy of the record as it is now; Save writes it to the file.
		public static void SetClass<T>(string key, T value)
		{
			Records()[key] = JsonSerializer.SerializeToNode(value, options);
		}

		public static void Save()
		{
			string path = FilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(Records(), options));
		}
	}
}
