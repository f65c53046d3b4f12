using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the sub-level list: the texts of a level row plus the sub-level's time.
/// </summary>
public class SubLevelDetailUIItem : LevelDetailUIItem {

	public Text SubLevelTime;

	SubLevelDetails subLevelDetails;

	public void EditSubLevel(){

		UIManager.Instance.subLevelView.ShowView ();
		UIManager.Instance.subLevelView.OpenSubLevelEditor (subLevelDetails.mainLevelNo, subLevelDetails.levelNo);
		UIManager.Instance.LevelListView.HideView ();
	}

	public void SetSubLevelDetailUIItem(SubLevelDetails levelDetails){

		subLevelDetails = levelDetails;

		SetLevelDetailUIItem(levelDetails);

		SubLevelTime.text = levelDetails.time.ToString();
	}
}
