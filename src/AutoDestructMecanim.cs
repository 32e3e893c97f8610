/*
 * Destroys its object after one play of the current layer-0 animation, using the assigned Animator
 * or one found on the same object.
 */
using UnityEngine;

public class AutoDestructMecanim : MonoBehaviour
{
	public Animator Anim;

	private bool Init;

	private void Start()
	{
		if (Anim == null)
		{
			Anim = base.transform.GetComponent<Animator>();
		}
	}

	private void Update()
	{
		if (Init || !Anim)
		{
			return;
		}
		// Waits until the state has started so its length is read from the playing state; Init
		// stops the destroy being scheduled twice.
		if (Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.01f)
		{
			AnimatorStateInfo currentAnimatorStateInfo = Anim.GetCurrentAnimatorStateInfo(0);
			Object.Destroy(base.gameObject, currentAnimatorStateInfo.length);
			Init = true;
		}
	}
}
