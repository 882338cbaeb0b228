using UnityEngine;
using System;

public class Disparador : MonoBehaviour
{
    /// <summary>
    /// At most shootLimit particles are fired; with several exits, one shot can go past the limit
    /// before the check runs again.
    /// </summary>
    public int shootLimit = 1;

    public float speed = 6f;

    private int shotParticles;

    public AudioSource audio;

    private ParticlePool pool;

    // Start is called before the first frame update
    void Start()
    {
        GameObject disp;
        // z is -1, which places the cannon sprite in front of the scene at z 0.
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, -1);
        if (DateTime.Now.Hour <= 6 || DateTime.Now.Hour >= 20)
        {
            disp = Instantiate(Resources.Load("noitecanhao"), pos, transform.rotation) as GameObject;
        }
        else
        {
            disp = Instantiate(Resources.Load("diacanhao"), pos, transform.rotation) as GameObject;
        }
        disp.transform.SetParent(transform);
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        // Rotation is read in FixedUpdate, so turn speed follows the physics step rate and not the
        // frame rate.
        Quaternion angle = transform.rotation;
        //controla a rotação do disparador
        if (Input.GetKey(KeyCode.LeftArrow)) //Aumenta no sentido anti-horário
        {
            // Each physics step slerps halfway toward a 5 degree turn, so the cannon turns about
            // 2.5 degrees per step.
            angle *= Quaternion.Euler(0, 0, 5f);
            transform.rotation = Quaternion.Slerp(transform.rotation, angle, 0.5f);
        }
        else if (Input.GetKey(KeyCode.RightArrow)) //Aumenta no sentido horário
        {
            angle *= Quaternion.Euler(0, 0, -5f);
            transform.rotation = Quaternion.Slerp(transform.rotation, angle, 0.5f);
        }
    }

    public void Shoot()
    {
        //dispara o feixe de partículas
        if (shotParticles < shootLimit)
        {
            audio.Play();
            foreach (Transform child in transform) //Foreach pra pegar todos os filhos (pontos de saida)
            {
                if (child.CompareTag("ShootExit"))
                {
                    Instantiate(Resources.Load("Particle"), child.position, child.rotation);
                    shotParticles++;
                }
            }
        }
    }
}
