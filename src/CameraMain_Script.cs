/*
 * Fits an orthographic camera to a 960x640 design view and zooms it for skill scenes. Awake sets
 * the viewport rect from the screen aspect, and Start sets the orthographic size to 276. During a
 * skill, either SkillUpdate tweens the size toward a target set by SetSkillStart or SetSkillEnd,
 * or LateUpdate makes the size follow the z scale of an animated transform. The scale flag set by
 * those setters holds off the follow until the tween ends.
 */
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
  /// <summary>
  /// True while SkillUpdate is tweening orthographicSize toward mSkillNextScale. LateUpdate does
  /// nothing while it is set.
  /// </summary>
  private bool mSkillScaleFlag;
  /// <summary>
  /// Set only together with a non-null mSkillAnimTrans, which LateUpdate reads.
  /// </summary>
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

  /// <summary>
  /// Returns 2 minus the current size, mirroring it about 1, so a size of 0.8 gives 1.2. This class
  /// sets mNowCameraSize only in Start, to 1, so after Start this returns 1.
  /// </summary>
  public float GetCameraScaleReciprocal()
  {
    return 1f + (1f - this.mNowCameraSize);
  }

  public float GetCameraInitScale()
  {
    return this.mInitCameraSize;
  }

  /// <summary>
  /// With both sizes at 1 after Start, this returns 1.
  /// </summary>
  public float GetGameScale()
  {
    return this.mDefCameraSize / this.mNowCameraSize;
  }

  /// <summary>
  /// The target is 320 divided by set_scale, and each SkillUpdate steps a fifth of its distance
  /// from 320. The tween starts from the current size, though, which is 276 after Start. For
  /// set_scale 2 the target is 160 and the step is 32, so 276 reaches 148 on the fourth call and
  /// snaps to 160.
  /// </summary>
  public void SetSkillStart(float set_scale)
  {
    this.mSkillScaleFlag = true;
    this.mSkillBeforeScale = 320f;
    this.mSkillNextScale = this.mSkillBeforeScale / set_scale;
    this.mCalcSpeed = System.Math.Abs(this.mSkillNextScale - this.mSkillBeforeScale);
    this.mCalcSpeed /= 5f;
  }

  /// <summary>
  /// Heads back to 276 in steps of a fifth of the distance from the current size. If the size is
  /// already 276, the step is 0 and SkillUpdate finishes on its first call.
  /// </summary>
  public void SetSkillEnd()
  {
    this.mSkillBeforeScale = 276f;
    this.mSkillNextScale = this.mSkillBeforeScale;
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
    // Unity's bool conversion makes this false for a null or destroyed object, and that case
    // clears the follow instead.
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
    // The returned base rect is dropped. Only the camera rect and mResolutionPosScale are kept.
    this.calc_aspect(960f, 640f, 1136f, out this.mResolutionPosScale);
    this.mDefCameraSize = 1f;
    this.mInitCameraSize = 0.8625f;
  }

  private Rect calc_aspect(float width, float height, float sub_wid, out float res_scale)
  {
    float baseAspect = width / height;
    float screenAspect = Screen.width / (float) Screen.height;
    float aspectRatio = screenAspect / baseAspect;
    Rect baseRect = new Rect(0.0f, 0.0f, 1f, 1f);
    // The screen is narrower than 3:2, so the view is letterboxed. On 4:3, aspectRatio = 1.333 / 1.5 =
    // 0.889, which gives y = 0.056 and height = 0.889.
    if ((double) aspectRatio < 1.0)
    {
      baseRect.x = 0.0f;
      baseRect.width = 1f;
      baseRect.y = (1f - aspectRatio) / 2f;
      baseRect.height = aspectRatio;
      // Converts screen pixels to the 960 design width, e.g. 960 / 1024 = 0.9375 on a 1024x768
      // screen.
      res_scale = width / Screen.width;
      this.transform.GetComponent<Camera>().rect = baseRect;
    }
    else
    {
      // The screen is 3:2 or wider. The rect applied to the camera is built from sub_wid, not
      // width, while the 960-based baseRect is what gets returned. At 16:9, wideViewWidth = 1.775 / 1.778 =
      // 0.998, so x is about 0.001. At 16:10, wideViewWidth = 1.109 and x = -0.055.
      float viewWidth = 1f / aspectRatio;
      baseRect.x = (1f - viewWidth) / 2f;
      baseRect.width = viewWidth;
      baseRect.y = 0.0f;
      baseRect.height = 1f;
      // Converts screen pixels to the 640 design height, e.g. 640 / 1080 = 0.593 on 1920x1080.
      res_scale = height / Screen.height;
      Rect wideRect = new Rect(0.0f, 0.0f, 1f, 1f);
      float wideAspect = sub_wid / height;
      float wideAspectRatio = screenAspect / wideAspect;
      float wideViewWidth = 1f / wideAspectRatio;
      wideRect.x = (1f - wideViewWidth) / 2f;
      wideRect.width = wideViewWidth;
      wideRect.y = 0.0f;
      wideRect.height = 1f;
      this.transform.GetComponent<Camera>().rect = wideRect;
    }
    return baseRect;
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
    this.transform.GetComponent<Camera>().orthographicSize = 276f;
  }

  /// <summary>
  /// Runs after the frame's updates, so the size follows mSkillAnimTrans after it has moved. A z
  /// scale of 1 gives mSkillBeforeScale, and 2 gives half of it.
  /// </summary>
  private void LateUpdate()
  {
    if (!this.mBattleManager.GetGameSkillFlag() || this.mSkillScaleFlag || !this.mSkillTransFlag)
      return;
    this.transform.GetComponent<Camera>().orthographicSize = this.mSkillBeforeScale / this.mSkillAnimTrans.localScale.z;
  }

  /// <summary>
  /// Called from outside on each step while mSkillScaleFlag is set. It moves the size by mCalcSpeed
  /// toward mSkillNextScale. Once the size reaches or passes the target, it snaps to the target and
  /// clears the flag, which lets LateUpdate resume.
  /// </summary>
  public void SkillUpdate()
  {
    if (!this.mSkillScaleFlag)
      return;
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
