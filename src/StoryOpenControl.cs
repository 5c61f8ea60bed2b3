/*
 * Plays a long, time-ordered schedule of one-shot sound effects over a looping waves sound for a
 * story scene. Start starts the waves loop, fills four parallel lists (sound, trigger time,
 * volume, pitch), and caches the first trigger time. FixedUpdate compares Time.timeSinceLevelLoad
 * plus _timeAdjust against that cached time and plays at most one entry per physics step, then
 * advances _index and caches the next time. Every scheduled entry is played non-looping.
 * Independently, Update lets a mouse press move on through GAFVideo.instance.proceedToNextScene.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryOpenControl : MonoBehaviour
{
    /// <summary>
    /// Index of the next entry to play. When it reaches sfxList.Count the schedule is finished, and
    /// FixedUpdate's guard keeps it from reading past the lists.
    /// </summary>
    int _index;
    /// <summary>
    /// Cached copy of sfxTime[_index], so each step compares against one float instead of indexing
    /// the list.
    /// </summary>
    float _targetTime;
    bool _isTouched;
    /// <summary>
    /// Offset in seconds added to elapsed level time before every comparison, which shifts the
    /// whole schedule. A value of 1 would play the 0.5 s birds entry as soon as the level starts,
    /// and every later entry one second early.
    /// </summary>
    float _timeAdjust;
    bool _wavesLooping;
    
    /// <summary>
    /// Parallel lists: entry i of each list belongs to the same sound, so they must grow together
    /// through addSFXtoList.
    /// </summary>
    List<SoundManager.SFXTypes> sfxList = new List<SoundManager.SFXTypes>();
    List<float> sfxTime = new List<float>();
    List<float> sfxVol = new List<float>();
    List<float> sfxPitch = new List<float>();
    
	void Start ()
	{
        _isTouched = false;

        // Starts the background waves as a looping effect at volume 2, before any scheduled entry.
        // Nothing in this class stops it.
        SoundManager.PlaySFX(SoundManager.SFXTypes.waves_loop, 2, 1, true);
        _wavesLooping = true;
        _index = 0;
	
		// Arguments are sound, trigger time in seconds, volume and pitch. Entries must stay in
		// ascending time order, because FixedUpdate only ever tests the next index. An entry
		// listed after a later time cannot play until that later entry has fired.
		addSFXtoList(SoundManager.SFXTypes.ambiance_birds, 0.5f, 0.7f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_squeek_1, 1.0f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.splash, 2.0f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_call, 2.8f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.splash, 3.6f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 3.9f, 0.7f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 4.5f, 0.7f, 1f);
		addSFXtoList(SoundManager.SFXTypes.splash, 4.9f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 5.3f, 0.6f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 5.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 5.9f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.rise, 6.5f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.splash, 7.1f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.metalExtend, 7.2f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.blinking, 9.4f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_squeek_1, 10.8f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.blinking, 11.8f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 13.5f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 14.4f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 15.1f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.ambiance_birds, 17.0f, 0.7f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_land, 17.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_squeek_1, 18.0f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_get_up_2, 18.9f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.swipe, 19.0f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_squeek_1, 21.0f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_step, 21.5f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_step, 22.0f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_step, 22.5f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_step, 23f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.stair_steps, 23.8f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_squeek_1, 24.0f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 25.0f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_aw_2, 25.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 25.4f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 25.8f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 26.2f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 26.6f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.stair_steps, 26.9f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.wood_squeek_1, 27.0f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.ambiance_birds, 28f, 0.7f, 1f);
		// Runs of flap1 and flap2, alternating every 0.2 s, form continuous flapping. Each flap is
		// its own entry, so lengthening or shortening a run means adding or removing lines while
		// keeping the times ascending.
		addSFXtoList(SoundManager.SFXTypes.flap1, 30.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 30.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 31f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 31.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 31.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 31.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.windy_cliff, 32.0f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 32.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 33.0f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 33.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 33.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 33.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 34.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 34.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 34.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 34.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 35f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 35.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 35.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 35.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 35.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 36.0f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 36.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 36.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 36.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 36.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 37.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 37.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.impact_wood_1, 37.8f, 1f, 1f);
		// Only 0.05 s after the previous entry. Because one entry fires per step, this one plays
		// on the next fixed step at the earliest, so gaps shorter than the fixed timestep are
		// stretched to one step.
		addSFXtoList(SoundManager.SFXTypes.sign_swing, 37.85f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.swipe, 40.7f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.rustle_small_1, 41.4f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_thinking_2, 42.5f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_call, 43.3f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.impact_wood_3, 46.8f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.impact_wood_3, 47.1f, 0.5f, 1f);
		// Pitch values other than 1, such as 1.1 here or 0.8 below, are passed straight to PlaySFX
		// for that single play.
		addSFXtoList(SoundManager.SFXTypes.boy_call, 48.4f, 0.4f, 1.1f);
		addSFXtoList(SoundManager.SFXTypes.swipe, 49.7f, 0.2f, 0.8f);
		addSFXtoList(SoundManager.SFXTypes.shock, 50.5f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 51.8f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 52.5f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 53.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 53.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_gasp_1, 53.5f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 53.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 53.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.impact_rock_1, 54f, 0.2f, 1.2f);
		addSFXtoList(SoundManager.SFXTypes.blinking, 55.2f, 1f, 1.2f);
		addSFXtoList(SoundManager.SFXTypes.rustle_small_1, 55.8f, 0.2f, 1.5f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 56f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 56.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 56.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 56.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 56.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_get_up_1, 56.9f, 0.3f, 1.4f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 57f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 57.2f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 57.4f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 57.6f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.stair_steps, 58f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 59.4f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 59.6f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 59.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 60f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 60.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 60.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 60.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 60.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 61f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.seagull_gull, 61.1f, 0.2f, 1.1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 61.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 61.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 61.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 61.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 62f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 62.2f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flapping_2, 62.3f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.stair_steps, 62.4f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_exhale_1, 62.5f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.stair_steps, 63.2f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 63.4f, 1f, 0.8f);
		addSFXtoList(SoundManager.SFXTypes.stair_steps, 64f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_exhale_1, 64.1f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 67.4f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 67.6f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 67.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 68f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 68.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 68.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 68.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 68.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 69f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 69.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 69.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 69.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 69.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 70f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_exhale_1, 70.1f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 70.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 70.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 70.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 70.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 71f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 71.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 71.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 71.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_exhale_1, 71.7f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 71.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 72f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 72.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 72.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 72.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_get_up_1, 72.7f, 0.5f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 72.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 73f, 1f, 1.1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 73.4f, 1f, 1.1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 73.8f, 1f, 1.1f);
		addSFXtoList(SoundManager.SFXTypes.caw, 74.2f, 1f, 1.1f);
		addSFXtoList(SoundManager.SFXTypes.boy_aw_4, 74.3f, 0.4f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_impact_1, 75f, 0.8f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_shake_1, 75.5f, 0.8f, 1f);
		addSFXtoList(SoundManager.SFXTypes.impact_metal_3, 75.7f, 0.8f, 1f);
		addSFXtoList(SoundManager.SFXTypes.boy_fall, 76.2f, 0.8f, 0.8f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 77.4f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 77.6f, 0.1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 77.8f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 78f, 0.2f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 78.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 78.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 78.6f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 78.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 79f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 79.2f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 79.4f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.flap2, 79.6f, 0.3f, 1f);
		// From here the flap1 entries come only 0.1 s apart at pitch 1.3, which is faster than the
		// 0.2 s runs above.
		addSFXtoList(SoundManager.SFXTypes.flap1, 79.9f, 0.2f, 1.3f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 80f, 0.2f, 1.3f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 80.1f, 0.2f, 1.3f);
		addSFXtoList(SoundManager.SFXTypes.flap1, 80.2f, 0.2f, 1.3f);
		// Shares 80.2 s with the entry before it. Equal times play in list order on consecutive
		// steps, never on the same step.
		addSFXtoList(SoundManager.SFXTypes.flap1, 80.2f, 0.2f, 1.3f);
		addSFXtoList(SoundManager.SFXTypes.ting, 80.5f, 1f, 1f);
		addSFXtoList(SoundManager.SFXTypes.bomb_hatch, 83f, 0.6f, 1.2f);
		addSFXtoList(SoundManager.SFXTypes.stomp_impact, 83.8f, 0.3f, 1f);
		addSFXtoList(SoundManager.SFXTypes.impact_metal_3, 83.9f, 0.3f, 1f);
		// Last entry. After it fires, _index equals sfxList.Count and no further scheduled sound
		// plays, while the waves loop keeps running.
		addSFXtoList(SoundManager.SFXTypes.flapping_1, 84.0f, 1f, 1f);

        // Arms the first trigger at 0.5 s. At least one entry is required, or sfxTime[0] throws
        // ArgumentOutOfRangeException.
        _targetTime = sfxTime[_index];
        
    }

    /// <summary>
    /// Appends one entry at the same index of all four lists, which keeps sfxList[i], sfxTime[i],
    /// sfxVol[i] and sfxPitch[i] describing the same sound. Pitch defaults to 1 when omitted.
    /// </summary>
    void addSFXtoList(SoundManager.SFXTypes type, float t, float vol, float pitch = 1f)
    {
        sfxList.Add(type);
        sfxTime.Add(t);
        sfxVol.Add(vol);
        sfxPitch.Add(pitch);
    }


	void Update ()
	{
        // A press is handled from the frame after it is seen. Since _isTouched never resets,
        // proceedToNextScene is then called every frame from then on.
        if(_isTouched)
        {
            GAFVideo.instance.proceedToNextScene();
        }
        if(Input.GetMouseButtonDown(0))
        {
            _isTouched = true;
        }
	}

	void FixedUpdate ()
	{
        // Example: the cached target starts at 0.5. On the first step where elapsed time exceeds
        // 0.5, ambiance_birds plays at volume 0.7 and the target moves to 1.0 for wood_squeek_1.
        // If elapsed time jumps past several triggers at once, the backlog drains one entry per
        // step instead of all together.
        if(_index < sfxList.Count && Time.timeSinceLevelLoad + _timeAdjust > _targetTime)
        {
            // Looping is always false here, so only the waves started in Start keep repeating.
            SoundManager.PlaySFX(sfxList[_index], sfxVol[_index], sfxPitch[_index], false);
            _index++;
            if(_index < sfxList.Count)
            {
                _targetTime = sfxTime[_index];
            }
            else
            {
                // 100 is past the last scheduled time of 84 s. The _index test above already keeps
                // anything more from playing.
                _targetTime = 100f;
            }
        }
	}
}
