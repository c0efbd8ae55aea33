/*
 * Static store for player progress and settings backed by PlayerPrefs. LoadData builds one array
 * of 256 LevelData per world, loading each entry, then caches the flags and counters in static
 * fields and raises eOnDataLoaded. Each property returns its cached field, and its setter writes
 * the new value to PlayerPrefs. Long-level saves are strings keyed by a prefix plus the level
 * number. The level arrays are null and the cached fields keep their C# defaults until LoadData
 * runs, so star counts and getters depend on it having been called.
 */
using UnityEngine;

public class PlayerData {
	public static LevelData[] levelsData;
	public static LevelData[] underwaterLevelsData;
    public static LevelData[] spaceLevelsData;
    public static LevelData[] sQuestLevelsData;
	public static string eOnDataLoaded = "OnDataLoaded";
	/// <summary>
	/// Each world array has exactly this many entries, indexed by level number from 0 to 255.
	/// </summary>
	const int maxCountLevels = 256;

	/// <summary>
	/// These strings are the PlayerPrefs keys, so changing one leaves values stored under the old
	/// key unread.
	/// </summary>
	public static string isRatedTag = "isRated";
	public static string isAdsTag = "isAds";
	public static string isHaveBillingTag = "isHaveBilling";
	public static string isMusikTag = "isMusik";
	public static string isSoundTag = "isSound";
	public static string isMagnifierTag = "isMagnifier";
	public static string goldStarsTag = "goldStars";
    public static string isUWLockTag = "isUWLock";
    public static string isSpaceLockTag = "isSpaceLock";
    public static string isSQuestLockTag = "isSQuestLock";
    public static string newInfoMoreGamesTag = "newInfoMoreGamesTag";
    public static string longLevelsDtataTag = "longLevelsDtataTag";

	/// <summary>
	/// Cached copies of the stored values, filled by LoadData.
	/// </summary>
	static bool _isRated;
	static bool _isAds;
	static bool _isHaveBilling;
	static bool _isMusik;
	static bool _isSound;
	static bool _isMagnifier;
	static int  _goldStars;
    static bool _isUWLock;
    static bool _isSpaceLock;
    static bool _isSQuestLock;
    static int _newInfoMoreGames;

    /// <summary>
    /// The stored counter holds this value once the newInfoMoreGames flag has been cleared.
    /// </summary>
    const int newInfoMoreGamesid = 3;

	public static LastOpenedLevelType lastOpenedLevel;

	public static bool isRated {
		get { return _isRated; }
		set {
			_isRated = value;
			// Stored as 1 for true and 0 for false; LoadData treats only 1 as true.
			PlayerPrefs.SetInt (isRatedTag, value == true ? 1 : 0);
		}
	}

	public static bool isAds {
		get { return _isAds; }
		set {
			_isAds = value;
			PlayerPrefs.SetInt (isAdsTag, value == true ? 1 : 0);
		}
	}

	public static bool isHaveBilling {
		get { return _isHaveBilling; }
		set {
			_isHaveBilling = value;
			PlayerPrefs.SetInt (isHaveBillingTag, value == true ? 1 : 0);
		}
	}

	public static bool isMusik {
		get { return _isMusik; }
		set {
			_isMusik = value;
			PlayerPrefs.SetInt (isMusikTag, value == true ? 1 : 0);
		}
	}

	public static bool isSound {
		get { return _isSound; }
		set {
			_isSound = value;
			PlayerPrefs.SetInt (isSoundTag, value == true ? 1 : 0);
		}
	}

	public static bool isMagnifier {
		get { return _isMagnifier; }
		set {
			_isMagnifier = value;
			PlayerPrefs.SetInt (isMagnifierTag, value == true ? 1 : 0);
		}
	}

	public static int goldStars {
		get { return _goldStars; }
		set {
			_goldStars = value;
			// goldStars is the only property here that calls PlayerPrefs.Save right after writing.
			PlayerPrefs.SetInt (goldStarsTag, value);
            PlayerPrefs.Save();
		}
	}

    public static bool isUWLock {
        get { return _isUWLock; }
        set {
            _isUWLock = value;
            PlayerPrefs.SetInt (isUWLockTag, value == true ? 1 : 0);
        }
    }

    public static bool isSpaceLock {
        get { return _isSpaceLock; }
        set {
            _isSpaceLock = value;
            PlayerPrefs.SetInt (isSpaceLockTag, value == true ? 1 : 0);
        }
    }

    public static bool isSQuestLock {
        get { return _isSQuestLock; }
        set {
            _isSQuestLock = value;
            PlayerPrefs.SetInt (isSQuestLockTag, value == true ? 1 : 0);
        }
    }

