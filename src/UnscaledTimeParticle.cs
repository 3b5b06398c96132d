/*
 * Keeps the particle system moving during a near-pause. Below a time scale of 0.01 it advances the
 * system manually by unscaled frame time, without children or restart; otherwise it makes sure the
 * system is playing.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
        private ParticleSystem pSystem;

        void Awake()
        {
                pSystem = GetComponent<ParticleSystem>();
        }

        // Makes the particles unscaled
        void Update()
        {
                if (pSystem != null) {
                        if (Time.timeScale < 0.01f)
                                pSystem.Simulate(Time.unscaledDeltaTime, false, false);
                        else if (!pSystem.isPlaying)
                                pSystem.Play();
                }
        }
}
