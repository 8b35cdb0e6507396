/*
 * Pulls a particle effect's particles onto the object tagged Player. After a 0.3 s delay, Update
 * moves every live particle toward the player each frame. Destroy removes the parent object
 * lifeline seconds after Start.
 */
using UnityEngine;

public class ParticleAttractor : MonoBehaviour
{
    public Transform particlesAttractor;
    public ParticleSystem particles;
    public float lifeline = 5;
    bool followNow = false;
    // Use this for initialization
    void Start()
    {
        particlesAttractor = GameObject.FindGameObjectWithTag("Player").transform;
        particles = GetComponent<ParticleSystem>();
        Invoke("StartAfter", 0.3f);
        Destroy(transform.parent.gameObject, lifeline);
    }

    // Update is called once per frame
    void Update()
    {
        if (followNow)
        {
            ParticleSystem.Particle [] currentParticles = new ParticleSystem.Particle[particles.particleCount];
            particles.GetParticles(currentParticles);

            for (int i = 0; i < currentParticles.Length; i++)
            {
                // The integer Random.Range gives a whole speed from 15 to 19 units per second,
                // drawn anew for each particle every frame.
                float speed = Random.Range(15, 20);
                currentParticles[i].position = Vector3.MoveTowards(currentParticles[i].position, particlesAttractor.position, Time.deltaTime * speed);
            }

            // Writing the array back with its length applies the moved positions.
            particles.SetParticles(currentParticles, currentParticles.Length);
        }
    }

    //---------------------------------FUNCTIONS-------------------------------------------//
    void StartAfter()
    {
        followNow = true;
    }
}
