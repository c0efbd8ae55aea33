/*
 * Holds one level's number, world, access state and star count, and mirrors the last two to
 * PlayerPrefs. Each setter writes to a key made of a per-world prefix plus the level number and
 * saves at once. Load reads both values for the given world into the backing fields. The number
 * must be set before Load or any setter, because it forms the key.
 */
using UnityEngine;

public class LevelData {
	public int number;
  public LevelsWorlds world;
   LevelAccessType _access;
	public LevelAccessType access {
		set {      
			_access = value;
			// A world other than these four writes nothing but still calls Save. For example,
			// level 3 in the normal world is stored under LevelAccess3.
			if(world == LevelsWorlds.normal)
			PlayerPrefs.SetInt(LevelAccessTag+number.ToString(),(int)value);
			if(world == LevelsWorlds.underwater)
			PlayerPrefs.SetInt(uwLevelAccessTag+number.ToString(),(int)value);
			if(world == LevelsWorlds.space)
			PlayerPrefs.SetInt(spLevelAccessTag+number.ToString(),(int)value);
			if(world == LevelsWorlds.sQuest)
			PlayerPrefs.SetInt(sqLevelAccessTag+number.ToString(),(int)value);
			PlayerPrefs.Save();
		}
		
		get{
			return _access;
		}
	
	}
	
	string LevelAccessTag = "LevelAccess";
	
	string LevelStarsTag = "LevelStars";
	
	string uwLevelAccessTag = "uwLevelAccess";
	
	string uwLevelStarsTag = "uwLevelStars";
	
	string spLevelStarsTag = "spLevelStars";
	
	string spLevelAccessTag = "spLevelAccess";
	
	string sqLevelStarsTag = "sqLevelStars";
	
	string sqLevelAccessTag = "sqLevelAccess";
	
	int _stars;
	public int stars {
		set {
			_stars = value;
			// Star keys follow the same pattern: level 7 underwater is stored under uwLevelStars7.
			if(world == LevelsWorlds.normal)
			PlayerPrefs.SetInt(LevelStarsTag+number.ToString(),_stars);
			if(world == LevelsWorlds.underwater)
			PlayerPrefs.SetInt(uwLevelStarsTag+number.ToString(),_stars);
			if(world == LevelsWorlds.space)
			PlayerPrefs.SetInt(spLevelStarsTag+number.ToString(),_stars);
			if(world == LevelsWorlds.sQuest)
			PlayerPrefs.SetInt(sqLevelStarsTag+number.ToString(),_stars);
			PlayerPrefs.Save();
		}
		
		get{
			return _stars;
		}
	
	}
	
	public void Load(LevelsWorlds world){
		this.world = world;
		if(world == LevelsWorlds.normal){
		// Reads into the field directly so that loading does not write back. A missing key yields
		// 0, cast to the access enum.
		_access = (LevelAccessType)PlayerPrefs.GetInt(LevelAccessTag+number.ToString(),0);
		// Level 1 of each world is forced open when loaded closed. Going through the property here
		// also stores and saves that value.
		if(number == 1 && access == LevelAccessType.close) 
					access = LevelAccessType.open;
		_stars = PlayerPrefs.GetInt(LevelStarsTag+number.ToString(),0);
		}
		if(world == LevelsWorlds.underwater){
		_access = (LevelAccessType)PlayerPrefs.GetInt(uwLevelAccessTag+number.ToString(),0);
		if(number == 1 && access == LevelAccessType.close) 
					access = LevelAccessType.open;
		_stars = PlayerPrefs.GetInt(uwLevelStarsTag+number.ToString(),0);
		}
		if(world == LevelsWorlds.space){
		_access = (LevelAccessType)PlayerPrefs.GetInt(spLevelAccessTag+number.ToString(),0);
		if(number == 1 && access == LevelAccessType.close) 
					access = LevelAccessType.open;
		_stars = PlayerPrefs.GetInt(spLevelStarsTag+number.ToString(),0);
		}
		if(world == LevelsWorlds.sQuest){
		_access = (LevelAccessType)PlayerPrefs.GetInt(sqLevelAccessTag+number.ToString(),0);
		if(number == 1 && access == LevelAccessType.close) 
					access = LevelAccessType.open;
		_stars = PlayerPrefs.GetInt(sqLevelStarsTag+number.ToString(),0);
		}
	}
}
