/*
 * Plays a fixed schedule of sound effects for a story scene, timed against how long the level has
 * been running. Start starts a looping storm sound and a looping rain sound. It then fills six
 * parallel lists with one timed event per index and arms the first trigger time. FixedUpdate fires
 * at most one event per physics step, advancing _index; it also stops the rain once past 69 s and
 * requests one transition to "Title" once past 89.5 s. Update skips ahead on a mouse press, and
 * OnDestroy silences every effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryEndControl : MonoBehaviour
{
	/// <summary>
	/// Index of the next event to fire. Once it equals sfxList.Count the schedule is over, and the
	/// guard in FixedUpdate blocks any further playback.
	/// </summary>
	int _index;
	float _targetTime;
    bool _isTouched;
	/// <summary>
	/// Seconds added to Time.timeSinceLevelLoad in every timing check. A value of 2 would make the
	/// 15 s waves_loop event fire at 13 s of level time, and would bring the rain stop and the
	/// transition forward by the same amount.
	/// </summary>
	float _timeAdjust;
    bool _rainStopped;
    bool _inTransition;

    /// <summary>
    /// Entry i of each of the six lists describes one event, so entries must only be added through
    /// addSFXevent to keep the indices aligned.
    /// </summary>
    List<SoundManager.SFXTypes> sfxList = new List<SoundManager.SFXTypes>();
    List<float> sfxTime = new List<float>();
    List<float> sfxVol = new List<float>();
    List<float> sfxPitch = new List<float>();
    List<bool> sfxLoop = new List<bool>();
    List<bool> sfxStop = new List<bool>();

	void Start ()
	{
        _inTransition = false;
        _isTouched = false;
        SoundManager.PlaySFX(SoundManager.SFXTypes.waves_storm_loop, 1, 1, true);
        SoundManager.PlaySFX(SoundManager.SFXTypes.rain_loop, 0.9f, 1, true);
        _index = 0;
        _rainStopped = false;

        addSFXevent(SoundManager.SFXTypes.buzz, 0.5f, 0.6f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.lightPowerUp3, 0.7f, 1f, 0.7f, false, false);
        addSFXevent(SoundManager.SFXTypes.buzz, 1.8f, 0.6f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.buzz, 2, 0.6f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.lighting, 2.1f, 1f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.beam_swipe, 5.7f, 1f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.beam_swipe, 10.5f, 1f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.caw, 13.1f, 0.7f, 0.6f, false, false);
        addSFXevent(SoundManager.SFXTypes.caw, 13.5f, 0.7f, 0.7f, false, false);
        addSFXevent(SoundManager.SFXTypes.waves_loop, 15, 1, 1, true, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_thinking, 21, 0.4f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_what, 23.6f, 0.7f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_shock, 25.1f, 0.9f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.tug_boat_start, 27, 0.6f, 1, false, false);
        addSFXevent(SoundManager.SFXTypes.tug_boat_loop, 28, 0.6f, 1, true, false);
        addSFXevent(SoundManager.SFXTypes.tug_boat_loop, 31.3f, 1f, 1, false, true);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 31.7f, 0.2f, 0.6f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 32, 0.2f, 0.7f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 32.3f, 0.2f, 0.5f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 33, 0.2f, 0.6f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 33.3f, 0.2f, 0.8f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 33.6f, 0.2f, 0.7f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 34.2f, 0.2f, 0.5f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 34.5f, 0.2f, 0.8f, false, false);
        addSFXevent(SoundManager.SFXTypes.impact_rock_1, 34.8f, 0.2f, 0.7f, false, false);
        addSFXevent(SoundManager.SFXTypes.boy_gasp_1, 36.1f, 1f, 1.2f, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_shock, 37.3f, 1f, 0.8f, false, false);
        addSFXevent(SoundManager.SFXTypes.boy_laugh_2, 39.5f, 1, 0.9f, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_chuckle, 40.2f, 1f, 1.0f, false, false);
        addSFXevent(SoundManager.SFXTypes.boy_thinking_1, 45.0f, 1f, 1f, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_notice, 50.6f, 1f, 1f, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_thinking, 55f, 0.8f, 1f, false, false);
        addSFXevent(SoundManager.SFXTypes.swipe, 59f, 0.3f, 1f, false, false);
        addSFXevent(SoundManager.SFXTypes.grandpa_ok, 60f, 1f, 1f, false, false);
        addSFXevent(SoundManager.SFXTypes.boy_get_up_2, 61f, 1f, 0.9f, false, false);
        addSFXevent(SoundManager.SFXTypes.boy_laugh_1, 62f, 1f, 0.9f, false, false);
        addSFXevent(SoundManager.SFXTypes.windy_cliff, 68.5f, 1f, 1f, false, false);
        addSFXevent(SoundManager.SFXTypes.musical_rise, 70, 1.0f, 1.0f, false, false);

        // Arms the first trigger at 0.5 s. The list must be non-empty here, or sfxTime[0] throws.
        _targetTime = sfxTime[_index];
        
    }

    /// <summary>
    /// Appends one event at the same index of all six lists. Events must be added in ascending time
    /// order, because FixedUpdate only compares against the next index: an earlier time listed
    /// after a later one waits until the later one has fired. For a stop event, only type and t are
    /// used.
    /// </summary>
    void addSFXevent(SoundManager.SFXTypes type, float t, float vol, float pitch = 1f, bool looped = false, bool stopSFX = false)
    {
        sfxList.Add(type);
        sfxTime.Add(t);
        sfxVol.Add(vol);
        sfxPitch.Add(pitch);
        sfxLoop.Add(looped);
        sfxStop.Add(stopSFX);
    }

    void OnDestroy()
    {
        // Stops every effect when this object is destroyed, including the storm and rain loops and
        // the looped waves and tug boat sounds.
        SoundManager.stopAllSFX();
    }

	void Update ()
	{
        // A press is acted on from the frame after it is detected. Because _isTouched is never
        // cleared, proceedToNextScene is then called again on every later frame.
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

        // The strict > means an event fires on the first step after its time has passed. Since
        // only one event fires per step, the buzz events at 1.8 s and 2 s play on consecutive
        // steps even if elapsed time has already passed both.
        if(_index < sfxList.Count && Time.timeSinceLevelLoad + _timeAdjust > _targetTime)
        {
            // A stop event ends the named effect instead of playing it. For example, the 31.3 s
            // entry ends the tug_boat_loop that was started looping at 28 s.
            if (sfxStop[_index])
            {
                SoundManager.stopSFX(sfxList[_index]);
            }
            else
            {
                SoundManager.PlaySFX(sfxList[_index], sfxVol[_index], sfxPitch[_index], sfxLoop[_index]);
            }
            _index++;
            if(_index < sfxList.Count)
            {
                _targetTime = sfxTime[_index];
            }
            else
            {
                // Set past every scheduled time. The _index check above already prevents further
                // events.
                _targetTime = 100f;
            }
        }

        if (Time.timeSinceLevelLoad + _timeAdjust > 69.0f)
        {
            // The flag makes stopSFX run once, even though the time test stays true on every later
            // step.
            if (!_rainStopped)
            {
                _rainStopped = true;
                SoundManager.stopSFX(SoundManager.SFXTypes.rain_loop);
            }
        }

        if (Time.timeSinceLevelLoad + _timeAdjust > 89.5f)
        {
            if (!_inTransition)
            {
                _inTransition = true;
                // Runs once because of _inTransition. The lookup assumes an object tagged
                // GameController that carries a GameController component; if either is missing, it
                // throws.
                GameObject.FindWithTag("GameController").GetComponent<GameController>().addTransition("Title", true, true);
            }
        }
	}
}
