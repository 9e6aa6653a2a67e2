using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace RamaRun.Pattern
{
	/// <summary>
	/// The XML pattern sets (PatternManager.xmlData), one group per PatternType. The live game uses
	/// the Summon group (index 5) for the boss's minion columns. Position z is stored x1000.
	/// </summary>
	[XmlRoot("PatternCollector")]
	public class PatternCollector
	{
		public enum PatternType
		{
			Easy,
			Medium,
			Hard,
			Relief,
			Summon,
			Coins
		}

		public enum PatternObjectType
		{
			Enemy,
			Coin,
			Companion,
			Obstacle
		}

		public class ObjectData
		{
			public PatternObjectType type;
			public Vector3 position;
			public Vector3 rotation;
		}

		public class PatternData
		{
			public List<ObjectData> objectData = new List<ObjectData>();
		}

		public class Pattern
		{
			public PatternType patternType;
			public List<PatternData> patternData = new List<PatternData>();
		}

		public List<Pattern> patterns = new List<Pattern>();

		public static T DeserializeTextAsset<T>(TextAsset textAsset)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StringReader reader = new StringReader(textAsset.text))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
	}
}
