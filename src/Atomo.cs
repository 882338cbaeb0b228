/*
 * Runs an atom that arms itself on its first particle hit, counts down, then explodes into new
 * particles and destroys itself once its sound ends. A hit lowers explosionDelay just below
 * maxExplosionDelay, which is the condition Update uses to start the countdown. Explode sets
 * isDestroying, which ends the countdown.
 */
using UnityEngine;
using System;

public class Atomo : MonoBehaviour
{
    public float maxExplosionDelay = 3f;
    public bool especial;

    float explosionDelay;
    int hitCount;
    AudioSource audioExplosion;
    bool isDestroying;
    ParticlePool pool;

    // Start is called before the first frame update
    void Start()
    {
        explosionDelay = maxExplosionDelay;
        audioExplosion = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (explosionDelay < maxExplosionDelay && isDestroying == false)
        {
            if (explosionDelay <= 0f)
            {
                Explode();
            }
            explosionDelay -= Time.deltaTime;
            print("arrumando o currentDelay para " + explosionDelay);
        }

        if (isDestroying && !audioExplosion.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Particle"))
        {
            hitCount++;

            if (explosionDelay >= maxExplosionDelay)
            {
                explosionDelay -= Time.deltaTime;
            }
        }
    }

    void Explode()
    {
        int spawns = 0;
        foreach (Transform child in transform)
        {
            // Integer Random.Range excludes its maximum and returns 0 when both bounds are 0, so y
            // is always below spawns. The first four ShootExit points therefore always spawn, and
            // only later ones in a special atom may be skipped.
            int y = UnityEngine.Random.Range(0, spawns);

            if (child.CompareTag("ShootExit"))
            {
                if ((especial == false || y < 3))
                {
                    #region Forma ingênua de instanciar
                    GameObject particle = Instantiate(Resources.Load("Particle"), child.position, child.rotation) as GameObject;
                    particle.SetActive(false); // Dá tempo de instanciar individualmente antes se ativar
                    Particula p = particle.GetComponent<Particula>();
                    // hitCount is at least 1 here, because only a hit starts the countdown. One
                    // hit gives speed 3, since Log(1) is 0, and 7 hits give about 8.8.
                    p.speed = (Mathf.Log(hitCount) + 1) * 3;
                    particle.SetActive(true);
                    #endregion

                    spawns++;
                }
            }
            Destroy(child.gameObject);
        }
        audioExplosion.Play();
        isDestroying = true;
    }
}
