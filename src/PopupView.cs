/*
 * Base popup with a localized OK label. When isFBRequestWarning is set, enabling fills the text
 * with the minimum invite count, and OK opens the friend selector once and then clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PopupView : BaseView{

	public Text PopupText;

	public Text OkButtonText;

	public bool isFBRequestWarning;

	public bool isStartAnimationRequired;


	/// <summary>
	/// Hides the popup first; the friend selector opens only for a warning popup.
	/// </summary>
	public virtual void OkButtonClicked(){

		HideView ();

		if (isFBRequestWarning) {

			FacebookManager.Instance.CallAppRequestAsFriendSelector();

			isFBRequestWarning = false;
		}
	}

	public override void OnEnable(){

		OkButtonText.text = LanguageManager.Instance.GetTextValue("Ok");

		if (isFBRequestWarning) {

			PopupText.text = LanguageManager.Instance.GetTextValue("You must invite at least")+" "+ DataManager.Instance.gameData.NoOfFriendsToInviteForReward +" "+  LanguageManager.Instance.GetTextValue("friends");
		}

		if (isStartAnimationRequired) {

			// Scales up from zero over half a second, ignoring the time scale, so the animation
			// also plays while the game is paused.
			iTween.ScaleFrom(gameObject,iTween.Hash("scale",Vector3.zero,"time",0.5f,"easetype",iTween.EaseType.easeInOutElastic,"ignoretimescale",true));
		}
	}
}
