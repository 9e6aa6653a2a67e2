using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The run's obstacle patterns. Each pattern is a small bitmap of lanes: one character per object
/// (see PatternObjectType), five lanes across (x -2..2), rows from the far end (top) down to the
/// start of the pattern. They are read from a text resource:
///
///   pattern &lt;hex id&gt; &lt;difficulty&gt; &lt;direction&gt; &lt;length&gt;
///   ..c..
///   M...M
///
/// Lists handed out are sorted by length (the queueing code stops at the first pattern too long).
/// </summary>
public class BitmapPatternLoader : MonoBehaviour {

	public enum PatternDificulity {
		None,
		VE,
		E,
		M,
		H,
		VH,
		R
	}

	/// <summary>
	/// The side a pattern leaves free at its end. None (the default) puts no constraint on the next
	/// pattern.
	/// </summary>
	public enum PatternDirection {
		None,
		L,
		LC,
		C,
		RC,
		R
	}

	public enum PatternObjectType {
		Minion,
		MinionStatic,
		MinionBackward,
		Coin,
		Obstacle,
		SpiritOrb,
		Pickup,
		Warrior
	}

	/// <summary>
	/// A struct: the map manager uses its last pattern before any has been queued.
	/// </summary>
	public struct Pattern {
		public struct ObjectData {
			public PatternObjectType type;
			/// <summary>
			/// Offset from the pattern's spawn point.
			/// </summary>
			public Vector3 position;
			public Vector3 rotation;
		}

		public string ID;
		public int length;
		public PatternDificulity dificulity;
		public PatternDirection direction;
		public List<ObjectData> objectDatas;
	}

	public const string PATH_PATTERN_RESOURCE = "Patterns/bitmap_patterns";
	private const int PARAM_LANE_OFFSET = 2;
	private const string PARAM_SYMBOLS = "MSBcOoPW";

	public static BitmapPatternLoader instance;

	public bool isFinishInit;

	private List<Pattern> _patterns = new List<Pattern>();

	void Awake() {
		instance = this;
		TextAsset data = Resources.Load<TextAsset>(PATH_PATTERN_RESOURCE);
		if (data == null) {
			Debug.LogError("BitmapPatternLoader: missing resource " + PATH_PATTERN_RESOURCE);
		} else {
			Load(data.text);
		}
		isFinishInit = true;
	}

	void Load(string text) {
		_patterns.Clear();
		List<string> rows = new List<string>();
		Pattern current = new Pattern();
		bool isReading = false;
		foreach (string rawLine in text.Split('\n')) {
			string line = rawLine.Trim();
			if (line.Length == 0 || line.StartsWith("#")) {
				continue;
			}
			if (line.StartsWith("pattern ")) {
				if (isReading) {
					_patterns.Add(Build(current, rows));
				}
				string[] header = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				current = new Pattern {
					ID = header[1],
					dificulity = (PatternDificulity)Enum.Parse(typeof(PatternDificulity), header[2]),
					direction = (PatternDirection)Enum.Parse(typeof(PatternDirection), header[3]),
					length = int.Parse(header[4], CultureInfo.InvariantCulture)
				};
				rows.Clear();
				isReading = true;
			} else if (isReading) {
				rows.Add(line);
			}
		}
		if (isReading) {
			_patterns.Add(Build(current, rows));
		}
		_patterns.Sort((a, b) => a.length.CompareTo(b.length));
	}

	/// <summary>
	/// The rows are spread evenly over the pattern's length; the last row sits at its start.
	/// </summary>
	static Pattern Build(Pattern pattern, List<string> rows) {
		pattern.objectDatas = new List<Pattern.ObjectData>();
		float rowSpacing = rows.Count > 0 ? (float)pattern.length / rows.Count : 0f;
		for (int r = 0; r < rows.Count; r++) {
			float y = (rows.Count - 1 - r) * rowSpacing;
			for (int lane = 0; lane < rows[r].Length; lane++) {
				int symbol = PARAM_SYMBOLS.IndexOf(rows[r][lane]);
				if (symbol < 0) {
					continue;
				}
				pattern.objectDatas.Add(new Pattern.ObjectData {
					type = (PatternObjectType)symbol,
					position = new Vector3(lane - PARAM_LANE_OFFSET, y, 0f),
					rotation = Vector3.zero
				});
			}
		}
		return pattern;
	}

	/// <summary>
	/// The candidates that have patterns of this difficulty; all candidates when none has, so the
	/// result is never empty.
	/// </summary>
	public List<PatternDirection> GetPossibleDirections(PatternDificulity dificulity, PatternDirection[] candidates) {
		List<PatternDirection> result = new List<PatternDirection>();
		foreach (PatternDirection direction in candidates) {
			if (_patterns.Exists(p => p.dificulity == dificulity && p.direction == direction)) {
				result.Add(direction);
			}
		}
		if (result.Count == 0) {
			result.AddRange(candidates);
		}
		return result;
	}

	/// <summary>
	/// Patterns of the difficulty and direction, by length; falls back to the whole difficulty
	/// (direction None, or no pattern for the direction), then to every pattern.
	/// </summary>
	public List<Pattern> GetPatterns(PatternDificulity dificulity, PatternDirection direction) {
		List<Pattern> result = _patterns.FindAll(p => p.dificulity == dificulity && p.direction == direction);
		return result.Count > 0 ? result : GetPatterns(dificulity);
	}

	public List<Pattern> GetPatterns(PatternDificulity dificulity) {
		List<Pattern> result = _patterns.FindAll(p => p.dificulity == dificulity);
		return result.Count > 0 ? result : new List<Pattern>(_patterns);
	}

	/// <summary>
	/// The pattern whose hex ID is the code; throws for an unknown code.
	/// </summary>
	public Pattern GetPatterns(int hexCode) {
		foreach (Pattern pattern in _patterns) {
			int id;
			if (int.TryParse(pattern.ID, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out id) && id == hexCode) {
				return pattern;
			}
		}
		throw new KeyNotFoundException("No pattern with id " + hexCode.ToString("X"));
	}
}
