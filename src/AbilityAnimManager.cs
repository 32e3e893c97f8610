/*
 * Shows an ability level-up effect: Init places the animator under a parent, Ready and End play
 * the before and after states, and Play sets the sprite for a level and starts the level-up state,
 * whose finish callers poll through isEnd.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityAnimManager : MonoBehaviour
{
    [SerializeField]
    private Animator m_Anim;
    [SerializeField]
    private SpriteRenderer m_Renderer;
    [SerializeField]
    private List<Sprite> m_Sprites = new List<Sprite>();

    public void End()
    {
        this.m_Anim.Play("ani_ability_after");
    }

    public void Init(Transform parent)
    {
        this.m_Anim.transform.parent = parent;
        this.m_Anim.transform.localPosition = new Vector3(-1f, -1f, 0f);
        this.m_Anim.transform.localScale = Vector3.one;
    }

    public bool isEnd
    {
        get
        {
            AnimatorStateInfo currentAnimatorStateInfo = this.m_Anim.GetCurrentAnimatorStateInfo(0);
            // True only while the level-up state is current on layer 0 and has played at least one
            // full pass; any other state gives false.
            return ((currentAnimatorStateInfo.fullPathHash == Animator.StringToHash("Base Layer.ani_ability_lvup")) && (currentAnimatorStateInfo.normalizedTime >= 1f));
        }
    }

    public void Play(int lv)
    {
        // lv is used directly as an index into m_Sprites, so it must be from 0 to Count - 1.
        this.m_Renderer.sprite = this.m_Sprites[lv];
        this.m_Anim.Play("ani_ability_lvup");
    }

    public void Ready()
    {
        this.m_Anim.Play("ani_ability_before");
    }
}
