using UnityEngine;
using Assets.Scripts.Powers;

/// <summary>
/// Fires along its own up vector, which its rotator keeps lined up with the cannon, and destroys
/// every stuck ball on that line.
/// </summary>
public class Laser : MonoBehaviour, IPower {

	public void ExecutePower(){

		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.up);

		foreach (RaycastHit2D hit in hits) {

			if (hit.collider.CompareTag("StaticBalls")) {

				Destroy(hit.collider.gameObject);
			}
		}
	}
}
