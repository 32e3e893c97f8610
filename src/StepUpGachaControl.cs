/*
 * Drives the step-up gacha meter display from a before and an after StepUpGachaContainer, using a
 * main Animator, step Animators matched to the three meter_max thresholds, a slider and two number
 * displays. Open or MaterUp(before, after) store the containers, and MaterUp chooses a trigger for
 * the main Animator. The public _MaterAnimationEnd starts the _MaterUp coroutine, which counts the
 * meter up one point per frame. _NextMater carries any amount past the final threshold into a
 * fresh pass. Close, also reached by the EndCollider tap, resets the step animators and hides the
 * bonus and max objects.
 */
using UnityEngine;
using System.Collections;
using LitJson.CalreTo;
using System.Collections.Generic;

public class StepUpGachaInfoContainer
{
	public int	KeyID;
	public string HelpURL;
}
public class StepUpGachaAnimControl : MonoBehaviour {

	/// <summary>
	/// One row of the table MaterUp scans when the step changes. MyStage 1 or more matches any
	/// stage at or above it, 0 matches stage 0 only, and a negative value matches every stage.
	/// MyStep must equal the before step exactly, and MyTriger is fired on a match.
	/// </summary>
	[System.Serializable]
	public struct ANIMATION_CONDITION {
		public int MyStage;
		public int MyStep;
		public string MyTriger;
	}

	[SerializeField] private Animator				MyStepUpAnimator;
	[SerializeField] private Animator[]				MyMaterStep;
	[SerializeField] private UISlider				MyMaterSlider;
	/// <summary>
	/// Four slider stops: [0] for meter 0, and [1], [2], [3] for meter_max[0], [1], [2]; the slider
	/// is interpolated linearly between neighbouring stops.
	/// </summary>
	[SerializeField] private float[]				MyMaterSliderValue;
	[SerializeField] private AtlasNumber_v2			MyGetValueAtlasNumber;
	[SerializeField] private AtlasNumber_v2			MyRemainValueAtlasNumber;
	[SerializeField] private GameObject				MyBonusObject;
	[SerializeField] private GameObject				MyMeterMaxObject;
	[SerializeField] private string					MyNextMaterTriger;
	[SerializeField] private AudioSource			MyMaterUpAudio;
	[SerializeField] private ANIMATION_CONDITION[]	MyAnimationCondition;
	private UIAtlas									MyAtlas;
	private StepUpGachaContainer					MyBeforeContainer;
	private StepUpGachaContainer					MyAfterContainer;
	/// <summary>
	/// The trigger last chosen by MaterUp; _MaterUp reads it to decide whether to show the bonus
	/// object.
	/// </summary>
	private string									MyTriget;
	private bool									MyActive;
	
	public UIAtlas hasAtlas {
		set {
			MyAtlas = value;
		}
	}
	public bool isActive {
		get {
			return MyActive;
		}
	}

	public void PressCall_Click(string code) {
		switch (code) {
		case "EndCollider":
			CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
			Close();
			break;
		}
	}

	public void Set(UIAtlas at) {
		MyAtlas = at;
	}

