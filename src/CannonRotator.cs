/*
 * Spins the attached object about its transform.forward vector by 70 degrees per second of frame
 * time, every frame.
 */
using UnityEngine;
using SmartLocalization;

public class CannonRotator : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(transform.forward, 70 * Time.deltaTime);
    }

    void FixedUpdate()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
    }


}
