// Stand-in for the Unity engine: the reader of asset folders (Resources and asset bundles). One JSON file per
// asset: "$type" names the class, the other properties its fields (inherited and private included); a reference
// to another asset is {"$asset": "Folder/Name"}; art that does not ship becomes a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal sealed class AssetFolder
	{
		static readonly Dictionary<string, AssetFolder> folders = new Dictionary<string, AssetFolder>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly JsonDocumentOptions jsonOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
		readonly string root;
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		AssetFolder(string root) { this.root = root; }

		internal static AssetFolder Resources { get { return Get(Path.Combine(AppContext.BaseDirectory, "Resources")); } }

		internal static AssetFolder Get(string root)
		{
			root = Path.GetFullPath(root);
			if (!folders.TryGetValue(root, out AssetFolder folder)) folders[root] = folder = new AssetFolder(root);
			return folder;
		}

		static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }

		internal Object Load(string path, Type wanted)
		{
			path = Normalize(path);
			bool asText = wanted == typeof(TextAsset);
			string key = asText ? path + "#text" : path;
			// The first load fixes the one object kept for a path, so asking again for another
			// type gives null, whereas Unity's Resources.Load also finds sub-assets of the asked
			// type at that path.
			if (loaded.TryGetValue(key, out Object found)) return wanted.IsInstanceOfType(found) ? found : null;
			string file = Path.Combine(root, path);
			Object asset = null;
			// Where Unity's Resources.Load gives null for a path with no asset, a type that IsArt
			// accepts gets a blank placeholder named after the file, and it is cached like an
			// asset that was read.
			if (File.Exists(file + ".json")) asset = asText ? Text(path, file + ".json") : Read(path, file + ".json");
			else if (File.Exists(file + ".txt")) asset = Text(path, file + ".txt");
			else if (IsArt(wanted)) asset = Placeholder(wanted, Path.GetFileName(path));
			if (asset == null) return null;
			loaded[key] = asset;
			return wanted.IsInstanceOfType(asset) ? asset : null;
		}

		internal List<Object> LoadAll(string folder, Type wanted)
		{
			var result = new List<Object>();
			string dir = Path.Combine(root, Normalize(folder));
			if (!Directory.Exists(dir)) return result;
			var files = new List<string>(Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				string ext = Path.GetExtension(file);
				// Only .json and .txt files are read here, so art that does not ship never shows
				// up in LoadAll, not even as a placeholder, unlike the art that Unity's
				// Resources.LoadAll returns.
				if (ext != ".json" && ext != ".txt") continue;
				string relative = Path.GetRelativePath(root, file);
				Object asset = Load(relative.Substring(0, relative.Length - ext.Length), ext == ".txt" ? typeof(TextAsset) : wanted);
				if (asset != null && wanted.IsInstanceOfType(asset)) result.Add(asset);
			}
			return result;
		}

		static TextAsset Text(string path, string file)
		{
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		Object Read(string path, string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), jsonOptions))
			{
				JsonElement json = doc.RootElement;
				Type type = FindType(json.GetProperty("$type").GetString());
				Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateBlank(type) : Placeholder(type, null);
				asset.name = Path.GetFileName(path);
				loaded[path] = asset;
				Fill(asset, json);
				FillDefaults(asset, 0);
				if (asset is ScriptableObject so) so.SendCreated();
				return asset;
			}
		}

		static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type type)) return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if ((type = assembly.GetType(name)) != null) break;
			if (type == null) throw new InvalidDataException("Asset type not found: " + name);
			return types[name] = type;
		}

		static bool IsArt(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(ScriptableObject).IsAssignableFrom(t)
				&& !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(TextAsset);
		}

		internal static Object Placeholder(Type t, string name)
		{
			Object blank;
			try { blank = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { blank = (Object)RuntimeHelpers.GetUninitializedObject(t); }
			if (name != null) blank.name = name;
			return blank;
		}

		void Fill(object target, JsonElement json)
		{
			foreach (JsonProperty property in json.EnumerateObject())
			{
				if (property.Name == "$type") continue;
				FieldInfo field = FindField(target.GetType(), property.Name);
				if (field != null) field.SetValue(target, Convert(property.Value, field.FieldType));
				else if (property.Name == "name" && target is Object o) o.name = property.Value.GetString();
			}
		}

		/// <summary>
		/// As the engine's serializer does, a serialized field the file leaves out holds an empty
		/// string, an empty list or array, or a new instance of its serializable class, never null.
		/// </summary>
		static void FillDefaults(object target, int depth)
		{
			// Fields of classes nested more than seven levels below the asset keep their nulls, a
			// shallower limit than the ten levels at which Unity's serializer stops.
			if (depth > 7) return;
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(target);
					if (value == null)
					{
						if (ft == typeof(string)) value = "";
						else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
						else if (IsSerializableClass(ft)) value = Activator.CreateInstance(ft, true);
						else continue;
						f.SetValue(target, value);
					}
					if (IsSerializableClass(ft)) FillDefaults(value, depth + 1);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Namespace != null && !t.Namespace.StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(name, flags) ?? t.GetField("<" + name + ">k__BackingField", flags);
				if (f != null) return f;
			}
			return null;
		}

		object Convert(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(char)) return e.GetString()[0];
			if (t == typeof(float) || t == typeof(double)) return System.Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(e.GetDecimal(), t, CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				Type element = t.GetElementType();
				var array = Array.CreateInstance(element, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Convert(item, element), i++);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0]));
				return list;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var dictionary = (IDictionary)Activator.CreateInstance(t);
				Type[] args = t.GetGenericArguments();
				foreach (JsonProperty item in e.EnumerateObject())
					dictionary[Key(item.Name, args[0])] = Convert(item.Value, args[1]);
				return dictionary;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$asset", out JsonElement reference))
				{
					string path = reference.GetString();
					return (File.Exists(Path.Combine(root, path + ".json")) ? this : Resources).Load(path, t);
				}
				return IsArt(t) ? Placeholder(t, e.ValueKind == JsonValueKind.String ? e.GetString() : null) : null;
			}
			Type actual = e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$type", out JsonElement typeName) ? FindType(typeName.GetString()) : t;
			object value;
			try { value = Activator.CreateInstance(actual, true); }
			catch (MissingMethodException) { value = RuntimeHelpers.GetUninitializedObject(actual); }
			Fill(value, e);
			return value;
		}

		static object Key(string text, Type t)
		{
			if (t == typeof(string)) return text;
			if (t.IsEnum) return Enum.Parse(t, text, true);
			return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
		}
	}
}
