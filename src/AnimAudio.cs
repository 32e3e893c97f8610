/*
 * Wraps an audio source and an animator: init parks the animator under a parent at zero offset and
 * unit scale, Play activates the object and starts the create clip, and isEnd polls it.
 */
using UnityEngine;

public class AnimAudio : MonoBehaviour {

    [SerializeField]
    AudioSource m_Audio;
    public AudioSource GetAudio { get { return m_Audio; } }

    [SerializeField]
    Animator m_Anim;
    public bool isEnd { get {
            // normalizedTime reaches 1 once layer 0's current state has played through; below 1 it
            // is still running.
            if (m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
                return false;
            }
            return true; } }
    public void init(Transform parent) {
        m_Anim.transform.parent = parent;
        m_Anim.transform.localPosition = new Vector3(0, 0, 0);
        m_Anim.transform.localScale = new Vector3(1, 1, 1);
    }

    public void Play () {
        gameObject.SetActive(true);
        m_Anim.Play("ani_ability_create");
	}
}
