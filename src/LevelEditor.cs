/*
 * Lets a designer place a level's default balls by clicking. A click on the circle spawns a ball
 * at that point, a click on a placed ball deletes it, and the count label updates after every
 * click. Placed balls are kept in a list; EditDefaultBalls loads them from a level, and OnBack
 * writes them back as serializable positions before returning to the level editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour
{

		/// <summary>
		/// Collider tags matched by the click switch in Update; a hit on the Cannon does nothing.
		/// </summary>
		public const string OuterCircle = "Circle";
		public const string Ball = "StaticBalls";
		public const string Cannon = "Cannon";

		public Camera cam;
		public Transform ballPrefab;
		public Transform parent;
		public Transform mousePointer;

		private List<Transform> _staticBallList = new List<Transform> ();
		private int levelNo = 0;
		private MainLevelDetails _mainLevel;


		public void OnEnable ()
		{
		}

		public void OnDisable ()
		{
		}

		void Start ()
		{
		}

		void Update ()
		{
				// The screen point becomes a world point with z dropped. A raycast with zero
				// direction then reports the collider lying under that point.
				Vector2 mosPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

                if (Application.platform != RuntimePlatform.Android)
                {
                    mousePointer.position = mosPos;
                }


				if (Input.GetMouseButtonDown (0)) {
						RaycastHit2D hit = Physics2D.Raycast (mosPos, Vector2.zero);
						if (hit.collider != null) {
								print (hit.collider.tag);
								switch (hit.collider.tag) {
								case OuterCircle:
										AddBall (InstantiateBall (hit.point).transform);
										break;
								case Ball:
										RemoveBallAndDelete (hit.transform);
										break;
								case Cannon:
										break;
								default:
										break;
								}
						}
						// Runs on every click, including clicks that hit nothing.
						DisplayBallNo ();
				}
		}

		void DisplayBallNo ()
		{
				DefaultBallDisplay = "Default Balls :" + StaticBallList.Count;
		}

		public	List<Transform> StaticBallList {
				get {
						return _staticBallList;
				}
				set {
						_staticBallList = value;
				}
		}

		void AddBall (Transform ball)
		{
				// The contains check keeps each ball in the list at most once.
				if (!_staticBallList.Contains (ball)) {
						_staticBallList.Add (	ball	);
				}
		}

		void RemoveBallAndDelete (Transform ball)
		{
				// Only balls in the list are destroyed. DestroyImmediate removes the object at
				// once instead of at the end of the frame.
				if (_staticBallList.Contains (ball)) {
						_staticBallList.Remove (	ball	);
						DestroyImmediate(	ball.gameObject	);
				}
		}

		Transform InstantiateBall (Vector3 pos)
		{
				// Depth is forced to -1 whatever the input, so a hit point at z 0 and a loaded
				// position both end up at -1. Assigning the parent keeps the world position.
				pos.z = -1;
				Transform ball = Instantiate(ballPrefab, pos, Quaternion.identity)as Transform;
				ball.transform.parent = parent;
				return ball;
		}

		/// <summary>
		/// Returns a new list of world positions, which is empty rather than null when no balls are
		/// placed.
		/// </summary>
		public List<Vector3Serializer> StaticBallsPosition ()
		{
				if (_staticBallList.Count > 0) {
						List<Vector3Serializer> staticBallPositions = new List<Vector3Serializer> (_staticBallList.Count);
						foreach(Transform t in _staticBallList) {
								staticBallPositions.Add (	new Vector3Serializer (t.position)	);
						}
						return staticBallPositions;
				}
				return new List<Vector3Serializer> ();
		}

		public string DefaultBallDisplay {
				set {
						UIManager.Instance.addDefaultBallView.DefaultBallText.text = value;
				}
		}

		public void Reset ()
		{
				int childCount = parent.childCount;
				// Counts down from the last child and destroys every child of parent, not only the
				// balls in the list. Destroy takes effect at frame end, so the list is cleared
				// separately.
				for (int i = childCount - 1; i >= 0; i--) {
						Destroy (parent.GetChild (i).gameObject);
				}
				_staticBallList.Clear ();
				DisplayBallNo ();
		}

		public void EditDefaultBalls (List<Vector3Serializer> posList, int levelNo)
		{
				Reset ();
				// This overload does not set _mainLevel, which OnBack needs; only the
				// MainLevelDetails overload sets it.
				this.levelNo = levelNo;
				UIManager.Instance.addDefaultBallView.LevelNo.text = levelNo.ToString ();
				foreach (Vector3Serializer pos in posList) {
						AddBall (InstantiateBall (pos.V3).transform);
				}
				DisplayBallNo ();
		}

		public void EditDefaultBalls (MainLevelDetails mainLevel)
		{
				Reset ();
				_mainLevel = mainLevel;

				UIManager.Instance.addDefaultBallView.LevelNo.text = _mainLevel.levelNo.ToString ();
				foreach (Vector3Serializer pos in _mainLevel.defaultBallList) {
						AddBall (InstantiateBall (pos.V3).transform);
				}
				DisplayBallNo ();
		}

		public void OnBack ()
		{
				// Replaces the level's default list with the current positions before handing the
				// level back to the level view.
				_mainLevel.defaultBallList = StaticBallsPosition ();
				UIManager.Instance.mainLevelView.MainLevel = _mainLevel;
				UIManager.Instance.mainLevelView.ShowView ();
				UIManager.Instance.mainLevelView.OpenLevelEditor (_mainLevel);
				UIManager.Instance.addDefaultBallView.HideView ();
		}
}
