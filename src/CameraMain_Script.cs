using System;
using UnityEngine;

public class CameraMain_Script : MonoBehaviour
{
  private const float SKILL_INIT_CAMERA_FRAME = 5f;
  public BattleManager_Script mBattleManager;
  private float mDefCameraSize;
  private float mNowCameraSize;
  private float mInitCameraSize;
  private bool mSkillFlag;
  private bool mSkillScaleFlag;
  private bool mSkillTransFlag;
  private float mSkillNextScale;
  private float mSkillBeforeScale;
  private float mResolutionPosScale;
  private float mCalcSpeed;
  private Transform mSkillAnimTrans;

  public float GetPosScale()
  {
    return this.mResolutionPosScale;
  }

  public float GetCameraScale()
  {
    return this.mNowCameraSize;
  }

  public float GetCameraScaleReciprocal()
  {
    // Mirrors the size around 1 instead of dividing: a size of 0.8 gives 1.2.
    return 1f + (1f - this.mNowCameraSize);
  }

  public float GetCameraInitScale()
  {
    return this.mInitCameraSize;
  }

  public float GetGameScale()
  {
    return this.mDefCameraSize / this.mNowCameraSize;
  }

  public void SetSkillStart(float set_scale)
  {
    this.mSkillScaleFlag = true;
    this.mSkillBeforeScale = 320f;
    // set_scale must be non-zero. A set_scale of 2 targets 160 from 320.
    this.mSkillNextScale = this.mSkillBeforeScale / set_scale;
    this.mCalcSpeed = System.Math.Abs(this.mSkillNextScale - this.mSkillBeforeScale);
    // Splits the distance into 5 equal steps, the value SKILL_INIT_CAMERA_FRAME names. 320 to 160
    // moves 32 per SkillUpdate.
    this.mCalcSpeed /= 5f;
  }

  public void SetSkillEnd()
  {
    this.mSkillBeforeScale = 276f;
    this.mSkillNextScale = this.mSkillBeforeScale;
    // Measured from the current size, so the return to 276 takes about 5 steps wherever the zoom
    // stopped.
    this.mCalcSpeed = System.Math.Abs(this.mSkillNextScale - this.transform.GetComponent<Camera>().orthographicSize);
    this.mCalcSpeed /= 5f;
    this.mSkillScaleFlag = true;
  }

  public void SetSkillFlag(bool set)
  {
    this.mSkillFlag = set;
  }

  public void SetStartSkillTrans(Transform tSet)
  {
    if ((bool) tSet)
    {
      this.mSkillAnimTrans = tSet;
      this.mSkillTransFlag = true;
    }
    else
    {
      this.mSkillAnimTrans = null;
      this.mSkillTransFlag = false;
    }
  }

  public void SetEndSkillTrans()
  {
    this.mSkillAnimTrans = null;
    this.mSkillTransFlag = false;
  }

  public bool IsSkillFlag()
  {
    return this.mSkillFlag;
  }

  public bool IsSkillScaleFlag()
  {
    return this.mSkillScaleFlag;
  }

  public bool IsSkillTransFlag()
  {
    return this.mSkillTransFlag;
  }

  private void Awake()
  {
    // The reference layout is 960x640 (3:2). 1136 is the wider width that extra-wide screens are
    // allowed to show.
    this.calc_aspect(960f, 640f, 1136f, out this.mResolutionPosScale);
    this.mDefCameraSize = 1f;
    // 0.8625 is 276 / 320, the resting orthographic size relative to the size a skill zoom starts
    // from.
    this.mInitCameraSize = 0.8625f;
  }

  private Rect calc_aspect(float width, float height, float sub_wid, out float res_scale)
  {
    float num1 = width / height;
    float num2 = Screen.width / (float) Screen.height;
    float num3 = num2 / num1;
    Rect rect1 = new Rect(0.0f, 0.0f, 1f, 1f);
    // The screen is narrower than 3:2, so the view is letterboxed. On 4:3, num3 = 1.333 / 1.5 =
    // 0.889, which gives y = 0.056 and height = 0.889.
    if ((double) num3 < 1.0)
    {
      rect1.x = 0.0f;
      rect1.width = 1f;
      rect1.y = (1f - num3) / 2f;
      rect1.height = num3;
      res_scale = width / Screen.width;
      this.transform.GetComponent<Camera>().rect = rect1;
    }
    else
    {
      // The screen is 3:2 or wider. The rect applied to the camera is built from sub_wid, not
      // width, while the 960-based rect1 is what gets returned. At 16:9, num7 = 1.775 / 1.778 =
      // 0.998, so x is about 0.001. At 16:10, num7 = 1.109 and x = -0.055.
      float num4 = 1f / num3;
      rect1.x = (1f - num4) / 2f;
      rect1.width = num4;
      rect1.y = 0.0f;
      rect1.height = 1f;
      res_scale = height / Screen.height;
      Rect rect2 = new Rect(0.0f, 0.0f, 1f, 1f);
      float num5 = sub_wid / height;
      float num6 = num2 / num5;
      float num7 = 1f / num6;
      rect2.x = (1f - num7) / 2f;
      rect2.width = num7;
      rect2.y = 0.0f;
      rect2.height = 1f;
      this.transform.GetComponent<Camera>().rect = rect2;
    }
    return rect1;
  }

  private void Start()
  {
    this.mSkillFlag = false;
    this.mSkillScaleFlag = false;
    this.mSkillTransFlag = false;
    this.mSkillNextScale = 1f;
    this.mSkillBeforeScale = 1f;
    this.mCalcSpeed = 0.0f;
    this.mNowCameraSize = this.mDefCameraSize;
    // 276 is the resting size, and SetSkillEnd returns to it.
    this.transform.GetComponent<Camera>().orthographicSize = 276f;
  }

  private void LateUpdate()
  {
    // Follows the skill animation only while a skill runs, no zoom tween is active and a transform
    // is set. LateUpdate sees the scale after animation has applied it this frame. A z scale of 0
    // divides by zero.
    if (!this.mBattleManager.GetGameSkillFlag() || this.mSkillScaleFlag || !this.mSkillTransFlag)
      return;
    this.transform.GetComponent<Camera>().orthographicSize = this.mSkillBeforeScale / this.mSkillAnimTrans.localScale.z;
  }

  public void SkillUpdate()
  {
    if (!this.mSkillScaleFlag)
      return;
    // Must be called once per step from outside. When a step reaches or passes the target, the
    // size snaps to the target and the tween ends.
    if (this.mSkillNextScale > (double) this.transform.GetComponent<Camera>().orthographicSize)
    {
      this.transform.GetComponent<Camera>().orthographicSize += this.mCalcSpeed;
      if (this.mSkillNextScale > (double) this.transform.GetComponent<Camera>().orthographicSize)
        return;
      this.transform.GetComponent<Camera>().orthographicSize = this.mSkillNextScale;
      this.mSkillScaleFlag = false;
    }
    else
    {
      this.transform.GetComponent<Camera>().orthographicSize -= this.mCalcSpeed;
      if (this.mSkillNextScale < (double) this.transform.GetComponent<Camera>().orthographicSize)
        return;
      this.transform.GetComponent<Camera>().orthographicSize = this.mSkillNextScale;
      this.mSkillScaleFlag = false;
    }
  }
}
