/*
 * Keeps progress counters for each category in static fields and copies them into every unclaimed
 * achievement of that category. It raises events when an achievement reaches its target or is
 * claimed. LoadOnlyAchievements must run first to group the serialized achievements by type; until
 * then CheckAchievement finds no type key and does nothing. LoadData restores the completed flags
 * and then the counters through DataManager and sets isLoaded, and SaveData writes nothing
 * before isLoaded is set, so the zeroed values set by Awake never replace stored progress.
 * Completed ids are array indexes, because ResetData renumbers each achievement to its position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu (fileName = "AchievementManager", menuName = "ScriptableObjects/Managers/AchievementManager")]
public class AchievementManager : SingletonScriptableObject<AchievementManager>
{
	//when an achievement can be completed, this event is called
	public delegate void OnAchievementManagerEvent ();
	/// <summary>
	/// Fires once for each qualifying achievement during a check, so one counter update can raise
	/// it several times, and it fires again on later checks while the achievement stays unclaimed.
	/// </summary>
	public OnAchievementManagerEvent onAchievementCanBeCompleted;
	/// <summary>
	/// Raised only by a CompleteAchievement call that succeeds.
	/// </summary>
	public OnAchievementManagerEvent onAchievementCompleted;

	//When the value of the progress is updated
	public delegate void OnAchievementEvent (AchievementType type);
	/// <summary>
	/// Raised once per CheckAchievement call, after all achievements of that type are updated, and
	/// only for types that have a dictionary entry.
	/// </summary>
	public OnAchievementEvent onAchievementUpdated;

	/// <summary>
	/// The values are set explicitly because Unity stores serialized enum fields as integers, so
	/// the numbers tie saved assets to each category.
	/// </summary>
	public enum AchievementType
	{
		NONE = 0,
		ABILITY_LVL = 1,
		POTIONS_CREATED = 2,
		POTIONS_QUALITY = 3,
		INGREDIENTS_LVL = 4,
		INGREDIENTS_QUALITY = 5,
		MINI_ABILITIES = 6,
		PHASES_COMPLETED = 7,
		MISSIONS_COMPLETED = 8,
		TIME_VORTEX = 9,
		SHARE = 10
	};

	/// <summary>
	/// Searched by GetAchievementDescription; the first entry with a matching type wins.
	/// </summary>
	[SerializeField] private AchievementDescription[] achievementDescriptions = new AchievementDescription[0];

	//The same achievements as in achievements, grouped by type
	public Dictionary<AchievementType, List<Achievement>> achievementsDictionary = new Dictionary<AchievementType, List<Achievement>> ();

	//All the achievements that we made
	[SerializeField] private Achievement[] achievements = new Achievement[0];
	/// <summary>
	/// currentValue is overwritten with the category counter on each check; it is not added to.
	/// </summary>
	[Serializable]
	public class Achievement
	{
		public int id;
		public AchievementType type;
		public uint maxValue;
		public uint currentValue;
		public bool completed;
		public int reward;
		/// <summary>
		/// True once progress reaches the target: with maxValue 10, a currentValue of 10 or 12
		/// gives true, and a maxValue of 0 always gives true. It ignores completed, and the setter
		/// discards any assignment.
		/// </summary>
		public bool canBeCompleted
		{
			get
			{
				return currentValue >= maxValue;
			}
			private set
			{
			}
		}
	}

	/// <summary>
	/// The counters are static, so all references to the class share one set; CheckAchievement
	/// copies them into the achievements.
	/// </summary>
	private static uint abilitiesLevelUp;
	private static uint potionsCreated;
	private static uint potionsQuality;
	private static uint ingredientsLvl;
	private static uint ingredientsQuality;
	private static uint miniAbilities;
	private static uint phasesCompleted;
	private static uint missionsCompleted;
	private static uint timeVortex;
	private static uint share;

	/// <summary>
	/// Gem, ticket and stone totals are only saved and loaded here; no achievement checks them.
	/// </summary>
	private static int gemsSpended, gemsObtained;

	private static int ticketsSpended, ticketsObtained;

	private static int stonesSpended, stonesObtained;

	/// <summary>
	/// GetPotionsMadeForRanking drains this back to zero.
	/// </summary>
	public static int potionsForRanking { get; private set; }


	public bool showAchievements { get; private set; }
	/// <summary>
	/// Snapshot passed to DataManager, with one field for each static counter plus the indexes of
	/// claimed achievements.
	/// </summary>
	[Serializable]
	private class UserData
	{
		public uint abilitiesLevelUp;
		public uint potionsCreated;
		public uint potionsQuality;
		public uint ingredientsLvl;
		public uint ingredientsQuality;
		public uint miniAbilities;
		public uint phasesCompleted;
		public uint missionsCompleted;
		public uint timeVortex;
		public uint share;
		public int gemsSpended;
		public int gemsObtained;
		public int ticketsSpended;
		public int ticketsObtained;
		public int stonesSpended;
		public int stonesObtained;
		public int potionsForRanking;

		public int[] idsCompleted = new int[0];
	}

	public bool loading { get; private set; }

	/// <summary>
	/// Read-only view of the time vortex counter; the empty setter ignores writes.
	/// </summary>
	public uint timeVortexDone
	{
		get
		{
			return timeVortex;
		}
		private set
		{
		}
	}
	/// <summary>
	/// Zeroing first gives clean counters and completed flags until LoadData restores them.
	/// </summary>
	public override void Awake ()
	{
		ResetData ();
	}
	public override void Start ()
	{
		DataManager.onLoadUserData += LoadData;
		DataManager.onSaveUserData += SaveData;
	}

	private void SaveData ()
	{
		// isLoaded is set only inside LoadData's callback.
		if (!isLoaded)
			return;

		// Collects the ids of claimed achievements; because ids equal indexes, claiming
		// achievements 0 and 3 gives [0, 3].
		List<int> ca = new List<int> ();
		for (int i = 0; i < achievements.Length; i++)
		{
			if (achievements [i].completed)
			{
				ca.Add (achievements [i].id);
			}
		}

		DataManager.SaveUserData (new UserData ()
		{
			abilitiesLevelUp = abilitiesLevelUp,
				potionsCreated = potionsCreated,
				potionsQuality = potionsQuality,
				ingredientsLvl = ingredientsLvl,
				ingredientsQuality = ingredientsQuality,
				miniAbilities = miniAbilities,
				phasesCompleted = phasesCompleted,
				missionsCompleted = missionsCompleted,
				timeVortex = timeVortex,
				share = share,
				gemsObtained = gemsObtained,
				gemsSpended = gemsSpended,
				ticketsSpended = ticketsSpended,
				ticketsObtained = ticketsObtained,
				stonesSpended = stonesSpended,
				stonesObtained = stonesObtained,
				idsCompleted = ca.ToArray (),
				potionsForRanking = potionsForRanking
		});
	}

	private void LoadData ()
	{
		DataManager.LoadUserData<UserData> ((result) =>
		{
			// Each saved id is used directly as an array index: an id of 3 marks achievements[3].
			foreach (int ch in result.idsCompleted)
			{
				achievements [ch].completed = true;
			}

			// Each assignment stores the loaded counter and passes the same value on. Unclaimed
			// achievements of that type take up the restored progress and may raise
			// onAchievementCanBeCompleted.
			CheckAchievement (abilitiesLevelUp = result.abilitiesLevelUp, AchievementType.ABILITY_LVL);

			CheckAchievement (potionsCreated = result.potionsCreated, AchievementType.POTIONS_CREATED);

			CheckAchievement (potionsQuality = result.potionsQuality, AchievementType.POTIONS_QUALITY);

			CheckAchievement (ingredientsLvl = result.ingredientsLvl, AchievementType.INGREDIENTS_LVL);

			CheckAchievement (ingredientsQuality = result.ingredientsQuality, AchievementType.INGREDIENTS_QUALITY);

			CheckAchievement (miniAbilities = result.miniAbilities, AchievementType.MINI_ABILITIES);

			CheckAchievement (phasesCompleted = result.phasesCompleted, AchievementType.PHASES_COMPLETED);

			CheckAchievement (missionsCompleted = result.missionsCompleted, AchievementType.MISSIONS_COMPLETED);

			CheckAchievement (timeVortex = result.timeVortex, AchievementType.TIME_VORTEX);

			CheckAchievement (share = result.share, AchievementType.SHARE);

			// Currency totals and the ranking count are restored without any achievement check.
			ticketsObtained = result.ticketsObtained;
			ticketsSpended = result.ticketsSpended;
			gemsSpended = result.gemsSpended;
			gemsObtained = result.gemsObtained;
			stonesObtained = result.stonesObtained;
			stonesSpended = result.stonesSpended;
			potionsForRanking = result.potionsForRanking;

			// SaveData writes from here on.
			isLoaded = true;
		});
	}

	private void ResetData ()
	{
		potionsForRanking = 0;

		share = timeVortex = missionsCompleted =
			phasesCompleted = miniAbilities = ingredientsQuality =
			ingredientsLvl = potionsQuality = potionsCreated
			              = abilitiesLevelUp = 0;

		stonesSpended = stonesObtained = ticketsSpended =
			ticketsObtained = gemsObtained = gemsSpended = 0;

		for (int i = 0; i < achievements.Length; i++)
		{
			// Numbering by position keeps id equal to the array index, which LoadData relies on.
			achievements [i].id = i;
			achievements [i].completed = false;
		}
		loading = false;
	}

	/// <summary>
	/// Zeroes only the ability, ingredient level, ingredient quality and phase counters; the
	/// potion, mission, time vortex and share counts are kept.
	/// </summary>
	private void ResetTimeVortex ()
	{
		abilitiesLevelUp = ingredientsLvl =
			ingredientsQuality = phasesCompleted = 0;
	}

	//only charge the achievementsDictionary. Necessary to update in gameplay
	public void LoadOnlyAchievements ()
	{
		// The lists are not cleared first, so each call appends every achievement again. NONE
		// achievements are never grouped, so they never receive progress.
		foreach (var ach in achievements)
		{
			if (ach.type == AchievementType.NONE)
				continue;
			if (!achievementsDictionary.ContainsKey (ach.type) && ach.type != AchievementType.NONE)
			{
				achievementsDictionary [ach.type] = new List<Achievement> ();
			}
			achievementsDictionary [ach.type].Add (ach);
		}
		// Copies the current counters into the newly grouped achievements so targets already
		// reached raise their events.
		UpdateAchievements ();
	}

	private void UpdateAchievements ()
	{
		CheckAchievement (abilitiesLevelUp, AchievementType.ABILITY_LVL);
		CheckAchievement (potionsCreated, AchievementType.POTIONS_CREATED);
		CheckAchievement (potionsQuality, AchievementType.POTIONS_QUALITY);
		CheckAchievement (ingredientsLvl, AchievementType.INGREDIENTS_LVL);
		CheckAchievement (ingredientsQuality, AchievementType.INGREDIENTS_QUALITY);

		CheckAchievement (miniAbilities, AchievementType.MINI_ABILITIES);
		CheckAchievement (phasesCompleted, AchievementType.PHASES_COMPLETED);
		CheckAchievement (missionsCompleted, AchievementType.MISSIONS_COMPLETED);
		CheckAchievement (timeVortex, AchievementType.TIME_VORTEX);
		CheckAchievement (share, AchievementType.SHARE);


	}
	//To update the value and call the event
	private void CheckAchievement (uint value, AchievementType type)
	{
		// A type with no grouped achievements is skipped entirely, including the update event.
		if (achievementsDictionary.ContainsKey (type))
		{
			foreach (var ach in achievementsDictionary [type])
			{
				// Claimed achievements keep their last value and only open ones are overwritten: a
				// counter of 12 sets currentValue to 12 on each open achievement of that type.
				if (!ach.completed)
				{
					ach.currentValue = value;
					if (ach.canBeCompleted && onAchievementCanBeCompleted != null)
					{
						onAchievementCanBeCompleted ();
					}
				}
			}
			if (onAchievementUpdated != null)
			{
				onAchievementUpdated (type);
			}
		}
	}
	//To mark the achievement as completed and call the event
	public bool CompleteAchievement (Achievement achievement)
	{
		// Succeeds only when four conditions hold: the type is grouped, an entry with the same id
		// is in that list, the achievement is unclaimed, and its target is reached. A second call
		// for the same achievement returns false because completed is now true.
		if (achievementsDictionary.ContainsKey (achievement.type) &&
		    achievementsDictionary [achievement.type]
		    .Exists ((a) => { return a.id.Equals (achievement.id); }) &&
		    !achievement.completed && achievement.canBeCompleted)
		{

			achievement.completed = true;
			if (onAchievementCompleted != null)
			{

				onAchievementCompleted ();
			}
			return true;
		}
		return false;
	}

	public bool IsAchivementToBeCompleted ()
	{
		// Any grouped, unclaimed achievement whose currentValue has reached maxValue counts; an
		// empty dictionary gives false.
		foreach (var key in achievementsDictionary.Keys)
		{
			if (achievementsDictionary [key].Exists ((a) => { return a.canBeCompleted && !a.completed; }))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Raises the showAchievements flag; AchievementsShowed lowers it.
	/// </summary>
	public void ShowAchievements ()
	{
		showAchievements = true;
	}

	public void AchievementsShowed ()
	{
		showAchievements = false;
	}

	[Serializable] public class AchievementDescription
	{
		public AchievementType type;
		public string title;
		public Sprite sprite;

		/// <summary>
		/// Returns LanguageManager's text for the key stored in title.
		/// </summary>
		public string Title ()
		{
			return SingletonScriptableObject<LanguageManager>.Instance.GetText (title);
		}
	}

	public AchievementDescription GetAchievementDescription (AchievementType type)
	{
		// Returns null when no description has that type.
		return Array.Find (achievementDescriptions, (ad) => { return ad.type.Equals (type); });
	}
	/// <summary>
	/// Reads and resets the count: with potionsForRanking at 7 it returns 7 and leaves 0, so each
	/// potion is reported only once.
	/// </summary>
	public int GetPotionsMadeForRanking ()
	{
		int p = potionsForRanking;
		potionsForRanking = 0;
		return p;
	}
}