	/// <summary>
	/// Stores only the before container; MyAfterContainer keeps whatever an earlier MaterUp left in
	/// it.
	/// </summary>
	public void Open(StepUpGachaContainer before) {
		MyActive = true;
		MyBeforeContainer = before;
		MyStepUpAnimator.SetTrigger("NOW");
	}
	public void MaterUp(StepUpGachaContainer before, StepUpGachaContainer after) {
		MyActive = true;
		MyBeforeContainer = before;
		MyAfterContainer = after;
		MaterUp();
	}
	public void _MaterAnimationEnd() {
		StartCoroutine(_MaterUp());
	}
	private IEnumerator _MaterUp() {
		if (string.Compare(MyTriget, "TWO_BONUS") == 0) {
			Global.SetActiveCompletion(MyBonusObject, true);
		}

		// The count-up sound plays at the current SE volume only when a clip is assigned, and it
		// is stopped under the same check.
		if (MyMaterUpAudio.clip != null) {
			MyMaterUpAudio.volume = CommonAudio.GetSeVolume();
			MyMaterUpAudio.Play();
		}

		int materValue = MyBeforeContainer.meter_value;
		// Each pass waits a frame, then adds one point; the else-if chain fires at most one step
		// per point, on the point that crosses a threshold. Example with meter_max [10,20,30],
		// before 8 and after 25: step 0 starts at 10, step 1 at 20, and the loop stops at 25 with
		// 5 shown as remaining.
		do {
			yield return null;
			int nowValue = materValue;
			materValue++;
			if (nowValue < MyBeforeContainer.meter_max[0] && MyBeforeContainer.meter_max[0] <= materValue)
			{
				Global.SetActiveCompletion(MyMaterStep[0].gameObject, true);
				MyMaterStep[0].SetTrigger("START");
			}
			else if (nowValue < MyBeforeContainer.meter_max[1] && MyBeforeContainer.meter_max[1] <= materValue)
			{
				Global.SetActiveCompletion(MyMaterStep[1].gameObject, true);
				MyMaterStep[1].SetTrigger("START");
			}
			else if (nowValue < MyBeforeContainer.meter_max[2] && MyBeforeContainer.meter_max[2] <= materValue)
			{
				Global.SetActiveCompletion(MyMaterStep[2].gameObject, true);
				MyMaterStep[0].SetTrigger("MAX");
				MyMaterStep[1].SetTrigger("MAX");
				MyMaterStep[2].SetTrigger("MAX");
				Global.SetActiveCompletion(MyMeterMaxObject, true);
			}
			int value = MyBeforeContainer.meter_max[2] - materValue;
			// The remaining count is clamped at 0, so a value past the final threshold is never
			// shown as negative.
			MyRemainValueAtlasNumber.hasValue = string.Format("{0}", (value <= 0)? 0:value); 
			_MaterSlider(materValue);
			// Reaching the final threshold jumps straight to the after value, which ends the loop.
			// With after 35, the count stops at 30 and MATER_MAX follows; the overflow is left to
			// _NextMater.
			if (materValue >= MyBeforeContainer.meter_max[2]) {
				materValue = MyAfterContainer.meter_value;
			}
		} while (materValue < MyAfterContainer.meter_value);

		if (MyMaterUpAudio.clip != null) {
			MyMaterUpAudio.Stop();
		}

		if (MyAfterContainer.meter_value >= MyBeforeContainer.meter_max[2]) {
			MyStepUpAnimator.SetTrigger("MATER_MAX");
		}
		else {
			MyStepUpAnimator.SetTrigger("TAP_WAIT");
		}
	}

	public void _NextMater() {
		// Starts a fresh meter from the overflow: with meter_max[2] 30 and after 35, after becomes
		// 5 and before 0, then MaterUp runs again on that range.
		MyAfterContainer.meter_value = MyAfterContainer.meter_value - MyBeforeContainer.meter_max[2];
		MyBeforeContainer.meter_value = 0;
		MaterUp();
	}

