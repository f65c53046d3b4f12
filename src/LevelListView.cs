/*
 * Rebuilds a list under parent: FetchMainLevelist fills it with one LevelDetailUIItem per entry
 * from LevelManager, and FetchSubLevelist with one SubLevelDetailUIItem per sub-level of a chosen
 * level. Each fetch first destroys the existing children. Back reopens the main level view at its
 * last level and hides this list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelListView : BaseView
{
    public LevelDetailUIItem prefab;
    public SubLevelDetailUIItem subPrefab;
    public Transform parent;

    public override void ShowView()
    {
        gameObject.SetActive(true);
    }

    public void OnBackPressed()
    {
        UIManager.Instance.mainLevelView.ShowView();
        UIManager.Instance.mainLevelView.OpenLastLevel();
        HideView();
    }

    public void FetchMainLevelist()
    {
        var levelList = LevelManager.Instance.GetlevelList();

        var childCount = parent.childCount;
        // Walks children from the end; Destroy takes effect at frame end, so old items remain for
        // this frame beside the new ones.
        for (var j = childCount - 1; j >= 0; j--)
        {
            Destroy(parent.GetChild(j).gameObject);
        }

        for (var i = 0; i < levelList.Count; i++)
        {
            var obj = Instantiate(prefab);
            obj.transform.SetParent(parent, false);
            obj.SetLevelDetailUIItem(levelList.ElementAt(i).Value);
        }
    }

    public void FetchSubLevelist(int parentLevel)
    {
        // parentLevel is used as a key into the level list, not as a position.
        var subLevelList = LevelManager.Instance.GetlevelList()[parentLevel].subLevels;

        var childCount = parent.childCount;
        for (var j = childCount - 1; j >= 0; j--)
        {
            Destroy(parent.GetChild(j).gameObject);
        }

        for (var i = 0; i < subLevelList.Count; i++)
        {
            var obj = Instantiate(subPrefab);
            obj.transform.SetParent(parent, false);
            obj.SetSubLevelDetailUIItem(subLevelList.ElementAt(i).Value);
        }
    }
}
