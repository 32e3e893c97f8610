/*
 * Switches an arrow button between active and inactive. Play fires the ON animator trigger, turns
 * the sprite white and enables clicks; Stop undoes each of these steps.
 */
using UnityEngine;

public class ArrowButtonPrefab : MonoBehaviour
{
  [SerializeField]
  private Animator MyAnimator;
  
  [SerializeField]
  private UISprite MyUISprite;
  
  [SerializeField]
  private Collider MyCollider;
    
  public void Play()
  {
    MyAnimator.ResetTrigger("OFF");
    MyAnimator.SetTrigger("ON");
    MyUISprite.color = Color.white;
    MyCollider.enabled = true;
  }
  
  public void Stop()
  {
    MyAnimator.ResetTrigger("ON");
    MyAnimator.SetTrigger("OFF");
    MyUISprite.color = Color.gray;
    MyCollider.enabled = false;
  }
}
