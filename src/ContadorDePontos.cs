using UnityEngine;

public class ContadorDePontos : MonoBehaviour
{
    public int atingidos;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each collected particle is counted once and then removed, so it cannot score again.
        if (other.CompareTag("Particle"))
        {
            atingidos++;
            Destroy(other.gameObject); //colocado pra destruir as particulas coletadas pelo coletor.
        }
    }
}
