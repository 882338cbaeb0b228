using UnityEngine;
using System;

public class Cenario : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Inicializa o fundo correto logo que comeca
        GameObject backGround;
        // Same split as the music: hours 7 to 19 use the day background.
        if (DateTime.Now.Hour > 6 && DateTime.Now.Hour < 20)
        {
            backGround = Instantiate(Resources.Load("diafundo"), transform.position, transform.rotation) as GameObject;
        }
        else
        {
            backGround = Instantiate(Resources.Load("noitefundo"), transform.position, transform.rotation) as GameObject;
        }
        backGround.transform.SetParent(transform);
    }
}
