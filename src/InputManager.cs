using UnityEngine;

public class InputManager : MonoBehaviour {
	public IUserInput userInput;
	void Awake()
	{
		// Commands left over from an earlier scene are dropped before any cannon registers new
		// ones.
		CommandInvoker.Instance.commands.Clear();
	}

	// Use this for initialization
	void Start () {
		// Mouse input is always used here, even on mobile builds.
		userInput=new StandloneInput();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void setInput(IUserInput userInput)
	{
	}
}
