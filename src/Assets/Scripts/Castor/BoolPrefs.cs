/*
 * Wraps one boolean kept in PlayerPrefs under a key: a missing key reads as true, and every set
 * writes 1 or 0.
 */
using UnityEngine;

public class BoolPrefs {
	public BoolPrefs (string tag) {
		this.tag = tag;
		this._val = PlayerPrefs.GetInt (tag, 1) == 1 ? true : false;
	}

	private bool _val;
	public bool val {
		get { return _val; }
		set { 
			_val = value;
			PlayerPrefs.SetInt (tag, value == true ? 1 : 0);
		}
	}

	private string tag;
}
