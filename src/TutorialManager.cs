/*
 * Stores itself in the static Instance on Awake and shows one of three tutorial messages on
 * request. Scene.BuildGame assigns the messages before any Show call.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public static TutorialManager Instance;

	public TutorialMessage firstMessage;

	public TutorialMessage secondMessage;

	public TutorialMessage thirdMessage;

	void Awake(){

		Instance = this;
	}

	public void ShowFirstTutorialMessage(){

		firstMessage.ShowView();
	}

	public void ShowSecondTutorialMessage(){

		secondMessage.ShowView();
	}

	public void ShowThirdTutorialMessage(){

		thirdMessage.ShowView();
	}
}