    public static bool newInfoMoreGames {
        // True unless the stored value equals newInfoMoreGamesid. A fresh install reads 0 and gets
        // true; after the flag is set to true, 3 is stored and the getter returns false.
        get { return _newInfoMoreGames == newInfoMoreGamesid ? false : true; }
        set {
            // Assigning false is ignored, so once cleared the flag never returns to true through
            // this property.
            if (value) {
                _newInfoMoreGames = newInfoMoreGamesid;
                PlayerPrefs.SetInt (newInfoMoreGamesTag, newInfoMoreGamesid);
            }
        }
    }

	/// <summary>
	/// The key is the prefix plus the level number in decimal, so level 12 uses
	/// "longLevelsDtataTag12". A missing key returns string.Empty.
	/// </summary>
	public static string LoadLongLevel (int levelNumber) {
		string tag = longLevelsDtataTag + levelNumber.ToString();
		if (PlayerPrefs.HasKey (tag)) {
			return PlayerPrefs.GetString (tag);
		} else {
			return string.Empty;
		}
	}

	/// <summary>
	/// Overwrites any earlier save for the same level without calling PlayerPrefs.Save.
	/// </summary>
	public static void SaveLongLevel (string data, int levelNumber) {
		string tag = longLevelsDtataTag + levelNumber.ToString();
		PlayerPrefs.SetString (tag, data);
	}

    /// <summary>
    /// Adds up the stars field of every entry; levels must not be null, so call this after
    /// LoadData.
    /// </summary>
    public static int StarsCount (LevelData[] levels) {
        int count = 0;
        foreach (var level in levels) {
            count += level.stars;
        }
        return count;
    }

    /// <summary>
    /// Total stars across all four worlds.
    /// </summary>
    public static int AllPlayerStarsCount () {
        return StarsCount(levelsData) + StarsCount(underwaterLevelsData) + StarsCount(spaceLevelsData) + StarsCount(sQuestLevelsData);
    }

    public static void LoadData() {

		// Each entry gets its index as number before Load is called for its world.
		levelsData = new LevelData[maxCountLevels];
		for (int i = 0; i < maxCountLevels; i ++) {
			levelsData[i] = new LevelData ();
			levelsData[i].number = i;
			levelsData[i].Load(LevelsWorlds.simple);
		}

        underwaterLevelsData = new LevelData[maxCountLevels];
        for (int i = 0; i < maxCountLevels; i ++) {
            underwaterLevelsData[i] = new LevelData ();
            underwaterLevelsData[i].number = i;
            underwaterLevelsData[i].Load(LevelsWorlds.underwater);
        }

        spaceLevelsData = new LevelData[maxCountLevels];
        for (int i = 0; i < maxCountLevels; i ++) {
            spaceLevelsData[i] = new LevelData ();
            spaceLevelsData[i].number = i;
            spaceLevelsData[i].Load(LevelsWorlds.space);
        }

        sQuestLevelsData = new LevelData[maxCountLevels];
        for (int i = 0; i < maxCountLevels; i ++) {
            sQuestLevelsData[i] = new LevelData ();
            sQuestLevelsData[i].number = i;
            sQuestLevelsData[i].Load(LevelsWorlds.sQuest);
        }

		// Defaults differ by key. When missing, isRated, isMagnifier, isHaveBilling,
		// newInfoMoreGames and goldStars read as false or 0, while music, sound, ads and the three
		// world locks read as true.
		_isRated = PlayerPrefs.GetInt (isRatedTag, 0) == 1 ? true : false;
		_isMusik = PlayerPrefs.GetInt (isMusikTag, 1) == 1 ? true : false;
		_isSound = PlayerPrefs.GetInt (isSoundTag, 1) == 1 ? true : false;
		_isMagnifier = PlayerPrefs.GetInt (isMagnifierTag, 0) == 1 ? true : false;
        _isUWLock = PlayerPrefs.GetInt (isUWLockTag, 1) == 1 ? true : false;
        _isSpaceLock = PlayerPrefs.GetInt (isSpaceLockTag, 1) == 1 ? true : false;
        _isSQuestLock = PlayerPrefs.GetInt (isSQuestLockTag, 1) == 1 ? true : false;
        _newInfoMoreGames = PlayerPrefs.GetInt (newInfoMoreGamesTag, 0);
		_isAds = PlayerPrefs.GetInt (isAdsTag, 1) == 1 ? true : false;
		_isHaveBilling = PlayerPrefs.GetInt (isHaveBillingTag, 0) == 1 ? true : false;
		_goldStars = PlayerPrefs.GetInt (goldStarsTag, 0);

        // Music starts only when it is enabled.
        if (isMusik) {
		    SoundManager.instance.PlayMusik(isMusik);
        }

		lastOpenedLevel.level = 0;
        // These go through the property setters, so after every load the underwater and space
        // locks are false both in memory and in PlayerPrefs, whatever was stored before;
        // isSQuestLock keeps its stored value.
        isUWLock = false;
        isSpaceLock = false;

		// Рассылаем что данные уже загружены можно запускать загрузку Левелпака
		EventManager.SetEvent(eOnDataLoaded, null);
	}
}
