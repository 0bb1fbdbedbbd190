/*
 * Briefly enlarges the particles of an effect under a Teleport. While the parent's particleBhasm
 * flag is true, the start size is set to newSize (2 by default). After 0.4 s the size read at
 * start is restored and the flag is cleared.
 */
using UnityEngine;

public class ParticleBhasm : MonoBehaviour
{
    ParticleSystem particles;
    ParticleSystem.MinMaxCurve initialSize;
    public ParticleSystem.MinMaxCurve newSize = 2f;
    float timer;
    Teleport teleportScript;

    // Start is called before the first frame update
    void Start()
    {
        particles = GetComponent<ParticleSystem>();
        ParticleSystem.MainModule particlesMain = particles.main;
        initialSize = particlesMain.startSize;

        teleportScript = GetComponentInParent<Teleport>();
    }

    // Update is called once per frame
    void Update()
    {
        if(teleportScript.particleBhasm)
        {
            // MainModule is a struct view onto the system, so assigning startSize through it
            // changes the particle system itself.
            ParticleSystem.MainModule particleMain = particles.main;
            particleMain.startSize = newSize;

            timer += Time.deltaTime;
            if(timer >= 0.4f)
            {
                particleMain = particles.main;
                particleMain.startSize = initialSize;

                teleportScript.particleBhasm = false;
                timer = 0;
            }
        }
    }
}
