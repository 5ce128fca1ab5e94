using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.Environment.Map
{
	/// <summary>
	/// A piece of the level as tall as Height, with the objects placed in it; the loader picks chunks by difficulty.
	/// </summary>
	public class Chunk
	{
		public GameDifficulty Difficulty { get; private set; }

		public float Height { get; private set; }

		public List<ChunkObject> Objects { get; private set; }

		public Chunk(XmlElement element)
		{
			Difficulty = PlayerConfigUtils.StringToGameDifficulty(element.GetAttribute("difficulty"));
			Height = float.Parse(element.GetAttribute("height"), CultureInfo.InvariantCulture);
			Objects = new List<ChunkObject>();
			foreach (XmlElement obj in element.GetElementsByTagName("object"))
				Objects.Add(new ChunkObject(obj));
		}

		/// <summary>
		/// The chunks of a data file: &lt;chunks&gt; holding &lt;chunk difficulty height&gt; elements, each holding
		/// &lt;object prefab x y rotation&gt; elements with their &lt;property name value/&gt;s.
		/// </summary>
		public static List<Chunk> Read(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			List<Chunk> chunks = new List<Chunk>();
			foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("chunk"))
				chunks.Add(new Chunk(element));
			return chunks;
		}
	}
}
