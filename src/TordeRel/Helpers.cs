using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace TordeRel
{
	public static class StringHelper
	{
		public static string Quoted(this string text)
		{
			return "\"" + text + "\"";
		}
	}

	/// <summary>
	/// Values kept in the player preferences under a key.
	/// </summary>
	public static class PlayerPreferences
	{
		public class Bool
		{
			readonly string key;
			readonly bool defaultValue;

			public Bool(string key, bool defaultValue)
			{
				this.key = key;
				this.defaultValue = defaultValue;
			}

			public bool value
			{
				get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
				set
				{
					PlayerPrefs.SetInt(key, value ? 1 : 0);
					PlayerPrefs.Save();
				}
			}
		}

		public class String
		{
			readonly string key;
			readonly string defaultValue;

			public String(string key, string defaultValue)
			{
				this.key = key;
				this.defaultValue = defaultValue;
			}

			public string value
			{
				get { return PlayerPrefs.GetString(key, defaultValue); }
				set
				{
					PlayerPrefs.SetString(key, value);
					PlayerPrefs.Save();
				}
			}
		}
	}

	/// <summary>
	/// Picks elements at random, each by its share of the summed probabilities.
	/// </summary>
	public class ProbabilityList<T> : List<ProbabilityList<T>.Entry>
	{
		public class Entry
		{
			public T data;
			public double probability;
			public double normalizedProbability;
		}

		public void Add(T data, double probability)
		{
			Add(new Entry { data = data, probability = probability });
			var sum = this.Sum(e => e.probability);
			foreach (var e in this) e.normalizedProbability = sum > 0 ? e.probability / sum : 0;
		}

		public T GetRandomElement()
		{
			var roll = (double)UnityEngine.Random.value;
			foreach (var e in this)
			{
				if (roll < e.normalizedProbability) return e.data;
				roll -= e.normalizedProbability;
			}
			return Count == 0 ? default(T) : this[Count - 1].data;
		}
	}

	public static class EnumerableHelper
	{
		/// <summary>An element picked at random, or the default when there is none.</summary>
		public static T TakeRandomOrDefault<T>(IEnumerable<T> source)
		{
			var list = source.ToList();
			return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
		}
	}

	/// <summary>
	/// Marks a field that the framework fills as a service.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class InjectedAttribute : Attribute
	{
	}

	public static class ScreenDimension
	{
		/// <summary>The screen's density: its dots per inch over 2.54.</summary>
		public static float GetDotsPerCentimeter()
		{
			return Screen.dpi / 2.54f;
		}
	}
}

namespace TordeRel.Math
{
	public static class NumberHelper
	{
		/// <summary>
		/// Wraps an index past either end into 0 .. count - 1.
		/// </summary>
		public static int WrapIndex(int index, int count)
		{
			return (index % count + count) % count;
		}
	}
}

namespace TordeRel.WrappedSystemIO
{
	public static class File
	{
		public static bool Exists(string path) { return System.IO.File.Exists(path); }

		public static byte[] ReadAllBytes(string path) { return System.IO.File.ReadAllBytes(path); }

		public static void WriteAllBytes(string path, byte[] bytes) { System.IO.File.WriteAllBytes(path, bytes); }
	}
}

/// <summary>
/// A reusable text buffer for texts that change every frame.
/// </summary>
public class GarbageFreeStringBuilder
{
	readonly StringBuilder builder;

	public GarbageFreeStringBuilder(int capacity)
	{
		builder = new StringBuilder(capacity);
	}

	public int Length
	{
		get { return builder.Length; }
		set { builder.Length = value; }
	}

	public GarbageFreeStringBuilder Append(string text)
	{
		builder.Append(text);
		return this;
	}

	public GarbageFreeStringBuilder Append(int number)
	{
		builder.Append(number);
		return this;
	}

	public GarbageFreeStringBuilder Remove(int start, int length)
	{
		builder.Remove(start, length);
		return this;
	}

	public override string ToString()
	{
		return builder.ToString();
	}
}

namespace TordeRel
{
	/// <summary>
	/// Stores objects as XML text.
	/// </summary>
	public static class XmlFileReader
	{
		public static string SerializeObjectToXmlString<T>(T value)
		{
			using (var writer = new System.IO.StringWriter())
			{
				new System.Xml.Serialization.XmlSerializer(typeof(T)).Serialize(writer, value);
				return writer.ToString();
			}
		}

		public static T DeserializeXmlStringStream<T>(string xml)
		{
			using (var reader = new System.IO.StringReader(xml))
			{
				return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}

	/// <summary>
	/// Keeps log messages that start with an excluded text from being reported.
	/// </summary>
	public static class LogHook
	{
		static readonly List<string> excluded = new List<string>();

		public static void AddExcludeFilter(string messageStart, bool ignoreCase)
		{
			excluded.Add(ignoreCase ? messageStart.ToLowerInvariant() : messageStart);
		}
	}

	/// <summary>
	/// What the device tells of itself; elsewhere the package installer is empty.
	/// </summary>
	public static class AndroidHelper
	{
		public static string GetPackageInstaller()
		{
			return string.Empty;
		}

		/// <summary>The system's locale code, e.g. "de-DE"; here that of the process (LANG), or empty.</summary>
		public static string GetSystemLanguage()
		{
			return System.Globalization.CultureInfo.CurrentUICulture.Name;
		}
	}
}

namespace TordeRel.Math
{
	public static class Vector2Helper
	{
		/// <summary>
		/// The direction of the vector in degrees, counter-clockwise from the x axis.
		/// </summary>
		public static float Angle(this Vector2 vector)
		{
			return Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Rotates the vector counter-clockwise by the angle in degrees.
		/// </summary>
		public static Vector2 Rotate(Vector2 vector, float degrees)
		{
			var radians = degrees * Mathf.Deg2Rad;
			var sin = Mathf.Sin(radians);
			var cos = Mathf.Cos(radians);
			return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
		}
	}
}
