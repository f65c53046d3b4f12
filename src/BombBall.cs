using UnityEngine;

/// <summary>
/// Flies along its up vector; the first stuck ball it meets is blown up together with the bomb.
/// </summary>
public class BombBall : MonoBehaviour {

	public float speed = 10f;

	void Update(){

		transform.position += transform.up * speed * Time.deltaTime;
	}

	void OnTriggerEnter2D(Collider2D other){

		if (other.CompareTag("StaticBalls")) {

			Instantiate(GameManager.Instance.blastParticle, other.transform.position, Quaternion.identity);

			Destroy(other.gameObject);

			Destroy(gameObject);
		}
	}
}
