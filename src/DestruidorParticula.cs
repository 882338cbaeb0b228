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
    /// This handler is empty, so particles that leave the screen stay alive.
    /// </summary>
    private void OnBecameInvisible()
    {
        
    }
}
