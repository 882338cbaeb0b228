/*
 * Plays the new-game intro: OnNewGame hides the canvas, records the start time and distances, and
 * swaps the character sprite. Update then slides the title and menu toward fixed positions. After
 * one second it spawns the day or night dialogue, picked by the clock hour, and instanciou stops
 * all further movement.
 */
using UnityEngine;
using System;

public class NewGame : MonoBehaviour
{
    public float speed = 3f;
    private float tempoTitulo = 3f;
    public GameObject titulo;
    public GameObject menu;
    public GameObject gordon;
    public Canvas canvas;
    public GameObject spot;

    private Vector3 posFinalTitulo = new Vector3(0f, 5.6f);
    private Vector3 posFinalMenu = new Vector3(-12, -2.61f);
    float distTitulo;
    float distMenu;
    bool animando;
    bool instanciou;

    public void OnNewGame()
    {
        animando = true;
        canvas.enabled = false;
        tempoTitulo = Time.time;
        distTitulo = Vector3.Distance(titulo.transform.position, posFinalTitulo);
        distMenu = Vector3.Distance(menu.transform.position, posFinalMenu);
        gordon.GetComponent<SpriteRenderer>().sprite = Resources.Load("gordon2", typeof(Sprite)) as Sprite;
    }

    void Update()
    {
        if (animando && !instanciou)
        {
            // Lerp starts from the current position each frame, so the motion eases out. With
            // speed 3 and a distance of 6, the fraction is 0.25 after 0.5 s. The initial
            // tempoTitulo is always overwritten before this runs.
            float tempoViajem = (Time.time - tempoTitulo) * speed;
            titulo.transform.position = Vector3.Lerp(titulo.transform.position, posFinalTitulo, tempoViajem / distTitulo);
            menu.transform.position = Vector3.Lerp(menu.transform.position, posFinalMenu, tempoViajem / distMenu);

            // The one-second check bounds the animation, so objects that are still far away can
            // stop short of their targets.
            if (Time.time - tempoTitulo >= 1f)
            {
                if (DateTime.Now.Hour <= 6 || DateTime.Now.Hour >= 20)
                {
                    Instantiate(Resources.Load("dialogoNoite"), spot.transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(Resources.Load("dialogoDia"), spot.transform.position, Quaternion.identity);
                }
                instanciou = true;
            }
        }
    }

    public void AbreJogo()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
}
