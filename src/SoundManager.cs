using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects and the music through audio sources on one object that lasts across
/// scene loads, so sounds go on until they are stopped. Several voices of one effect can play at
/// once, each at its own pitch. The same object in a later scene destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour 
{
	public enum SFXTypes 
	{
		alive, ambiance_birds, beam_swipe, blinking, bomb_hatch, boss_claw_grab_1,
		boss_claw_grab_2, boss_hit, boss_rattle, boy_aw_1, boy_aw_2, boy_aw_3,
		boy_aw_4, boy_call, boy_exhale_1, boy_fall, boy_gasp_1, boy_get_up_1,
		boy_get_up_2, boy_get_up_3, boy_get_up_4, boy_impact_1, boy_impact_2, boy_land,
		boy_laugh_1, boy_laugh_2, boy_shake_1, boy_thinking_1, boy_thinking_2, boy_yawn_1,
		boy_yawn_2, buzz, caw, crab_box, crumble_1, crumble_2,
		die, explosion_1, explosion_2, flap1, flap2, flapping_1,
		flapping_2, gate_close_1, gate_close_2, generator_loop, generator_start, goal,
		grandpa_chuckle, grandpa_notice, grandpa_ok, grandpa_shock, grandpa_thinking, grandpa_what,
		impact_metal_1, impact_metal_2, impact_metal_3, impact_rock_1, impact_rock_2, impact_rock_3,
		impact_wood_1, impact_wood_2, impact_wood_3, lightPowerUp3, lighting, metalExtend,
		metal_scrape_a1, metal_scrape_a2, metal_scrape_a3, metal_scrape_b1, metal_scrape_b2, metal_scrape_b3,
		musical_rise, rain_loop, ralnozo, revive, rise, rustle_1,
		rustle_2, rustle_small_1, rustle_small_2, scrape, seagull_gull, shock,
		sign_swing, spike_rise, spike_touch_in, spikes_touch_out, splash, stair_steps,
		stomp_impact, stomp_impact_big, stomp_lock, stomp_start, swipe, switch_press,
		ting, tug_boat_loop, tug_boat_start, waves_loop, waves_storm_loop, winch_end,
		winch_loop, windy_cliff, wood_on_wood_1, wood_on_wood_2, wood_on_wood_3, wood_squeek_1,
		wood_squeek_2, wood_step
	};

	public enum SoundMusicTypes 
	{
		room_complete
	};

	/// <summary>
	/// One clip per SFXTypes value, in the order they are declared.
	/// </summary>
	public AudioClip[] sfxClips;
	/// <summary>
	/// One clip per SoundMusicTypes value.
	/// </summary>
	public AudioClip[] musicClips;

	private static SoundManager _instance;
	private List<AudioSource> _voices = new List<AudioSource>();
	private AudioSource _music;

	void Awake () 
	{
		if(_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		_music = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A loop keeps playing until it is stopped, and is not started again while it plays. With
	/// noRepeat the effect is not started while the same effect is still playing.
	/// </summary>
	public static void PlaySFX(SFXTypes type, float volume, float pitch, bool loop = false, bool noRepeat = false)
	{
		AudioClip clip = _instance.sfxClips[(int)type];
		foreach(AudioSource v in _instance._voices)
		{
			if(v.clip == clip && v.isPlaying && (noRepeat || (loop && v.loop)))
			{
				return;
			}
		}

		AudioSource voice = _instance._voices.Find(v => !v.isPlaying);
		if(voice == null)
		{
			voice = _instance.gameObject.AddComponent<AudioSource>();
			_instance._voices.Add(voice);
		}
		voice.clip = clip;
		voice.volume = volume;
		voice.pitch = pitch;
		voice.loop = loop;
		voice.Play();
	}

	/// <summary>
	/// Stops every voice playing the effect.
	/// </summary>
	public static void stopSFX(SFXTypes type)
	{
		stop(type, false);
	}

	/// <summary>
	/// Stops the voices looping the effect; its one-shots play on.
	/// </summary>
	public static void stopLoopingSFX(SFXTypes type)
	{
		stop(type, true);
	}

	private static void stop(SFXTypes type, bool loopsOnly)
	{
		AudioClip clip = _instance.sfxClips[(int)type];
		foreach(AudioSource v in _instance._voices)
		{
			if(v.clip == clip && (v.loop || !loopsOnly))
			{
				v.Stop();
			}
		}
	}

	public static void stopAllSFX()
	{
		foreach(AudioSource v in _instance._voices)
		{
			v.Stop();
		}
	}

	/// <summary>
	/// Music plays on its own source, starting after delay seconds.
	/// </summary>
	public static void PlayMusic(SoundMusicTypes type, float volume, float delay, bool loop)
	{
		AudioSource m = _instance._music;
		m.clip = _instance.musicClips[(int)type];
		m.volume = volume;
		m.loop = loop;
		m.PlayDelayed(delay);
	}
}
