/*
 * Shows or hides a view by switching its GameObject; the four lifecycle hooks are empty virtuals
 * for subclasses.
 */
using UnityEngine;

public class BaseView : MonoBehaviour {

	public virtual void ShowView(){

		gameObject.SetActive(true);
	}

	public void HideView(){

		gameObject.SetActive(false);
	}

	public virtual void Start(){
	}

	public virtual void Update(){
	}

	public virtual void OnEnable(){
	}

	public virtual void OnDisable(){
	}
}
