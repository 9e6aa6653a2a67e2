/*
 * Loads quest definitions from a JSON text asset into a dictionary keyed by quest ID. It keeps a
 * saved record for each quest (slot index, begin and end timestamps, progress string) and stores
 * all of them as one JSON string in prefs. Up to three quests are active at once, one per term
 * slot. Start must parse the definitions before Load, because Load builds default progress from
 * them. Game events enter through UpdatingProgress, which forwards them to the active quests and
 * saves. CheckNotification refills empty slots and toggles the heart bar notification sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestManager : GarnoviaMonoBehaviour{

	/// <summary>
	/// Sizes _currentQuests; slots are indexed by QuestTerm cast to int, so Short, Medium and Long
	/// map to 0, 1 and 2.
	/// </summary>
	private const int PARAM_QUEST_AMOUNT = 3;

	public const string PARAM_PREF_KEY = "PREF_QUEST";
	const string MENU_SCENE_NAME = "MapScene";

	/// <summary>
	/// Load treats a stored string equal to this value as having no save and seeds fresh records.
	/// </summary>
	const string PARAM_PREF_DEFAULT_VALUE = "{}";

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static QuestManager instance;

	public TextAsset questJSONText;

	/// <summary>
	/// One active quest per term slot; null marks an empty slot that CheckNotification can refill.
	/// </summary>
	Quest[] _currentQuests;
	Prerequisite _prerequisite;
	/// <summary>
	/// Filled by LoadJSONData with Dictionary.Add, so two rows with the same quest ID throw while
	/// parsing.
	/// </summary>
	Dictionary<string, QuestData> _questDatabase;

	/// <summary>
	/// After Load, holds a record for every ID in _questDatabase; stale IDs from older saves are
	/// kept too and written back by Save.
	/// </summary>
	Dictionary<string, SavedQuestData> _savedQuestDatas;

	/// <summary>
	/// Any (-1) is only a filter wildcard for GetFilteredQuest; the other values double as slot
	/// indexes, so Any must never reach _currentQuests.
	/// </summary>
	public enum QuestTerm{
		Any = -1,
		
		Short,
		Medium,
		Long
	}


	/// <summary>
	/// Selects the concrete Quest subclass in ConvertToQuest; None, or any unlisted value, yields a
	/// null quest.
	/// </summary>
	public enum QuestType{
		None = 0,

		ReachingMultipleValue = 1,
		ReachingValue = 2,
		StackUpValue = 3

	};

	/// <summary>
	/// One parsed row of the quest JSON; the KEY_ constants are the field names read by
	/// LoadJSONData.
	/// </summary>
	public class QuestData{
		public const string KEY_QUEST_ID 					= "questid"; 
		public const string KEY_TYPE 						= "type"; 
		public const string KEY_SENDER 						= "sender"; 
		public const string KEY_ACTION	 					= "action"; 
		public const string KEY_RECEIVER 					= "receiver"; 
		public const string KEY_ATTRIBUTE 					= "attribute"; 

		/// <summary>
		/// A cell holding only this dash means "no value" and leaves the prerequisite field at its
		/// default.
		/// </summary>
		public const string KEY_DASH 						= "-"; 
		public const string KEY_P_ENTITY					= "prerequisiteentity"; 
		public const string KEY_P_ATTRIBUTE					= "prerequisiteattribute"; 
		public const string KEY_P_COMPARISON				= "prerequisitecomparison"; 
		public const string KEY_P_VALUE						= "prerequisitevalue"; 
		 
		public const string KEY_IS_REPEATABLE				= "isrepeatable"; 
		public const string KEY_REWARD_TYPE					= "rewardtype"; 
		public const string KEY_REWARD_AMOUNT				= "rewardamount"; 
		public const string KEY_TERM 						= "term";

		public const string KEY_ZONE 						= "zone";
		public const string KEY_MINFRONTWARRIOR 			= "minimum_front_warriors";
		public const string KEY_MAXFRONTWARRIOR 			= "maximum_front_warriors";
		public const string KEY_MINBACKWARRIOR 				= "minimum_back_warriors";
		public const string KEY_MAXBACKWARRIOR 				= "maximum_back_warriors";
		public const string KEY_TEAM_ATTACKPOWER 			= "team_attack_power";
		public const string KEY_WORLD 						= "world";
		public const string KEY_HERO_TYPE 					= "hero_type";
		public const string KEY_FRONTWARRIOR 				= "front_warrior";
		public const string KEY_BACKWARRIOR 				= "back_warrios";
		public const string KEY_STAR						= "star";
		public const string KEY_LEVEL 						= "level";
		public const string KEY_ELEMENT 					= "element";

		public string questID;
		public bool isRepeatable;
		public int rewardAmount;
		public QuestType type;
		public QuestTerm term;
		public Prerequisite[] prerequisites;
		public Quest.QAction action;
		public EntityType sender;
		public EntityType reciever;
		
		public Quest.QRewardType rewardType;

		public QuestDataAttribute questDataAttribute;
	}


	/// <summary>
	/// Serves both as a requirement pattern and as an observed team. Equals is asymmetric: only the
	/// fields set on the instance it is called on are checked.
	/// </summary>
	public class QuestDataAttribute{
		/// <summary>
		/// Zero or None fields act as wildcards when this is the pattern side of Equals.
		/// </summary>
		public class WarriorAttribute{
			public int level;
			public int star;
			public Element element;
			public WarriorType type = WarriorType.None;

			public WarriorAttribute(){}

			/// <summary>
			/// True when no field is set; such a pattern slot matches any warrior.
			/// </summary>
			public bool IsBlank(){
				return level.Equals(0) && star.Equals(0) && element.Equals(Element.None) && type.Equals(WarriorType.None);
			}

			public string GetString(){
				return "Level: " + level + "\nStar: " + star + "\nElement: " + element + "\nType: " + type;
			}

			/// <summary>
			/// Only set fields of this object are compared. Example: a pattern with star 3 and
			/// every other field unset equals a warrior of any level, element or type, as long as
			/// its star is 3.
			/// </summary>
			public override bool Equals (object other){
				bool isMatching = true;
				if (other is WarriorAttribute){ 
					var otherWarrior = other as WarriorAttribute;
					if (level != 0 && !level.Equals(otherWarrior.level)){ isMatching = false;}
					else if (star != 0 && !star.Equals(otherWarrior.star)){ isMatching = false;}
					else if (element != 0 && !element.Equals(otherWarrior.element)){ isMatching = false;}
					else if (type != WarriorType.None && !type.Equals(otherWarrior.type)){ isMatching = false;}
				}else{
					isMatching = false;
				}
				return isMatching;
			}
		}

		public int zone;
		public int minimumFrontWarriorAmount;
		public int maximumFrontWarriorAmount;
		public int minimumBackWarriorAmount;
		public int maximumBackWarriorAmount;
		public int teamAttackPower;
		public int value;
		
		/// <summary>
		/// The current counts are read from the observed side and checked against the min and max
		/// bounds on the pattern side.
		/// </summary>
		public int currentFrontWarriorAmount;
		public int currentBackWarriorAmount;

		public WorldData world = WorldData.None;
		public MainCharacterType heroType = MainCharacterType.None;

		/// <summary>
		/// Both arrays have five slots. LoadJSONData writes into them by index, so a JSON warrior
		/// array with more than five entries runs past the end.
		/// </summary>
		public WarriorAttribute[] frontWarriors = {new WarriorAttribute(), new WarriorAttribute(),new WarriorAttribute(), new WarriorAttribute(), new WarriorAttribute()};
		public WarriorAttribute[] backWarriors = {new WarriorAttribute(), new WarriorAttribute(),new WarriorAttribute(), new WarriorAttribute(), new WarriorAttribute()};

		public QuestDataAttribute(){}

		/// <summary>
		/// Builds readable text with each warrior slot prefixed by its index.
		/// </summary>
		public string GetString(){
			System.Text.StringBuilder frontNote = new System.Text.StringBuilder("\n");
			for (int i=0; i<frontWarriors.Length; i++){
				var fre = frontWarriors[i];
				frontNote.Append("\n" + i + fre.GetString());
			}
			System.Text.StringBuilder backNote = new System.Text.StringBuilder("\n");
			for (int i=0; i<backWarriors.Length; i++){
				var ware = backWarriors[i];
				backNote.Append("\n" + i + ware.GetString());
			}

			return "Zone: " + zone + 
				   "\nMinFront: " + minimumFrontWarriorAmount + 
				   "\nMinBack: " + minimumBackWarriorAmount + 
				   "\nMaxFront: " + maximumFrontWarriorAmount +
				   "\nMaxBack: " + maximumBackWarriorAmount +
				   "\nTeamATK: " + teamAttackPower + 
				   "\nValue: " + value + 
				   "\nWorld: " + world + 
				   "\nHeroType: " +  heroType + 
				   "\nFrontWarrior: " + frontNote +
				   "\nBackWarrior: " + backNote;
		}

		/// <summary>
		/// Checks zone, attack power, world and hero type only when they are set on this pattern.
		/// It then counts the non-blank pattern slots. If a hero type is set and all four bounds
		/// are zero, the result depends only on this pattern having at least one non-blank front
		/// slot and one non-blank back slot. Otherwise the bounds are checked against the other
		/// object's current counts, and both warrior arrays must match through CompareWarrior.
		/// </summary>
		public override bool Equals (object other){
			bool isMatching = true;
			if (other is QuestDataAttribute){ 
				var otherAtt = other as QuestDataAttribute;

				if (zone != 0 && !zone.Equals(otherAtt.zone)) { return false;}
				if (teamAttackPower != 0 && !teamAttackPower.Equals(otherAtt.teamAttackPower)) { return false;}
				if (world != WorldData.None && !world.Equals(otherAtt.world)) { return false;}
				if (heroType != MainCharacterType.None && !heroType.Equals(otherAtt.heroType)) { return false;}

				int frontLength = 0;
				int backLength = 0;

				for (int i=0; i<frontWarriors.Length; i++){
					if (!frontWarriors[i].IsBlank()){
						frontLength ++;
					}
				}

				for (int i=0; i<backWarriors.Length; i++){
					if (!backWarriors[i].IsBlank()){
						backLength ++;
					}
				}

				if (heroType != MainCharacterType.None && 
				    minimumFrontWarriorAmount == 0 && maximumFrontWarriorAmount == 0 && 
				    minimumBackWarriorAmount == 0 && maximumBackWarriorAmount == 0){
					isMatching = (frontLength > 0 && backLength > 0);
				}else{
					// Example: minimum front 2, maximum front 0 (unset). A current count of 1
					// returns false here; a count of 3 passes, because the zero maximum is
					// skipped.
					if (minimumFrontWarriorAmount != 0 && !(otherAtt.currentFrontWarriorAmount >= minimumFrontWarriorAmount ) ) { return false;}
					if (maximumFrontWarriorAmount != 0 && !(otherAtt.currentFrontWarriorAmount <= maximumFrontWarriorAmount ) ) { return false;}
					if (minimumBackWarriorAmount != 0 && !(otherAtt.currentBackWarriorAmount >= minimumBackWarriorAmount ) ) { return false;}
					if (maximumBackWarriorAmount != 0 && !(otherAtt.currentBackWarriorAmount <= maximumBackWarriorAmount ) ) { return false;}
					if (frontLength >= 0 && !CompareWarrior(frontWarriors, otherAtt.frontWarriors)) { return false;}
					if (backLength >= 0 && !CompareWarrior(backWarriors, otherAtt.backWarriors)) { return false;}
				}
			}else{
				isMatching = false;
			}

			return isMatching;
		}

		/// <summary>
		/// Matches warriors as a multiset. It takes the first source pattern, finds the first
		/// target that pattern Equals, removes both and recurses on the rest. Matching is greedy
		/// with no backtracking, so source order decides which targets are taken.
		/// </summary>
		bool CompareWarrior(IList<WarriorAttribute> source, IList<WarriorAttribute> target){
			// Unequal counts fail at once. Both five-slot arrays start equal, and each step
			// removes one entry from each side.
			if (!target.Count.Equals(source.Count)){
				return false;
			}
			// Base case: after five successful removals both lists are empty and the match
			// succeeds.
			if (target.Count.Equals(0)){
				if (source.Count.Equals(0)){
					return true;
				}
			}

			bool isFound = false;
			int foundIndex = 0;
			List<WarriorAttribute> sourceList = new List<WarriorAttribute>(source);
			List<WarriorAttribute> targetList = new List<WarriorAttribute>(target);

			for (int i=0; i<target.Count; i++){
				if (source[0].Equals(target[i])){
					isFound = true;
					foundIndex = i;
					break;
				}
			}
			if (isFound){
				targetList.RemoveAt(foundIndex);
				sourceList.RemoveAt(0);
				return CompareWarrior(sourceList, targetList);
			}else{
				return false;
			}
		}
	}


	/// <summary>
	/// Persisted state of one quest. Timestamps are UNIX seconds, and 0 means the time is not set.
	/// </summary>
	public class SavedQuestData{

		public const string KEY_ID = "ID";
		public const string KEY_INDEX = "INDEX";
		public const string KEY_BEGIN = "BEGIN";
		public const string KEY_END = "END";
		public const string KEY_PROGRESS = "PROGRESS";
		public const string KEY_CLAIM = "CLAIM";

		public string ID;
		public string progress;
		public int questIndex;
		public int beginTimestamp;
		public int endTimestamp;

		/// <summary>
		/// Record for a quest that has never run: neither begun nor finished.
		/// </summary>
		public SavedQuestData(string id, string defaultProgress){
			ID = id;

			questIndex = 0;
			beginTimestamp = 0;
			endTimestamp = 0;
			progress = defaultProgress;
		}

		/// <summary>
		/// Reads the same keys that ToDictionary writes; numeric fields are cast to int.
		/// </summary>
		public SavedQuestData(JSONObject jsonObject){

			ID = jsonObject[KEY_ID].Str;
			questIndex = (int) jsonObject[KEY_INDEX].Number;	

			progress = jsonObject[KEY_PROGRESS].Str;
			beginTimestamp = (int) jsonObject[KEY_BEGIN].Number;
			endTimestamp = (int) jsonObject[KEY_END].Number;									
		}

		/// <summary>
		/// Setting the begin time and clearing the end time makes IsBegun true and IsFinished
		/// false.
		/// </summary>
		public void StartQuest(int questIndex){
			this.questIndex = questIndex;
			this.beginTimestamp = UNIXTimestamp.GetUNIXTimestampInt(System.DateTime.UtcNow);
			this.endTimestamp = 0;
		}

		public void SetProgress(IQuestProgress questProgress){
			this.progress = questProgress.GetSaveProgressString();			
		}

		/// <summary>
		/// The begin time is kept, but a nonzero end time makes IsBegun false.
		/// </summary>
		public void EndQuest(){
			this.endTimestamp = UNIXTimestamp.GetUNIXTimestampInt(System.DateTime.UtcNow);
		}

		public bool IsFinished(){
			return endTimestamp > 0;
		}

		/// <summary>
		/// Begun means started and not yet ended; a finished quest is not begun.
		/// </summary>
		public bool IsBegun(){
			return beginTimestamp > 0 && endTimestamp == 0;
		}

		public Dictionary<string,object> ToDictionary(){
			var result = new Dictionary<string, object>();
			result[KEY_ID] = ID;
			result[KEY_INDEX] = questIndex;
			result[KEY_BEGIN] = beginTimestamp;
			result[KEY_END] = endTimestamp;
			result[KEY_PROGRESS] = progress;
			return result;
		}

		/// <summary>
		/// Serialized through ToDictionary, so it uses the same keys as the saved prefs.
		/// </summary>
		public override string ToString(){
			return MiniJSON.Json.Serialize(ToDictionary());
		}
	}

	void Awake(){
		// Assigned in Awake so that other components' Start methods can reach the instance.
		instance = this;
	}

	void Start(){
		// Order matters: Load builds default progress from _questDatabase, so LoadJSONData must
		// run first.
		_prerequisite = new Prerequisite();
		LoadJSONData();
		Load();
		Save();

	}

	/// <summary>
	/// Rereads the saved records but not the JSON definitions, so Start must already have run.
	/// </summary>
	public void Init(){
		Load();
		Save();
	}

	/// <summary>
	/// A quest qualifies when its term matches (unless Any is passed), all its prerequisites pass,
	/// it is not finished unless repeatable, and it is not currently begun. Candidates are fresh
	/// Quest objects built without saved progress.
	/// </summary>
	public List<Quest> GetFilteredQuest(QuestManager.QuestTerm term){
		List<Quest> results = new List<Quest>();

		foreach (var item in _questDatabase){
			if (!term.Equals(QuestManager.QuestTerm.Any)){
				if (!item.Value.term.Equals(term)) continue;
			}
			bool prerequisiteFailed = false;
			for (int i=0; i< item.Value.prerequisites.Length; i++ ){
				// The first failing prerequisite rejects the quest.
				if (!_prerequisite.CheckPrerequisite(_questDatabase[item.Key].prerequisites[i])){
					prerequisiteFailed = true;
					break;
				}
			}
			if (prerequisiteFailed){continue;}
			// Finished non-repeatable quests are excluded for good; repeatable ones come back.
			if (_savedQuestDatas.ContainsKey(item.Key) && _savedQuestDatas[item.Key].IsFinished() && !item.Value.isRepeatable){
				continue;
			}
			// Keeps a running quest from being drawn into a second slot. The indexer relies on
			// Load having created a record for every database ID.
			if (_savedQuestDatas[item.Key].IsBegun()){continue;}

			results.Add(ConvertToQuest(item.Value));
		}
		return results;
	}

	/// <summary>
	/// With saved data, progress is parsed from the saved string against the quest's target.
	/// Without it, progress starts fresh with the target taken from questDataAttribute.
	/// </summary>
	public Quest ConvertToQuest( QuestData questData, SavedQuestData savedQuestData = null){
		Quest quest = null;
		switch(questData.type){
			case QuestType.StackUpValue:
				quest
				= new StackUpValueQuest{
					property = new Quest.QuestProperty{
						ID = questData.questID,
						progress = savedQuestData == null ? new StackUpValueQuest.Progress(questData.questDataAttribute.value) : new StackUpValueQuest.Progress(savedQuestData.progress, questData.questDataAttribute.value),
						qRewardType = questData.rewardType,
						rewardAmount = questData.rewardAmount
					},
					targetSender = questData.sender,
					targetAction = questData.action,
					targetReceiver = questData.reciever
				};
				break;
			case QuestType.ReachingValue:
				quest
				= new ReachingValueQuest{
					property = new Quest.QuestProperty{
						ID = questData.questID,
						progress = savedQuestData == null ? new ReachingValueQuest.Progress(questData.questDataAttribute.value) : new ReachingValueQuest.Progress(savedQuestData.progress, questData.questDataAttribute.value),
						qRewardType = questData.rewardType,
						rewardAmount = questData.rewardAmount
					},
					targetSender = questData.sender,
					targetAction = questData.action,
					targetReceiver = questData.reciever
				};
				break;
			case QuestType.ReachingMultipleValue:
				quest
				= new ReachingMultipleValue{
					property = new Quest.QuestProperty{
						ID = questData.questID,
						progress = savedQuestData == null ? new ReachingMultipleValue.Progress(questData.questDataAttribute) : new ReachingMultipleValue.Progress(savedQuestData.progress, questData.questDataAttribute),
						qRewardType = questData.rewardType,
						rewardAmount = questData.rewardAmount
					},
					targetSender = questData.sender,
					targetAction = questData.action,
					targetReceiver = questData.reciever
				};
				break;
		}
		return quest;
	}

	/// <summary>
	/// Each array element becomes one QuestData. Scalar fields go through ParseObject. The
	/// attribute field is either a plain number (the target value) or an object of optional team
	/// requirements.
	/// </summary>
	void LoadJSONData(){
		JSONArray jsonArray = JSONArray.Parse(questJSONText.text);
		_questDatabase = new Dictionary<string, QuestData>();
		for (int i = 0; i < jsonArray.Length; i++){
			QuestData questData = new QuestData();
			// JSON string values print with their quotes, so quotes are stripped before the text
			// is used as an ID.
			questData.questID = jsonArray[i].Obj[QuestData.KEY_QUEST_ID].ToString().Replace("\"",string.Empty);
			questData.type = ParseObject(jsonArray[i].Obj[QuestData.KEY_TYPE], QuestType.None);
			questData.sender = ParseObject(jsonArray[i].Obj[QuestData.KEY_SENDER],EntityType.None);
			questData.action = ParseObject(jsonArray[i].Obj[QuestData.KEY_ACTION],Quest.QAction.None);
			questData.reciever = ParseObject(jsonArray[i].Obj[QuestData.KEY_RECEIVER],EntityType.None);
			// Only the exact text TRUE makes a quest repeatable; a missing or "Any" value falls
			// back to FALSE.
			questData.isRepeatable = ParseObject(jsonArray[i].Obj[QuestData.KEY_IS_REPEATABLE],"FALSE").Equals("TRUE");
			questData.rewardType = ParseObject(jsonArray[i].Obj[QuestData.KEY_REWARD_TYPE],Quest.QRewardType.Coin);
			questData.rewardAmount = ParseObject(jsonArray[i].Obj[QuestData.KEY_REWARD_AMOUNT].Number,0);
			questData.term = ParseObject(jsonArray[i].Obj[QuestData.KEY_TERM],QuestManager.QuestTerm.Short);
			questData.questDataAttribute = new QuestDataAttribute();
			int quanltyOfQuest = 0;
			// A numeric attribute becomes the target value; anything else is read as a requirement
			// object.
			if (int.TryParse(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].ToString().Replace("\"",string.Empty), out quanltyOfQuest)){
				questData.questDataAttribute.value = quanltyOfQuest;
			}else{
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_ZONE)){
					questData.questDataAttribute.zone = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_ZONE].ToString(),0);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_HERO_TYPE)){
					questData.questDataAttribute.heroType = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_HERO_TYPE].ToString(),MainCharacterType.None);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_MINFRONTWARRIOR)){
					questData.questDataAttribute.minimumFrontWarriorAmount = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_MINFRONTWARRIOR].ToString(),0);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_MAXFRONTWARRIOR)){
					questData.questDataAttribute.maximumFrontWarriorAmount = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_MAXFRONTWARRIOR].ToString(),0);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_MINBACKWARRIOR)){
					questData.questDataAttribute.minimumBackWarriorAmount =ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_MINBACKWARRIOR].ToString(),0);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_MAXBACKWARRIOR)){
					questData.questDataAttribute.maximumBackWarriorAmount = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_MAXBACKWARRIOR].ToString(),0);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_TEAM_ATTACKPOWER)){
					questData.questDataAttribute.teamAttackPower = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_TEAM_ATTACKPOWER].ToString(),0);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_WORLD)){
					questData.questDataAttribute.world = ParseObject(jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_WORLD].ToString(),WorldData.None);
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_BACKWARRIOR)){
					var backWarriorArray = jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_BACKWARRIOR].Array;
					// Entry b fills pattern slot b; missing keys leave that slot's fields unset,
					// which makes them wildcards.
					for (int b=0; b<backWarriorArray.Length; b++){
						var ware = backWarriorArray[b];
						if (ware.Obj.ContainsKey(QuestData.KEY_LEVEL)){
							questData.questDataAttribute.backWarriors[b].level = ParseObject(ware.Obj[QuestData.KEY_LEVEL].ToString(),0);
						}
						if (ware.Obj.ContainsKey(QuestData.KEY_STAR)){
							questData.questDataAttribute.backWarriors[b].star = ParseObject(ware.Obj[QuestData.KEY_STAR].ToString(),0);
						}
						if (ware.Obj.ContainsKey(QuestData.KEY_ELEMENT)){
							questData.questDataAttribute.backWarriors[b].element = ParseObject(ware.Obj[QuestData.KEY_ELEMENT].ToString(),Element.None);
						}
						if (ware.Obj.ContainsKey(QuestData.KEY_TYPE)){
							questData.questDataAttribute.backWarriors[b].type = ParseObject(ware.Obj[QuestData.KEY_TYPE].ToString(),WarriorType.None);
						}
					}
				}
				if (jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj.ContainsKey(QuestData.KEY_FRONTWARRIOR)){
					var frontWarriorArray = jsonArray[i].Obj[QuestData.KEY_ATTRIBUTE].Obj[QuestData.KEY_FRONTWARRIOR].Array;
					for (int f=0; f<frontWarriorArray.Length; f++){
						var fre = frontWarriorArray[f];
						if (fre.Obj.ContainsKey(QuestData.KEY_LEVEL)){
							questData.questDataAttribute.frontWarriors[f].level = ParseObject(fre.Obj[QuestData.KEY_LEVEL].ToString(),0);
						}
						if (fre.Obj.ContainsKey(QuestData.KEY_STAR)){
							questData.questDataAttribute.frontWarriors[f].star = ParseObject(fre.Obj[QuestData.KEY_STAR].ToString(),0);
						}
						if (fre.Obj.ContainsKey(QuestData.KEY_ELEMENT)){
							questData.questDataAttribute.frontWarriors[f].element = ParseObject(fre.Obj[QuestData.KEY_ELEMENT].ToString(),Element.None);
						}
						if (fre.Obj.ContainsKey(QuestData.KEY_TYPE)){
							questData.questDataAttribute.frontWarriors[f].type = ParseObject(fre.Obj[QuestData.KEY_TYPE].ToString(),WarriorType.None);
						}
					}
				}
			}
			// A dash entity gives one default Prerequisite rather than an empty array, so
			// GetFilteredQuest still checks one entry.
			if (jsonArray[i].Obj[QuestData.KEY_P_ENTITY].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
				questData.prerequisites = new Prerequisite[1];
				questData.prerequisites[0] = new Prerequisite();
			}else{
				// The four prerequisite arrays are read in parallel with the same index j. The
				// entity array sets the count, so the other arrays must be at least as long.
				if (jsonArray[i].Obj[QuestData.KEY_P_ENTITY].Array != null){
					JSONArray prerequisiteEntityArray  = jsonArray[i].Obj[QuestData.KEY_P_ENTITY].Array;
					JSONArray prerequisiteAttributeArray  = jsonArray[i].Obj[QuestData.KEY_P_ATTRIBUTE].Array;
					JSONArray prerequisiteComparisonArray  = jsonArray[i].Obj[QuestData.KEY_P_COMPARISON].Array;
					JSONArray prerequisiteValueArray  = jsonArray[i].Obj[QuestData.KEY_P_VALUE].Array;
					questData.prerequisites = new Prerequisite[prerequisiteEntityArray.Length];
					for (int j=0; j<prerequisiteEntityArray.Length; j++){
						questData.prerequisites[j] = new Prerequisite();
						if (!prerequisiteEntityArray[j].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].entity = ParseObject(prerequisiteEntityArray[j].ToString(),EntityType.None);
						}
						if (!prerequisiteAttributeArray[j].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].attribute = ParseObject(prerequisiteAttributeArray[j].ToString(),string.Empty);
						}
						if (!prerequisiteComparisonArray[j].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].comparison = ParseObject(prerequisiteComparisonArray[j].ToString(),Prerequisite.Comparison.None);
						}
						if (!prerequisiteValueArray[j].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].value = ParseObject((prerequisiteValueArray[j].ToString()),0);
						}
					}
				}else{
					// A scalar entity gives exactly one prerequisite; the loop runs once.
					questData.prerequisites = new Prerequisite[1];
					for (int j=0; j<questData.prerequisites.Length; j++){
						questData.prerequisites[j] = new Prerequisite();
						if (!jsonArray[i].Obj[QuestData.KEY_P_ENTITY].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].entity = ParseObject(jsonArray[i].Obj[QuestData.KEY_P_ENTITY],EntityType.None);
						}
						if (!jsonArray[i].Obj[QuestData.KEY_P_ATTRIBUTE].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].attribute = ParseObject(jsonArray[i].Obj[QuestData.KEY_P_ATTRIBUTE].Str,string.Empty);
						}
						if (!jsonArray[i].Obj[QuestData.KEY_P_COMPARISON].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].comparison = ParseObject(jsonArray[i].Obj[QuestData.KEY_P_COMPARISON],Prerequisite.Comparison.None);
						}
						if (!jsonArray[i].Obj[QuestData.KEY_P_VALUE].ToString().Replace("\"",string.Empty).Equals(QuestData.KEY_DASH)){
							questData.prerequisites[j].value = ParseObject(jsonArray[i].Obj[QuestData.KEY_P_VALUE].Str,0);
						}
					}
				}
			}

			// A duplicate quest ID throws here and stops parsing.
			_questDatabase.Add(questData.questID, questData);
		}
	}

	/// <summary>
	/// A lookup failure, such as an unknown ID, is reported as a handled exception with diagnostic
	/// logs and yields false.
	/// </summary>
	public bool IsQuestBegun(string questID){
		bool isBegun = false;
		try{
		isBegun = _savedQuestDatas[questID].IsBegun();
		}catch (System.Exception ex){
			CrittercismAndroid.LogHandledException(ex);
			Debug.LogError(questID);
			Debug.LogError(_savedQuestDatas);
			Debug.LogError(_savedQuestDatas.Count);
			Debug.LogError(_savedQuestDatas.ContainsKey(questID));
		}
		return isBegun;
	}

	public bool IsQuestFinished(string questID){
		// No guard here: an unknown ID throws KeyNotFoundException.
		return _savedQuestDatas[questID].IsFinished();
	}

	/// <summary>
	/// The branch is chosen by the runtime type of defaultValue, after quotes are stripped. "Any"
	/// returns the default. Int, float and string go through Convert.ChangeType, and enums through
	/// case-sensitive Enum.Parse, which throws on an unknown name. Other types return the default.
	/// Example: a JSON value printing as "3" with default 0 yields 3.
	/// </summary>
	T ParseObject<T>(object obj, T defaultValue){
		T result = defaultValue;

		if (obj.ToString().Replace("\"",string.Empty).Equals("Any")){
			result = defaultValue;
		}else if(defaultValue is int){
			result = (T)System.Convert.ChangeType(obj.ToString().Replace("\"",string.Empty), typeof(T));
		}else if (defaultValue is float){
			result = (T)System.Convert.ChangeType(obj.ToString().Replace("\"",string.Empty), typeof(T));
		}else if (defaultValue is System.Enum){
			result = (T)System.Enum.Parse(typeof(T), obj.ToString().Replace("\"",string.Empty));
		}else if (defaultValue is string){
			result = (T)System.Convert.ChangeType(obj.ToString().Replace("\"",string.Empty), typeof(T));
		}

		return result;
	}

	void OnDestroy(){
		instance = null;	
	}

	/// <summary>
	/// Rewrites the whole record set each call, as one JSON object mapping quest ID to record.
	/// </summary>
	void Save(){
		var items = new Dictionary<string, object>();
		foreach (var item in _savedQuestDatas){
			items.Add(item.Key, item.Value.ToDictionary());
		}
		GarnoviaPrefs.SetString(PARAM_PREF_KEY, MiniJSON.Json.Serialize(items));
	}

	/// <summary>
	/// Clears the slots and records, then rebuilds them. With no save, it makes default records,
	/// fills one slot per term and saves. Otherwise it parses the records, restores each begun
	/// quest into its recorded slot and adds records for quest IDs the save lacks.
	/// </summary>
	void Load(){
		_currentQuests = new Quest[PARAM_QUEST_AMOUNT];
		_savedQuestDatas = new Dictionary<string, SavedQuestData>();
		string jsonString = GarnoviaPrefs.GetString(PARAM_PREF_KEY, PARAM_PREF_DEFAULT_VALUE);
		if (jsonString.Equals(PARAM_PREF_DEFAULT_VALUE)){
			foreach (var item in _questDatabase){
				_savedQuestDatas.Add(item.Key, new SavedQuestData(item.Key, ConvertToQuest(item.Value).GetDefaultProgress()));
			}
			// Enum.GetValues returns Any, Short, Medium and Long, so skipping Any fills slots 0, 1
			// and 2.
			foreach (var item in System.Enum.GetValues(typeof(QuestTerm))){
				if (item.Equals(QuestTerm.Any)){continue;}
				RetrievingNewQuest((int)item);
			}
			Save();
		}else{
			var items = JSONObject.Parse(jsonString);

			foreach (var item in items){
				// Each record value is reparsed from its JSON text into a fresh object.
				_savedQuestDatas.Add(item.Key, new SavedQuestData(JSONObject.Parse(item.Value.ToString())));
			}


			foreach (var item in _savedQuestDatas){
				// Records whose ID is no longer in the database are kept but not restored into a
				// slot.
				if ( item.Value.IsBegun() && !item.Value.IsFinished() && _questDatabase.ContainsKey(item.Key)){
					_currentQuests[item.Value.questIndex] = ConvertToQuest(_questDatabase[item.Key], _savedQuestDatas[item.Key]);
				}
			}
			if (_savedQuestDatas.Count != _questDatabase.Count){
				foreach (var item in _questDatabase){
					if (!_savedQuestDatas.ContainsKey(item.Key)){
						_savedQuestDatas.Add(item.Key, new SavedQuestData(item.Key, ConvertToQuest(item.Value).GetDefaultProgress()));
					}
				}
			}


			
		}
	}

	/// <summary>
	/// Each non-null slot gets the event. Every quest that reports an update has its progress
	/// string copied into its record, then saved. When isCheckProgress is false and something
	/// changed, CheckNotification(true) may refill empty slots and update the sprite.
	/// </summary>
	public void UpdatingProgress(EntityType sender, Quest.QAction action, EntityType receiver, IQuestAttribute attribute, bool isCheckProgress = false){
		bool isQuestComplated = false;
		bool isProgressUpdated = false;
		for (int i=0; i< _currentQuests.Length; i++){
			if (_currentQuests[i] == null) continue;
			if (_currentQuests[i].UpdateProgress(sender, action, receiver, attribute, out isQuestComplated)){
				isProgressUpdated = true;
				_savedQuestDatas[_currentQuests[i].GetQuestID()].SetProgress(_currentQuests[i].GetProgress());
				Save();
			}
		}
		if (!isCheckProgress){
			if (isProgressUpdated){
				CheckNotification(true);
			}
		}
	}

	/// <summary>
	/// The term is used as a slot index, so the slot must hold a quest. Any (-1) is out of range.
	/// </summary>
	public void ForceClearQuest(QuestManager.QuestTerm term){
		_currentQuests[(int)term].ForceClearQuest();
		_savedQuestDatas[_currentQuests[(int)term].GetQuestID()].SetProgress(_currentQuests[(int)term].GetProgress());
		Save();
	}


	public SavedQuestData GetSavedQuestData(string questID){
		return _savedQuestDatas[questID];
	}

	/// <summary>
	/// Throws KeyNotFoundException if that ID is absent from the database.
	/// </summary>
	public QuestDataAttribute Test(){
		return _questDatabase["Q0019"].questDataAttribute;
	}


	public Quest GetQuest(int missionIndex){
		return _currentQuests[missionIndex];	
	}

	/// <summary>
	/// Stamps the end time and logs an analytics event with the quest ID and both timestamps. The
	/// slot itself is left holding the quest.
	/// </summary>
	public void ClearQuest(int questIndex){
		_savedQuestDatas[_currentQuests[questIndex].GetQuestID()].EndQuest();
		var fce = Flurry.FlurryController.instance;
		string fep = "QUEST_CLICK_CLAIMREWARD";;
		Dictionary<string,string> param = new Dictionary<string, string>();

		param.Add("quest_id", _currentQuests[questIndex].GetQuestID());
		param.Add("begin_timestamp", _savedQuestDatas[_currentQuests[questIndex].GetQuestID()].beginTimestamp.ToString());
		param.Add("end_timestamp", _savedQuestDatas[_currentQuests[questIndex].GetQuestID()].endTimestamp.ToString());

		fce.LogEvent(fep, param);

		Save();
	}

	/// <summary>
	/// Refills one slot with a random candidate of the matching term and returns the slot's
	/// content, which is null when there are no candidates.
	/// </summary>
	public Quest RetrievingNewQuest(int questIndex){
		var filteredList = GetFilteredQuest((QuestTerm)questIndex);
		if (filteredList.Count == 0) {
			_currentQuests[questIndex] = null;
		}else{
			// Random.Range with int arguments excludes the maximum, giving an index from 0 to
			// Count-1.
			int targetQuest = Random.Range(0, filteredList.Count);
			_currentQuests[questIndex] = filteredList[targetQuest];
			_currentQuests[questIndex].Init(filteredList[targetQuest].property, filteredList[targetQuest].targetSender, filteredList[targetQuest].targetAction, filteredList[targetQuest].targetReceiver);
			// Progress is reset before StartQuest marks the record begun with this slot index.
			_currentQuests[questIndex].GetProgress().ResetProgress();
			
			_savedQuestDatas[filteredList[targetQuest].GetQuestID()].StartQuest(questIndex);

			if (BonSinglatonTemplate<PlayerData>.instance != null){
				BonSinglatonTemplate<PlayerData>.instance.playerXpData.UpdateQuestProgress();

			}

			if (CombatDataCenter.instance != null){
				CombatDataCenter.instance.UpdateQuestProgress();
			}
			// Player "Reach" quests whose receiver name contains "Star" start with the player's
			// current star total, not from zero.
			if (_currentQuests[questIndex].targetAction.Equals(Quest.QAction.Reach) &&
				_currentQuests[questIndex].targetSender.Equals(EntityType.Player) &&
				_currentQuests[questIndex].targetReceiver.ToString().Contains("Star")){

				int totalStar = 0;
				// ForestStar reads levels from 0, DesertStar from 10 and any other star receiver
				// from 20. The count comes from the matching WORLD_LENGTH entry. Example:
				// DesertStar with WORLD_LENGTH[1] = 10 sums levels 10 to 19.
				int starIndex = _currentQuests[questIndex].targetReceiver.Equals(EntityType.ForestStar) ? 0 : _currentQuests[questIndex].targetReceiver.Equals(EntityType.DesertStar) ? 10 : 20;
				int minigOfSetIndex = _currentQuests[questIndex].targetReceiver.Equals(EntityType.ForestStar) ?
										GlobalData.WORLD_LENGTH[0] : _currentQuests[questIndex].targetReceiver.Equals(EntityType.DesertStar) ?
										GlobalData.WORLD_LENGTH[1] : GlobalData.WORLD_LENGTH[2];

				for (int i=0; i<minigOfSetIndex; i++){
					totalStar += BonSinglatonTemplate<PlayerData>.instance.GetStarAmount(starIndex + i);
				}

				// Passes true so that this update does not call CheckNotification while a slot is
				// being filled.
				UpdatingProgress( EntityType.Player,  Quest.QAction.Reach, _currentQuests[questIndex].targetReceiver, new ReachingValueQuest.ReachingValueAttribute(totalStar), true);

			}

			
			Save();
			// False only updates the sprite, so refilling does not loop back into
			// RetrievingNewQuest.
			CheckNotification(isNeedNewQuest: false);
		}
		
		
		return _currentQuests[questIndex];
	}

	/// <summary>
	/// Each load of the map scene registers a callback that checks the scene name again when it
	/// runs and then refreshes the notification.
	/// </summary>
	void OnLevelWasLoaded(){
		if (SceneLoader.AsyncSceneLoader.GetCurrentSceneName().Equals(MENU_SCENE_NAME)){
			SceneLoader.AsyncSceneLoader.instance.AddSceneLoadedEvent(
				delegate {
					if (SceneLoader.AsyncSceneLoader.GetCurrentSceneName().Equals(MENU_SCENE_NAME)){
						CheckNotification();
					}
				}	
			);
		}
	}

	/// <summary>
	/// Walks the slots in order and refills an empty one when isNeedNewQuest is true. It stops at
	/// the first complete quest, so later empty slots are not refilled in that pass. The sprite
	/// shows whether a complete quest was found.
	/// </summary>
	public void CheckNotification(bool isNeedNewQuest = true){
		bool isFoundComplateQuest = false;

		for (int i=0; i<_currentQuests.Length; i++){
			if (_currentQuests[i] == null){
				if (isNeedNewQuest){
					RetrievingNewQuest(i);
					Save();
				}
			}
			if (_currentQuests[i] != null && _currentQuests[i].IsComplete()){
				isFoundComplateQuest = true;
				break;
			}
		}
		if (HeartBarContent.instance != null){
			HeartBarContent.instance.ToggleNotificationSprite(isFoundComplateQuest);
		}
		
	}

}
