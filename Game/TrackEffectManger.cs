/*
 * Pools the visual effects played on the track and on cars, and plays the sound tied to each
 * effect type. Start registers this manager with MRUtil and creates one instance per effect type
 * from the prefab array, which is indexed by the TrackEffectType value. Show asks
 * GetTrackEffectObject for an idle instance of the type, creating another from the prefab when
 * every existing one is busy. It then places the instance at a point or on a car, starts it and
 * plays the sound. Instances become reusable again when hiding returns them to Cache status.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackEffectManger : RHMonoBehaviour
{
    public GameObject[] m_trackEffectObjectItems;

    List<TrackEffectObject> m_effects = new List<TrackEffectObject>();

    void Start()
    {
        MRUtil.SetTrackEffectManger(this);

        // Types from CarStart up to value 20 are created up front, so m_trackEffectObjectItems
        // needs an entry at each of those indices; types above 20 are created only on demand.
        for(TrackEffectType i=TrackEffectType.CarStart; (int)i<21; ++i)
        {
            Util.CreateObject<TrackEffectObject>(cacheTransform, m_trackEffectObjectItems[(int)i], m_effects);
        }
    }

    public void Show(TrackEffectType type, Vector3 pt)
    {
        // With effects turned off, nothing is shown and no sound plays.
        if (DH_Singleton<MRUser>.Instance.EffectEnabled)
        {
            var effect = GetTrackEffectObject(type);
            if (effect)
            {                
                effect.Show(pt);
            }

            playSound(type);
        }
    }

    public void Show(TrackEffectType type, CarObject carObject)
    {
        // TimeAttackMyCar is shown even with effects off, and its sound case is silent anyway.
        if (!DH_Singleton<MRUser>.Instance.EffectEnabled && (type != TrackEffectType.TimeAttackMyCar)) { return; }

        if (carObject)
        {
            var effect = GetTrackEffectObject(type);
            if (effect)
            {
                // The effect's anchor decides whether it is attached to the car's center or
                // bottom.
                if (effect.VAnchor == VAnchor.Center)
                {
                    carObject.SetCenterObject(effect);
                }
                else
                {
                    carObject.SetBottomObject(effect);
                }

                effect.Show();
            }
        }

        // Reached even when carObject is null, so the sound can play without any visual.
        playSound(type);
    }

    private void playSound(TrackEffectType type)
    {
        switch(type)
        {
            // These types play no sound, and types not listed in the switch are silent too.
            case TrackEffectType.CarStart:
            case TrackEffectType.CarFireDust:
            case TrackEffectType.CarEarthDust:
            case TrackEffectType.BallEffect:
            case TrackEffectType.CoinEffect:
            case TrackEffectType.SmokeBoomEffect:
            case TrackEffectType.NightMareSmokeEffectObject:
            case TrackEffectType.TimeAttackMyCar:
                break;
            case TrackEffectType.CarFireBooster:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_power", false);
                break;

            case TrackEffectType.Phoenix:
            case TrackEffectType.CarIce:
            case TrackEffectType.SmokeEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_buff", false);
                break;
            case TrackEffectType.MusicalNote:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_speed", false);
                break;
            case TrackEffectType.DustBoom:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_skiny", false);
                break;
            case TrackEffectType.CloneTechnique:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_lai", false);
                break;
            case TrackEffectType.StrikeEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_big", false);
                break;
            case TrackEffectType.WarpEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_pierr", false);
                break;
            case TrackEffectType.TemptationEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_gold", false);
                break;
            case TrackEffectType.DragonEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_weggis", false);
                break;
            case TrackEffectType.BlueFlameEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_v", false);
                break;
            case TrackEffectType.ThunderStormEffect:
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_arasu", false);
                break;
        }            
    }

    public TrackEffectObject GetTrackEffectObject(TrackEffectType type)
    {
        // Linear search for the first idle instance of the type; only Cache status counts as free,
        // and TrackEffectObject sets it on Hide.
        for (int i = 0; i < m_effects.Count; ++i)
        {
            if (m_effects[i].Type == type && m_effects[i].status == CommonStatus.Cache)
            {
                return m_effects[i];
            }
        }        

        // With no idle instance, a new one is created from the prefab at the type's index, so the
        // pool grows with peak use and nothing here removes instances.
        return Util.CreateObject<TrackEffectObject>(cacheTransform, m_trackEffectObjectItems[(int)type], m_effects);        
    }
}
