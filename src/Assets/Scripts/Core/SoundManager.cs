/*
 * Keeps a single persistent SoundManager that plays random background tracks one after another, a
 * truck movement sound and one-shot effects, each gated by PlayerData's music and sound flags. The
 * static clip properties read from that instance, so Awake must have run first.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource[] music;
	public AudioSource sound;

	public AudioClip _buttonClick,_newStar, _win;
	public AudioSource truckMove;
	
	public static AudioClip buttonClick {
		get{ return instance._buttonClick;}
	}

	public static AudioClip win {
		get{ return instance._win;}
	}

	public static AudioClip newStar {
		get{ return instance._newStar;}
	}

	int currentTrack = 0;

	void Awake ()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			DestroyImmediate(this);
		}
	}

	void PlayNewMusic()
	{
		if(PlayerData.isMusik)
		{
			PlayMusik(true);
		}
	}

	public void PlayTruckMove(bool isPlay)
	{
		// Stopping is let through even with sound off, so a running truck sound can always be
		// halted.
		if(PlayerData.isSound || !isPlay)
		{
			if(isPlay)
			{
				truckMove.Play();
			}
			else
			{
				truckMove.Stop();
			}
		}
	}

	public void PlayMusik(bool isPlay)
	{
		if(isPlay)
		{
			currentTrack = Random.Range(0,music.Length);
			// PlayNewMusic runs when this clip ends and picks another random track; CancelInvoke
			// in the stop branch ends this chain.
			Invoke("PlayNewMusic", music[currentTrack].clip.length);
			music[currentTrack].Play();
		}
		else
		{
			CancelInvoke();
			music[currentTrack].Stop();
		}
	}
	
	public static void PlaySound(AudioClip clip)
	{
		if(PlayerData.isSound)
		{
			instance.sound.PlayOneShot(clip);
		}
	}
}
