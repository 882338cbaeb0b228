using UnityEngine;

public class DestruidorParticula : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A particle that leaves the screen is destroyed.
    /// </summary>
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
