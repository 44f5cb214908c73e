/*
 * Holds one shared instance, built on first access, with a music source and an effects source;
 * building it loads the MainMenu music clip and takes both starting volumes from Settings.Data.
 * Callers then change the volumes, mute or stop the music, and play named effects that are loaded
 * from the Sounds resource folder on each call.
 */
using UnityEngine;

// The game's sounds: a music source and an effects source.
public class SoundManager
{
	private static SoundManager _instance;

	private readonly AudioSource _music = new AudioSource();
	private readonly AudioSource _sfx = new AudioSource();

	private SoundManager()
	{
		_music.clip = Resources.Load<AudioClip>("Music/MainMenu");
		_music.volume = Settings.Data.VolumeMusic;
		_sfx.volume = Settings.Data.VolumeSfx;
	}

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SoundManager();
			}
			return _instance;
		}
	}

	public float MusicVolume
	{
		get { return _music.volume; }
		set { _music.volume = value; }
	}

	public float SfxVolume
	{
		get { return _sfx.volume; }
		set { _sfx.volume = value; }
	}

	public void MuteMusic(bool mute)
	{
		_music.mute = mute;
		// Unmuting also restarts the music, while muting only silences it and leaves it playing.
		if (!mute)
		{
			_music.Play();
		}
	}

	public void Stop()
	{
		_music.Stop();
	}

	public void PlaySound(string soundName)
	{
		_sfx.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + soundName), 1f);
	}
}
