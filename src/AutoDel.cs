/*
 * Destroys its object once the particle system's duration, counted down each frame from when it is
 * enabled, runs out.
 */
using UnityEngine;

public class AutoDel : MonoBehaviour
{
    ParticleSystem particleSystem;
    float time;

    void OnEnable()
    {
        particleSystem = GetComponent<ParticleSystem>();
        time = particleSystem.duration;
    }

    void Update()
    {
        time -= Time.deltaTime;

        if(time<0)
            Destroy(this.gameObject);
    }
}
