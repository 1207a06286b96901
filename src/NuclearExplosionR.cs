/*
 * Pulls the live particles of this system toward nuclearTarget each frame. The buffer is sized to
 * maxParticles, and only the alive count is written back after moving them.
 */
using UnityEngine;

public class NuclearExplosionR : MonoBehaviour
{
    public Transform target;

    public ParticleSystem ps;
    public ParticleSystem.Particle[] maxParticles;

    public float step;

    public int numParticlesAlive;
    public float speed = 2;

    // Start is called before the first frame update
    void Start()
    {
        ps = this.GetComponent<ParticleSystem>();
        target = GameObject.Find("nuclearTarget").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        maxParticles = new ParticleSystem.Particle[ps.main.maxParticles];

        numParticlesAlive = ps.GetParticles(maxParticles);
        step = speed * Time.deltaTime;

        for (int i = 0; i < numParticlesAlive; i++)
        {
            // Lerp by step moves each particle a fixed fraction of its remaining distance; for
            // example, 2 × 0.016 ≈ 3% per frame.
            maxParticles[i].position = Vector3.Lerp(maxParticles[i].position, target.position, step);
        }

        ps.SetParticles(maxParticles, numParticlesAlive);
    }
}