	public void Close() {
		MyActive = false;
		_Hide();
	}
	private void MaterUp() {
		// When before is greater than after there is nothing to count, so only the optional
		// MyNextMaterTriger fires and no trigger is chosen.
		if (MyBeforeContainer.meter_value > MyAfterContainer.meter_value)
		{
			if (!string.IsNullOrEmpty(MyNextMaterTriger)) {
				MyStepUpAnimator.SetTrigger(MyNextMaterTriger);
			}
			return;
		}
		MyTriget = "MATER_UP";
		// The condition table is read only when the step changed; the first matching row wins, and
		// with no match MATER_UP is fired.
		if (MyBeforeContainer.step != MyAfterContainer.step) {
			foreach (ANIMATION_CONDITION item in MyAnimationCondition) {
				bool stageMatch = false;
				if (item.MyStage >= 1)
				{
					if (MyBeforeContainer.stage >= item.MyStage)
					{
						stageMatch = true;
					}
				}
				else if (item.MyStage == 0)
				{
					if (MyBeforeContainer.stage == item.MyStage)
					{
						stageMatch = true;
					}
				}
				else {
					stageMatch = true;
				}
				if (stageMatch && MyBeforeContainer.step == item.MyStep) {
					MyTriget = item.MyTriger;
					break;
				}
			}
		}
		MyStepUpAnimator.SetTrigger(MyTriget);
	}
	private void _Hide() {
		MyStepUpAnimator.SetTrigger("HIDE");
		for (int i=0; i<MyMaterStep.Length; i++) {
			// Rebind returns each step animator to its default pose before HIDE, so a later show
			// starts from a clean state.
			MyMaterStep[i].Rebind();
			MyMaterStep[i].SetTrigger("HIDE");
			Global.SetActiveCompletion(MyMaterStep[i].gameObject, false);
		}
		
		Global.SetActiveCompletion(MyBonusObject, false);
		Global.SetActiveCompletion(MyMeterMaxObject, false);
	}
	private void _MaterSlider(int value) 
	{
		// Piecewise-linear mapping. Example with meter_max [10,20,30] and stops [0,0.3,0.6,1]:
		// value 15 falls in the second segment, the rate is (15-10)/10 = 0.5, and the slider is
		// 0.3 + 0.3 × 0.5 = 0.45. Values above meter_max[2] sit on the last stop.
		if (value <= MyBeforeContainer.meter_max[0]) {
			float changeRate = value / (float)MyBeforeContainer.meter_max[0];
			MyMaterSlider.value = MyMaterSliderValue[0] + (MyMaterSliderValue[1] - MyMaterSliderValue[0]) * changeRate;
		}
		else if (value <= MyBeforeContainer.meter_max[1]) {
			float changeRate = (value - MyBeforeContainer.meter_max[0]) / (float)(MyBeforeContainer.meter_max[1] - MyBeforeContainer.meter_max[0]);
			MyMaterSlider.value = MyMaterSliderValue[1] + (MyMaterSliderValue[2] - MyMaterSliderValue[1]) * changeRate;
		}
		else if (value <= MyBeforeContainer.meter_max[2]) {
			float changeRate = (value - MyBeforeContainer.meter_max[1]) / (float)(MyBeforeContainer.meter_max[2] - MyBeforeContainer.meter_max[1]);
			MyMaterSlider.value = MyMaterSliderValue[2] + (MyMaterSliderValue[3] - MyMaterSliderValue[2]) * changeRate;
		}
		else {
			MyMaterSlider.value = MyMaterSliderValue[3];
		}
	}

	/// <summary>
	/// Draws the resting state of MyBeforeContainer: each step whose threshold is met is shown, and
	/// all of them take the MAX pose once the final threshold is met. The gained amount appears
	/// only when an after container is set, and a full meter shows 0 remaining plus the max object.
	/// meter_max needs at least as many entries as MyMaterStep.
	/// </summary>
	private void _Set() {
		for (int i=0; i<MyMaterStep.Length; i++) {
			if (MyBeforeContainer.meter_value >= MyBeforeContainer.meter_max[i])
			{
				Global.SetActiveCompletion(MyMaterStep[i].gameObject, true);
				if (MyBeforeContainer.meter_value >= MyBeforeContainer.meter_max[2])
				{
					MyMaterStep[i].SetTrigger("MAX");
				}
				else {
					MyMaterStep[i].SetTrigger("SHOW");
				}
			}
			else {
				MyMaterStep[i].SetTrigger("HIDE");
				Global.SetActiveCompletion(MyMaterStep[i].gameObject, false);
			}
		}
		_MaterSlider(MyBeforeContainer.meter_value);

		if (MyAfterContainer != null) {
			MyGetValueAtlasNumber.hasAtlas = MyAtlas;
			MyGetValueAtlasNumber.hasValue = string.Format("{0}", MyAfterContainer.meter_value - MyBeforeContainer.meter_value);
		}

		MyRemainValueAtlasNumber.hasAtlas = MyAtlas;
		if (MyBeforeContainer.meter_value < MyBeforeContainer.meter_max[2])
		{
			MyRemainValueAtlasNumber.hasValue = string.Format("{0}",
				MyBeforeContainer.meter_max[2] - MyBeforeContainer.meter_value);
		}
		else {
			MyRemainValueAtlasNumber.hasValue = string.Format("{0}", 0);
			Global.SetActiveCompletion(MyMeterMaxObject, true);
		}
	}
}
