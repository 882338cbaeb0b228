using UnityEngine;
using System;

public class TrocaFundo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Script deixado, mas não utilizado; o cenário usou outro método, que funciona melhor.
        print(transform.position.x + " " + transform.position.y);
        GameObject imagem;
        // This uses hours 6 to 20 inclusive as day, which is wider than the 7 to 19 range in the
        // other scripts, so hours 6 and 20 disagree.
        if (DateTime.Now.Hour >= 6 && DateTime.Now.Hour <= 20)
        {
            imagem = Instantiate(Resources.Load("dia"), transform.position, transform.rotation) as GameObject;
            print("Eh dia");
        }
        else
        {
            imagem = Instantiate(Resources.Load("noite"), transform.position, transform.rotation) as GameObject;
            print("Eh noite");
        }
        imagem.transform.SetParent(transform);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
