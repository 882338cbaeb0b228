using UnityEngine;

public class Particula : MonoBehaviour
{
    public int collisionThreshold = 15;
    public int countCollision = 0;
    // usado para mover as particulas logo ao a partir do disparador.
    public float speed = 15f;

    private Rigidbody2D rigid;

    /// <summary>
    /// Velocity is applied on every enable, so a reused pooled particle starts moving again; Atomo
    /// sets speed while the object is inactive so the value is in place here.
    /// </summary>
    void OnEnable()
    {
        rigid = GetComponent<Rigidbody2D>();
        rigid.velocity = transform.up * speed;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Trigger hits on atoms and solid collisions share one counter, so 15 contacts of either kind
    /// destroy the particle.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Atom"))
        {
            // Partículas destroem átomos
            countCollision++;
            if (countCollision >= collisionThreshold)
            {
                // Checa se está chocando o limite de átomos no momento, e se a partícula colidida deve ser destruida
                Destroy(gameObject);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        countCollision++;
        if (countCollision >= collisionThreshold)
        {
            Destroy(gameObject);
        }
    }
}
