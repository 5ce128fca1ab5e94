using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Environment.Map
{
	/// <summary>
	/// One object of a chunk: the name of its prefab, its place in the chunk and the properties that its
	/// PropertySetters read, all as text.
	/// </summary>
	public class ChunkObject
	{
		private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

		public string Prefab { get; private set; }

		/// <summary>
		/// From the chunk's bottom centre.
		/// </summary>
		public Vector2 Position { get; private set; }

		/// <summary>
		/// Degrees around z; 0 when the data leaves it out.
		/// </summary>
		public float Rotation { get; private set; }

		public ChunkObject(XmlElement element)
		{
			Prefab = element.GetAttribute("prefab");
			Position = new Vector2(float.Parse(element.GetAttribute("x"), CultureInfo.InvariantCulture),
				float.Parse(element.GetAttribute("y"), CultureInfo.InvariantCulture));
			if (element.HasAttribute("rotation"))
				Rotation = float.Parse(element.GetAttribute("rotation"), CultureInfo.InvariantCulture);
			foreach (XmlElement property in element.GetElementsByTagName("property"))
				properties[property.GetAttribute("name")] = property.GetAttribute("value");
		}

		/// <summary>
		/// A property the setter cannot do without.
		/// </summary>
		public string GetProperty(string name)
		{
			return properties[name];
		}

		public bool TryGetProperty(string name, out string value)
		{
			return properties.TryGetValue(name, out value);
		}
	}
}
