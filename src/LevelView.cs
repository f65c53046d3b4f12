/*
 * A level editor form that copies a main level's or sub level's settings into toggles and input
 * fields, and writes edited values back through LevelManager. The open methods and InitializeView
 * fill the controls from a details object. The save methods first check that the required fields
 * are not empty, then parse the fields, update LevelManager's levels, save the list and record the
 * level as the last one. MainLevel is shared state: saving a sub level, listing sub levels and
 * editing default balls all act on whichever main level was loaded or saved most recently.
 * Direction toggles map on to CLOCK_WISE and off to ANTICLOCK_WISE both when loading and when
 * saving.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelView : BaseView {

	/// <summary>
	/// Set by every open path, by InitializeView and by SaveList; ShowSubLevelList will not proceed
	/// while it is null.
	/// </summary>
	public MainLevelDetails MainLevel { get; set; }

	/// <summary>
	/// Replaced by a new object on each sub-level save, so the instance loaded by
	/// OpenSubLevelEditor is not edited in place.
	/// </summary>
	public SubLevelDetails SubLevel { get; set; }

	public Toggle isCircleRotating;

	public Toggle isCannonRotating;

	public InputField circleRotationSpeed;
	
	public InputField cannonRotationSpeed;
	
	public InputField noOfBalls;

	public Toggle circleRotationDirection;

	public Toggle cannonRotationDirection;

	public InputField levelNoInputField;

	/// <summary>
	/// Holds the same list reference as the loaded level and is written back into MainLevel when
	/// the main level is saved.
	/// </summary>
	public List<Vector3Serializer> defaultBallList= new List<Vector3Serializer>();
	
	/// <summary>
	/// Shows validation errors, one line per empty field, and also any text passed to SetStatus.
	/// </summary>
	public Text errorMsg;

	public Text title;

	public InputField subLevelTime;
	
	/// <summary>
	/// Shows the form and fills it from the given level; the title uses that level's own number.
	/// </summary>
	public void OpenLevelEditor(MainLevelDetails levelsDetails){
		
		ShowView();

		ClearErrorMessage();

		MainLevel = levelsDetails;

		defaultBallList = levelsDetails.defaultBallList;

		isCircleRotating.isOn = levelsDetails.isCircleRotating;
		
		isCannonRotating.isOn = levelsDetails.isCannonRotating;
		
		circleRotationSpeed.text = levelsDetails.circleRotationSpeed.ToString(); 
		
		cannonRotationSpeed.text =levelsDetails.cannonRotationSpeed.ToString();

		noOfBalls.text = levelsDetails.totalNoOfBalls.ToString();

		// Toggle on means CLOCK_WISE; off means ANTICLOCK_WISE, matching how the save methods
		// read it back.
		circleRotationDirection.isOn = levelsDetails.circleRotationDirection ==RotationDirection.CLOCK_WISE;

		cannonRotationDirection.isOn =  levelsDetails.cannonRotationDirection ==RotationDirection.CLOCK_WISE;

		levelNoInputField.text = levelsDetails.levelNo.ToString();

		title.text = "MAIN LEVEL "+levelsDetails.levelNo.ToString();
	}

	/// <summary>
	/// Does the same as the other overload, but fetches the level from LevelManager by number; the
	/// title uses the requested number.
	/// </summary>
	public void OpenLevelEditor(int _levelNo){
		
		ShowView();

		ClearErrorMessage();
		
		MainLevelDetails mainLevelDetails = LevelManager.Instance.GetLevelDetails(_levelNo);

		MainLevel = mainLevelDetails;
		
		defaultBallList = mainLevelDetails.defaultBallList;

		isCircleRotating.isOn = mainLevelDetails.isCircleRotating;
		
		isCannonRotating.isOn = mainLevelDetails.isCannonRotating;
		
		circleRotationSpeed.text = mainLevelDetails.circleRotationSpeed.ToString(); 
		
		cannonRotationSpeed.text =mainLevelDetails.cannonRotationSpeed.ToString();
		
		noOfBalls.text = mainLevelDetails.totalNoOfBalls.ToString();
		
		circleRotationDirection.isOn = mainLevelDetails.circleRotationDirection ==RotationDirection.CLOCK_WISE;
		
		cannonRotationDirection.isOn =  mainLevelDetails.cannonRotationDirection ==RotationDirection.CLOCK_WISE;
		
		levelNoInputField.text = mainLevelDetails.levelNo.ToString();

		title.text = "MAIN LEVEL "+_levelNo.ToString();
	}
	
	/// <summary>
	/// Looks up the sub level by key in the main level's subLevels dictionary, so a missing key
	/// makes the indexer throw. The ball count field is left untouched and the time field is filled
	/// instead. The level number field shows the sub level's own number, which the save path reads
	/// back as its key.
	/// </summary>
	public void OpenSubLevelEditor(int _levelNo, int _subLevelNo){
		
		ClearErrorMessage();
		
		MainLevelDetails mainLevelDetails = LevelManager.Instance.GetLevelDetails(_levelNo);
		MainLevel = mainLevelDetails;

		SubLevelDetails subLevelDetails = mainLevelDetails.subLevels[_subLevelNo];

		SubLevel = subLevelDetails;

		isCircleRotating.isOn = subLevelDetails.isCircleRotating;
		
		isCannonRotating.isOn = subLevelDetails.isCannonRotating;
		
		circleRotationSpeed.text = subLevelDetails.circleRotationSpeed.ToString(); 
		
		cannonRotationSpeed.text =subLevelDetails.cannonRotationSpeed.ToString();
		
		circleRotationDirection.isOn = subLevelDetails.circleRotationDirection ==RotationDirection.CLOCK_WISE;
		
		cannonRotationDirection.isOn =  subLevelDetails.cannonRotationDirection ==RotationDirection.CLOCK_WISE;
		
		levelNoInputField.text = subLevelDetails.levelNo.ToString();

		subLevelTime.text = subLevelDetails.time.ToString();

		title.text = "SUB LEVEL OF "+_levelNo.ToString();
	}
	
	/// <summary>
	/// Restores the normal time scale and clears the pause flag before hiding the form.
	/// </summary>
	public void Resume(){
		
		Time.timeScale = 1;
		
		GameManager.Instance.isPaused = false;
		
		HideView();
	}
	
	public void LoadSubLevelView(){

		UIManager.Instance.subLevelView.ShowView();

		UIManager.Instance.subLevelView.MainLevel = MainLevel;

		ClearErrorMessage();
	}

	/// <summary>
	/// Upserts a freshly built sub level into MainLevel.subLevels, keyed by the typed number. For
	/// example, typing 3 replaces an existing sub level 3 or adds a new one. MainLevel is then
	/// stored, saved and recorded as the last level, and the sub level list is shown.
	/// </summary>
	public void SaveSubLevel(){

		if (IsValidateSubLevel()) {

			StoreToSublevelDetails();
						
			print(MainLevel.levelNo);

			if(!MainLevel.subLevels.ContainsKey(SubLevel.levelNo)){
				
				MainLevel.subLevels.Add(SubLevel.levelNo,SubLevel);
			}
			else{
				
				MainLevel.subLevels[SubLevel.levelNo] = SubLevel;
			}
			
			LevelManager.Instance.GetlevelList();
			// The indexer assignment adds or replaces MainLevel under its number.
			LevelManager.Instance.levels[MainLevel.levelNo] = MainLevel;

			LevelManager.Instance.SavelevelList();

			LevelManager.Instance.SaveLastLevel(MainLevel);

			ShowSubLevelList();
		}
	}
	
	/// <summary>
	/// If the typed number already exists, that level becomes MainLevel and takes the values.
	/// Otherwise a new level is created and added.
	/// </summary>
	public void SaveList(){

		// Validation only rejects empty text, so non-numeric text reaches int.Parse or
		// float.Parse, which throw FormatException.
		if(IsValidateMainLevel()){

			Dictionary<int,MainLevelDetails> list = LevelManager.Instance.GetlevelList();

			if(list.ContainsKey(int.Parse(levelNoInputField.text))){
				
				MainLevel = list[int.Parse(levelNoInputField.text)];

				StoreToMainlevelDetails();

				LevelManager.Instance.levels[MainLevel.levelNo]= MainLevel;
			}
			else{

				// The new level's number comes from the input field. Add is used because the key
				// was just found absent from the list that GetlevelList returned.
				MainLevel = new MainLevelDetails();

				StoreToMainlevelDetails();

				LevelManager.Instance.levels.Add(MainLevel.levelNo,MainLevel);
			}

			LevelManager.Instance.SavelevelList();

			LevelManager.Instance.SaveLastLevel(MainLevel);
		}
	}
	
	public void ShowMainLevelList(){
		
		UIManager.Instance.LevelListView.ShowView();
		
		UIManager.Instance.LevelListView.FetchMainLevelist();
		
		HideView();
	}
	
	/// <summary>
	/// Needs a loaded MainLevel; without one, only a prompt to enter a level number is shown.
	/// </summary>
	public void ShowSubLevelList(){
		
		if(MainLevel!=null){
	
			ClearErrorMessage();

			UIManager.Instance.LevelListView.ShowView();
			
			UIManager.Instance.LevelListView.FetchSubLevelist(MainLevel.levelNo);
			
			HideView();
		}
		else{

			errorMsg.text = "Enter Level No";
		}
	}

	public void OpenLastLevel(){

		InitializeView();
	}
	
	/// <summary>
	/// Always builds a new object and links it to the current MainLevel through mainLevelNo, so
	/// MainLevel must not be null.
	/// </summary>
	private void StoreToSublevelDetails(){

		SubLevel = new SubLevelDetails();
		
		SubLevel.cannonRotationSpeed = float.Parse(cannonRotationSpeed.text);
		
		SubLevel.circleRotationSpeed =float.Parse(circleRotationSpeed.text);
		
		SubLevel.isCannonRotating = isCannonRotating.isOn;
		
		SubLevel.isCircleRotating = isCircleRotating.isOn;

		SubLevel.circleRotationDirection = (circleRotationDirection.isOn)?RotationDirection.CLOCK_WISE:RotationDirection.ANTICLOCK_WISE;

		SubLevel.cannonRotationDirection = (cannonRotationDirection.isOn)?RotationDirection.CLOCK_WISE:RotationDirection.ANTICLOCK_WISE;
		
		SubLevel.levelNo = int.Parse(levelNoInputField.text);
		
		SubLevel.mainLevelNo = MainLevel.levelNo;

		SubLevel.time = int.Parse(subLevelTime.text);
	}

	/// <summary>
	/// Overwrites MainLevel in place, including its levelNo, so renumbering a loaded level changes
	/// the key it is stored under in SaveList.
	/// </summary>
	private void StoreToMainlevelDetails(){
		
		MainLevel.cannonRotationSpeed = float.Parse(cannonRotationSpeed.text);
		
		MainLevel.circleRotationSpeed =float.Parse(circleRotationSpeed.text);
		
		MainLevel.totalNoOfBalls  =  int.Parse(noOfBalls.text);
		
		MainLevel.isCannonRotating = isCannonRotating.isOn;
		
		MainLevel.isCircleRotating = isCircleRotating.isOn;
		
		MainLevel.circleRotationDirection = (circleRotationDirection.isOn)?RotationDirection.CLOCK_WISE:RotationDirection.ANTICLOCK_WISE;
		
		MainLevel.cannonRotationDirection = (cannonRotationDirection.isOn)?RotationDirection.CLOCK_WISE:RotationDirection.ANTICLOCK_WISE;
		
		MainLevel.levelNo = int.Parse(levelNoInputField.text);

		MainLevel.defaultBallList = defaultBallList;
	}
	
	/// <summary>
	/// Passes the stored "levellist" string, or an empty string if none is stored, to GameManager.
	/// </summary>
	public void UpdateLevel(){

		GameManager.Instance.UpdatelevelData(PlayerPrefs.GetString("levellist",string.Empty));
	}

	/// <summary>
	/// Hands the current MainLevel to the ball editor, deactivates gameplay and hides this form.
	/// </summary>
	public void AddDefaultBalls(){

		UIManager.Instance.addDefaultBallView.ShowView();

		UIManager.Instance.GamePlayDeActive();

		UIManager.Instance.addDefaultBallView.levelEditor.EditDefaultBalls(MainLevel);

		HideView();
	}

	/// <summary>
	/// Checks all four fields and collects a message for each empty one, instead of stopping at the
	/// first. For example, with both speeds filled but time and level number empty, two lines are
	/// shown and false is returned.
	/// </summary>
	private bool IsValidateSubLevel(){

		string errorMessage = string.Empty;

		bool returnValue = true;

		if(cannonRotationSpeed.text.Equals(string.Empty)){

			errorMessage +="\n cannonRotationSpeed is empty";

			returnValue = false;
		}

		if(circleRotationSpeed.text.Equals(string.Empty)){
			
			errorMessage +="\n circleRotationSpeed is empty";
			
			returnValue = false;
		}

		if(subLevelTime.text.Equals(string.Empty)){
			
			errorMessage +="\n subLevelTime is empty";
			
			returnValue = false;
		}
		
		if(levelNoInputField.text.Equals(string.Empty)){
			
			errorMessage +="\n levelNo is empty";
			
			returnValue = false;
		}

		if (!returnValue) {

			errorMsg.text = errorMessage;
		} else {

			ClearErrorMessage();
		}

		return returnValue;
	}

	/// <summary>
	/// Same checks as the sub-level version, with the ball count in place of the time.
	/// </summary>
	private bool IsValidateMainLevel(){

		string errorMessage = string.Empty;

		bool returnValue = true ;

		if(cannonRotationSpeed.text.Equals(string.Empty)){
			
			errorMessage +="\n cannonRotationSpeed is empty";

			returnValue = false;
		}
		
		if(circleRotationSpeed.text.Equals(string.Empty)){
			
			errorMessage +="\n circleRotationSpeed is empty";

			returnValue = false;
		}
		
		if(noOfBalls.text.Equals(string.Empty)){
			
			errorMessage +="\n noOfBalls is empty";

			returnValue = false;
		}
		
		if(levelNoInputField.text.Equals(string.Empty)){
			
			errorMessage +="\n levelNo is empty";

			returnValue = false;
		}

		if (!returnValue) {
						
			errorMsg.text = errorMessage;
		} else {
						
			ClearErrorMessage();
		}

		return returnValue;
	}
	
	private void ClearErrorMessage(){

		errorMsg.text =string.Empty;
	}
		
	/// <summary>
	/// Loads the last saved level only when the "lastlevel" key exists; otherwise the controls keep
	/// their current contents. The title is not updated here.
	/// </summary>
	private void InitializeView(){

		ClearErrorMessage();

		if (!PlayerPrefs.HasKey("lastlevel")) {
			
			return;		
		}
		
		MainLevelDetails mainLevelDetails = LevelManager.Instance.GetLastLevel();

		MainLevel = mainLevelDetails;
		
		isCircleRotating.isOn = mainLevelDetails.isCircleRotating;
		
		isCannonRotating.isOn = mainLevelDetails.isCannonRotating;
		
		circleRotationSpeed.text = mainLevelDetails.circleRotationSpeed.ToString(); 
		
		cannonRotationSpeed.text =mainLevelDetails.cannonRotationSpeed.ToString();
		
		noOfBalls.text = mainLevelDetails.totalNoOfBalls.ToString();
		
		circleRotationDirection.isOn = mainLevelDetails.circleRotationDirection ==RotationDirection.CLOCK_WISE;
		
		cannonRotationDirection.isOn =  mainLevelDetails.cannonRotationDirection ==RotationDirection.CLOCK_WISE;
		
		levelNoInputField.text = mainLevelDetails.levelNo.ToString();

		defaultBallList = mainLevelDetails.defaultBallList;
	}

	/// <summary>
	/// Lets other code put any message in the error area.
	/// </summary>
	public void SetStatus(string message){

		errorMsg.text = string.Empty + message;
	}

	/// <summary>
	/// The form starts out showing the last saved level, if one exists.
	/// </summary>
	public override void Start ()
	{
		InitializeView();
	}

	public void DisplayLevelDetails(){

		ShowView();
	}
}
