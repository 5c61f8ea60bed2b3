/*
 * Plays a timed sound track over the intro and lets a click skip it. The three lists hold one cue
 * per index (sound, start time in seconds, volume), so they must stay the same length. FixedUpdate
 * fires the next cue once Time.fixedTime passes its time, at most one cue per physics step. A
 * mouse click moves on to the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class RalnozoIntroControl : MonoBehaviour 
{
    int _index;
    float _targetTime;
    
    List<SoundManager.SFXTypes> sfxList = new List<SoundManager.SFXTypes>();
    List<float> sfxTime = new List<float>();
    List<float> sfxVol = new List<float>();

    bool _isTouched;
    
    void Start () 
    {
        _isTouched = false;
        
        SoundManager.PlaySFX(SoundManager.SFXTypes.waves_loop, 1.6f, 1, true, false);
        _index = 0;
            
        sfxList.Add(SoundManager.SFXTypes.flapping_1);
        sfxTime.Add(1.3f);
        sfxVol.Add(1.5f);
        
        sfxList.Add(SoundManager.SFXTypes.flapping_2);
        sfxTime.Add(2.4f);
        sfxVol.Add(1f);
        
        sfxList.Add(SoundManager.SFXTypes.caw);
        sfxTime.Add(3.3f);
        sfxVol.Add(1f);
        
        sfxList.Add(SoundManager.SFXTypes.caw);
        sfxTime.Add(5f);
        sfxVol.Add(1f);
        
        sfxList.Add(SoundManager.SFXTypes.wood_on_wood_1);
        sfxTime.Add(6f);
        sfxVol.Add(1);
        
        sfxList.Add(SoundManager.SFXTypes.crumble_2);
        sfxTime.Add(6.1f);
        sfxVol.Add(1);
        
        sfxList.Add(SoundManager.SFXTypes.metal_scrape_a1);
        sfxTime.Add(7.5f);
        sfxVol.Add(.4f);
        
        sfxList.Add(SoundManager.SFXTypes.metal_scrape_a2);
        sfxTime.Add(7.8f);
        sfxVol.Add(.4f);
        
        sfxList.Add(SoundManager.SFXTypes.metal_scrape_a3);
        sfxTime.Add(8.2f);
        sfxVol.Add(.4f);
        
        
        sfxList.Add(SoundManager.SFXTypes.metal_scrape_b1);
        sfxTime.Add(8.5f);
        sfxVol.Add(.2f);
        
        
        sfxList.Add(SoundManager.SFXTypes.metal_scrape_b3);
        sfxTime.Add(8.8f);
        sfxVol.Add(.2f);
        
        sfxList.Add(SoundManager.SFXTypes.winch_end);
        sfxTime.Add(9.5f);
        sfxVol.Add(.9f);

		//FINAL
    	sfxList.Add(SoundManager.SFXTypes.ralnozo);
        sfxTime.Add(10.5f);
        sfxVol.Add(.9f);

        
        // Time.fixedTime counts from the start of the game, so if this scene loads later, the
        // overdue cues fire one per step straight away.
        _targetTime = sfxTime[_index];
    }
    
    void Update()
    {
        // This check comes before the click test, so the scene change is asked for on the frame
        // after the click and on every frame after that.
        if(_isTouched)
        {
            GAFVideo.instance.proceedToNextScene();
        }


        if(Input.GetMouseButtonDown(0))
        {
            _isTouched = true;
        }
    }
    
    
    void FixedUpdate()
    {
        // Cues fire in list order. A cue whose time is earlier than the previous one's waits its
        // turn, then fires on the next step.
        if( Time.fixedTime > _targetTime )
        {

            SoundManager.PlaySFX(sfxList[_index], sfxVol[_index], 1, false, false );
            _index ++;
            
            
            if( _index < sfxList.Count )
            {
                _targetTime = sfxTime[_index];
            }
            else
            {
                // No time is past this, so nothing more plays.
                _targetTime = Mathf.Infinity;
            }
        }
    }

}
