using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Particles are created up front and inactive, and are reused by turning them back on.
/// </summary>
public class ParticlePool : MonoBehaviour
{
    public int pooledParticles = 1000;
    private List<GameObject> particles;

    // Start is called before the first frame update
    void Start()
    {
        // Implementações não funcionaram com o Gameplay, mas sobrariam otimizações do aplicativo
        particles = new List<GameObject>();

        GameObject particle = Resources.Load("Particle") as GameObject;
        for (int i = 0; i < pooledParticles; i++)
        {
            // All 1000 copies are instantiated in Start, so the first frame of the scene pays for
            // them.
            GameObject obj = Instantiate<GameObject>(particle);
            obj.SetActive(false);
            particles.Add(obj);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Takes the first inactive particle; when all are active, nothing is fired.
    /// </summary>
    public void Shoot(Vector3 position, Quaternion rotation)
    {
        for(int i = 0; i < particles.Count; i++)
        {
            if (!particles[i].activeInHierarchy)
            {
                particles[i].transform.position = position;
                particles[i].transform.rotation = rotation;
                particles[i].SetActive(true);
                break;
            }
        }
    }
}
