/*
 * Runs a looping pulse along a list of dot objects while the component is enabled: each dot in
 * turn grows to double size in x and y through iTween, then shrinks as the next one grows, so the
 * highlight travels down the list and restarts at the first dot. OnEnable starts the coroutine and
 * keeps its handle so OnDisable can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DotAnimator : MonoBehaviour
{

    private Coroutine animateDots;
    public List<GameObject> dots = new List<GameObject>();

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    void OnEnable()
    {
        animateDots = StartCoroutine(AnimateDots());
    }

    IEnumerator AnimateDots()
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            for (var i = 0; i < dots.Count; i++)
            {
                var go = dots[i];
                iTween.ScaleTo(go, iTween.Hash(
                    "scale", new Vector3(2, 2, 1),
                    "time", 0.6f,
                    "easetype", iTween.EaseType.easeOutSine));

                // Waits out the 0.6 s grow tween, so this dot's shrink overlaps the next dot's
                // grow.
                yield return new WaitForSeconds(0.6f);

                if (i < dots.Count - 1)
                {
                    var nextDot = dots[i + 1];

                    iTween.ScaleTo(nextDot, iTween.Hash(
                        "scale", new Vector3(2, 2, 1),
                        "time", 0.6f,
                        "easetype", iTween.EaseType.easeOutSine));

                    iTween.ScaleTo(go, iTween.Hash(
                        "scale", new Vector3(1, 1, 1),
                        "time", 0.6f,
                        "easetype", iTween.EaseType.easeInSine));
                }
                else
                {
                    // The last dot only shrinks; the next pass starts again at the first dot.
                    iTween.ScaleTo(go, iTween.Hash(
                        "scale", new Vector3(1, 1, 1),
                        "time", 0.6f,
                        "easetype", iTween.EaseType.easeInSine));
                }
            }
            // Yields a frame after each full pass, so an empty list doesn't spin forever without
            // yielding.
            yield return null;
        }
    }

    void OnDisable()
    {
        StopCoroutine(animateDots);
    }

    void OnDestroy()
    {
    }
}
