/*
 * Lists every saved main level as a row built from a prefab. Each ShowView rebuilds the list: it
 * destroys all existing children of parent, then creates one item for each entry in LevelManager's
 * level list. Rows follow the dictionary's enumeration order, not level number order. Back returns
 * to the editor loaded with the last level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LevelsView : BaseView{

	public LevelDetailUIItem prefab;

	public Transform parent;

	public override void ShowView(){

		gameObject.SetActive(true);

		FetchList();
	}

	public void OnBackPressed(){

		UIManager.Instance.mainLevelView.ShowView();

		UIManager.Instance.mainLevelView.OpenLastLevel();

		HideView();
	}

	/// <summary>
	/// Fetches level details and discards the result.
	/// </summary>
	private void FetchLevel(int levelid){

		LevelManager.Instance.GetLevelDetails(levelid);
	}

	public void FetchList(){

		Debug.Log("fetch");

		Dictionary<int,MainLevelDetails> list = LevelManager.Instance.GetlevelList() ;

		int count  =parent.childCount;

		for(int i =count -1 ;0<=i;i--){

			Destroy(parent.GetChild(i).gameObject);
		}
		
		for(int i =0;i<list.Count;i++){
			
			LevelDetailUIItem item =  Instantiate(prefab);
			
			item.transform.SetParent(parent,false);

			item.SetLevelDetailUIItem(list.ElementAt(i).Value);
		}
	}
}
