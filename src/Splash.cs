using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public float timer = 2f;
    // Start is called before the first frame update
    void Start()
    {
        // The string form of StartCoroutine lets it be stopped by name.
        StartCoroutine("DisplayScene");
    }

    IEnumerator DisplayScene()
    {
        // After timer seconds the menu at build index 1 is loaded.
        yield return new WaitForSeconds(timer);
        SceneManager.LoadScene(1);

        print("TesteSplash");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
