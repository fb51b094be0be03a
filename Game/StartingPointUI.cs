/*
 * Handles cars crossing the start line and draws the row of count cells beside it. When a car's
 * collider enters the trigger, it may play a start sound and dust effect. It then starts, counts
 * down or ends the car's skill, depending on whether the scene is time attack, and finally calls
 * DidStart. Show lights cells, places the counter above them and writes current over total.
 */
using System;

public class StartingPointUI : RHMonoBehaviour
{
    public UnityEngine.SpriteRenderer[] m_cells;
    public UIGrid m_grid;

    public UnityEngine.Sprite m_onFreeSprite;
    public UnityEngine.Sprite m_offFreeSprite;

    public UnityEngine.Sprite m_onPaySprite;
    public UnityEngine.Sprite m_offPaySprite;

    public UnityEngine.Transform m_countTrans;
    public UnityEngine.TextMesh m_countTextMesh;

    /// <summary>
    /// Only objects with a CarObject are handled. Effect and skill work is skipped while
    /// car.IsStart is true, but DidStart still runs for every such car.
    /// </summary>
    void OnTriggerEnter2D(UnityEngine.Collider2D other)
    {
        var car = other.GetComponent<CarObject>();

        if (car == null) return;

        if (!car.IsStart)
        {
            var carData = car != null ? car.Car : null;

            if (carData != null)
            {
                // In time attack the sound and dust always play. Elsewhere they need effects
                // enabled and a 40% roll, and one of two clips is picked with even odds.
                if (Scene.TimeAttackGame == MRUser.Scene
                    || (DH_Singleton<MRUser>.Instance.EffectEnabled && UnityEngine.Random.value < 0.4f))
                {
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect,
                        UnityEngine.Random.value < 0.5f ? "line_start" : "line_start_2", false);
                    MRUtil.ShowTrackEffect(TrackEffectType.CarFireDust, this.cacheTransform.position);
                }

                Skill skill = carData.Skill;
                if (skill != null)
                {
                    // Outside time attack only a Warp skill can start here, when none is active
                    // and CheckRate passes.
                    if (MRUser.Scene != Scene.TimeAttackGame)
                    {
                        if (!carData.isActiveSkill && skill.SkillType == SkillType.Warp && skill.CheckRate())
                        {
                            car.StartSkill();
                        }
                    }
                    else
                    {
                        // In time attack each crossing counts an active skill down, and it ends
                        // once SkillCountDown returns true.
                        if (carData.isActiveSkill)
                        {
                            switch (skill.SkillType)
                            {
                                case SkillType.TransformationBall:
                                    if (carData.SkillCountDown())
                                    {
                                        car.EndSkill(true);

                                        // IncreaseRate is the chance of the strike effect: with
                                        // 0.3, about 3 in 10 endings show it and the rest show the
                                        // ball effect.
                                        if (UnityEngine.Random.value < skill.IncreaseRate)
                                        {
                                            MRUtil.ShowTrackEffect(TrackEffectType.StrikeEffect, this.cacheTransform.position);
                                        }
                                        else
                                        {
                                            MRUtil.ShowTrackEffect(TrackEffectType.BallEffect, this.cacheTransform.position);
                                        }

                                        MRUtil.ShowTrackEffect(TrackEffectType.DustBoom, this.cacheTransform.position); // 우주 먼지
                                    }
                                    break;
                                case SkillType.CloneTechnique:
                                    if (carData.SkillCountDown())
                                    {
                                        car.EndSkill(true);
                                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "skill_gold", false);
                                    }
                                    break;
                                case SkillType.Phoenix:
                                case SkillType.IncreaseGold:
                                case SkillType.Dash: 
                                case SkillType.Warp:
                                case SkillType.Dragon:
                                    if (carData.SkillCountDown())
                                    {
                                        car.EndSkill(true);
                                    }
                                    break;
                            }
                        }
                        else if (!car.FinishLap
                            && ((skill.SkillType == SkillType.Dash
                            || skill.SkillType == SkillType.CloneTechnique
                            || skill.SkillType == SkillType.TransformationBall
                            || skill.SkillType == SkillType.Dragon) && skill.CheckRate()))
                        {
                            car.StartSkill();
                        }
                    }
                }
            }
        }

        car.DidStart();
    }

    private DateTime m_preTime = DateTime.MinValue;
    /// <summary>
    /// Free cells come first, and cells below current use lit sprites. Example: current 3, free 2,
    /// pay 2 gives tot 4. Cells 0 and 1 are lit free, cell 2 is lit paid, cell 3 is unlit paid, any
    /// further cells are hidden, and the text is 3/4.
    /// </summary>
    public void Show(int current, int free, int pay)
    {
        int tot = free + pay;

        for (int i = 0; i < m_cells.Length; ++i)
        {
            m_cells[i].gameObject.SetActive(i < tot);

            if (i < tot)
            {
                m_cells[i].sprite = i < current ? (i < free ? m_onFreeSprite : m_onPaySprite) : (i < free ? m_offFreeSprite : m_offPaySprite);
            }
        }

        if (m_grid) m_grid.Reposition();

        if (m_countTrans)
        {
            var pos = m_countTrans.localPosition;
            // Each cell adds 0.14; for tot 4, y = 4 * 0.5 * 0.28 - 0.14 + 0.385 = 0.805.
            pos.y = tot * 0.5f * 0.28f - 0.14f + 0.385f; // 0.385 goes to top
            m_countTrans.localPosition = pos;
        }

        if (m_countTextMesh)
        {
            m_countTextMesh.text = string.Format("{0}/{1}", current, tot);
        }
    }
}
