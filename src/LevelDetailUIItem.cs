/*
 * Fills one row of the level list with a level's settings as text and provides the row's edit,
 * delete and play actions. Each action finds its level by parsing the level-number label, so
 * SetLevelDetailUIItem must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using SmartLocalization;

public class LevelDetailUIItem : MonoBehaviour {

	[SerializeField] private Text _isCannonRotate;
	[SerializeField] private Text _isCircleRotate;
	[SerializeField] private Text _circleRotateSpeed;
	[SerializeField] private Text _cannonRotateSpeed;
	[SerializeField] private Text _circleRotateDirection;
	[SerializeField] private Text _cannonRotateDirection;
	[SerializeField] private Text _levelNo;
	[SerializeField] private Text _noOfBalls;

	/// <summary>
	/// These properties swap the Text components themselves, not the strings they show.
	/// </summary>
	public Text LevelNo{
		get{
			return _levelNo;
		}
		set{
			_levelNo = value;
		}
	}

	public Text IsCannonRotate{
		get{
			return _isCannonRotate;
		}
		set{
			_isCannonRotate = value;
		}
	}

	public Text IsCircleRotate{
		get{
			return _isCircleRotate;
		}
		set{
			_isCircleRotate = value;
		}
	}

	public Text CircleRotateSpeed{
		get{
			return _circleRotateSpeed;
		}
		set{
			_circleRotateSpeed = value;
		}
	}

	public Text CannonRotateSpeed{
		get{
			return _cannonRotateSpeed;
		}
		set{
			_cannonRotateSpeed = value;
		}
	}
	
	public Text CircleRotateDirection{
		get{
			return _circleRotateDirection;
		}
		set{
			_circleRotateDirection = value;
		}
	}

	public Text CannonRotateDirection{
		get{
			return _cannonRotateDirection;
		}
		set{
			_cannonRotateDirection = value;
		}
	}

	public Text NoOfBalls{
		get{
			return _noOfBalls;
		}
		set{
			_noOfBalls = value;
		}
	}

	[SerializeField] private void Start () {
	
	}

	/// <summary>
	/// int.Parse throws a FormatException if the label does not hold a whole number, for example
	/// before the row is filled.
	/// </summary>
	public void EditLevel(){
		UIManager.Instance.mainLevelView.ShowView ();
		UIManager.Instance.mainLevelView.OpenLevelEditor (int.Parse(LevelNo.text));
		UIManager.Instance.LevelListView.HideView ();
		UIManager.Instance.gameOverView.HideView ();
	}

	public void DeleteLevel(){
		Debug.Log ("delete level");
		// Removing a key that is not present does nothing. The table is saved to prefs before the
		// list view is refreshed.
		LevelManager.Instance.levels.Remove (int.Parse(LevelNo.text));
		LevelManager.Instance.SavelevelList ();
		UIManager.Instance.LevelListView.FetchMainLevelist ();
	}

	public void Play(){
		// The chosen level number is carried across the scene reload in PlayerPrefs under the
		// kapadi key, and then scene index 0 is loaded.
		PlayerPrefs.SetInt ("kapadi", int.Parse (_levelNo.text));
		Application.LoadLevel (0);
	}

	public void SetLevelDetailUIItem(Leveldetails levelDetails){
		
		LevelNo.text = levelDetails.levelNo.ToString ();
		// Any direction other than CLOCK_WISE shows as CCW.
		CircleRotateDirection.text = levelDetails.circleRotationDirection == RotationDirection.CLOCK_WISE ? "CW"  :"CCW";
		CannonRotateDirection.text = levelDetails.cannonRotationDirection == RotationDirection.CLOCK_WISE ? "CW" :"CCW";
		IsCircleRotate.text = levelDetails.isCircleRotating.ToString();
		IsCannonRotate.text = levelDetails.isCannonRotating.ToString();


		// bool.ToString yields True or False, so a part that does not rotate shows NA instead of a
		// direction. For example, a stopped circle set to CLOCK_WISE shows NA.
		if (IsCircleRotate.text.Equals ("False")) {
			CircleRotateDirection.text = "NA";
		}

		if (IsCannonRotate.text.Equals ("False")) {
			CannonRotateDirection.text = "NA";
		}


		CircleRotateSpeed.text = levelDetails.circleRotationSpeed.ToString();
		CannonRotateSpeed.text = levelDetails.cannonRotationSpeed.ToString();
		NoOfBalls.text = levelDetails.totalNoOfBalls.ToString();
	}
}
