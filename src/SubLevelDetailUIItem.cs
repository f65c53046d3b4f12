using UnityEngine;
using UnityEngine.UI;

public class SubLevelDetailUIItem : MonoBehaviour {

	public Text IsCannonRotate;

	public Text IsCircleRotate;

	public Text CircleRotateSpeed;

	public Text CannonRotateSpeed;

	public Text CircleRotateDirection;

	public Text CannonRotateDirection;

	public Text LevelNo;

	public Text SubLevelTime;

	SubLevelDetails subLevelDetails;

	public void EditSubLevel(){

		UIManager.Instance.subLevelView.ShowView ();
		UIManager.Instance.subLevelView.OpenSubLevelEditor (subLevelDetails.mainLevelNo, subLevelDetails.levelNo);
		UIManager.Instance.LevelListView.HideView ();
	}

	public void SetSubLevelDetailUIItem(SubLevelDetails levelDetails){

		subLevelDetails = levelDetails;

		LevelNo.text = levelDetails.levelNo.ToString ();
		CircleRotateDirection.text = levelDetails.circleRotationDirection == RotationDirection.CLOCK_WISE ? "CW"  :"CCW";
		CannonRotateDirection.text = levelDetails.cannonRotationDirection == RotationDirection.CLOCK_WISE ? "CW" :"CCW";
		IsCircleRotate.text = levelDetails.isCircleRotating.ToString();
		IsCannonRotate.text = levelDetails.isCannonRotating.ToString();

		if (IsCircleRotate.text.Equals ("False")) {
			CircleRotateDirection.text = "NA";
		}

		if (IsCannonRotate.text.Equals ("False")) {
			CannonRotateDirection.text = "NA";
		}

		CircleRotateSpeed.text = levelDetails.circleRotationSpeed.ToString();
		CannonRotateSpeed.text = levelDetails.cannonRotationSpeed.ToString();
		SubLevelTime.text = levelDetails.time.ToString();
	}
}
