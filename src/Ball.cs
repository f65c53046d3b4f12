/*
 * Freezes a flying ball onto the outer circle on its first collision, scores a point and announces
 * the snap, then removes its own rigidbody and script.
 */
using UnityEngine;

public class Ball : MonoBehaviour

{
	public Rigidbody2D thisRigidbody;
	public Animator thisAnimator;

	private void OnCollisionEnter2D (Collision2D coll)
	{
		thisRigidbody.isKinematic = true;
		transform.parent = GameManager.Instance.outerCircle;
		// Places the ball 0.4 × 0.4 = 0.16 units out from the first contact point, along that
		// contact's normal.
		transform.position = coll.contacts[0].point + (coll.contacts[0].normal * 0.4f * 0.4f);
		SetLayerRecursively (gameObject, LayerMask.NameToLayer ("StaticBall"));
        GameManager.Instance.currentScore++;
		thisAnimator.SetTrigger ("Squeeze");
		GameManager.RaiseOnBallSnaped ();
		Destroy (thisRigidbody);
		Destroy (this);
	}

    void SetLayerRecursively (GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }
        
        obj.layer = newLayer;
        
        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }
}
