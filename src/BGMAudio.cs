using UnityEngine;
using System;

public class BGMAudio : MonoBehaviour
{
    bool noite = false;
    public static BGMAudio bgma;

    /// <summary>
    /// The first instance survives scene loads; any copy in a later scene destroys itself, so only
    /// one music player exists.
    /// </summary>
    void Awake()
    {
        // Prepara uma unica instancia do audio pra rodar no background des de as cutscenes
        if (!bgma)
        {
            bgma = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // altera entre musica de dia ou noite:
        // Com base no horario do dia em que eh iniciado
        // 07:00 - 20:00 tema de dia
        // 20:00 - 07:00 tema de noite
        if (DateTime.Now.Hour > 6 && DateTime.Now.Hour < 20)
        {
            noite = false;
        }
        else
        {
            noite = true;
        }
        ChangeAudio();
    }

    // Update is called once per frame
    void Update()
    {
        // Faz as checagens de tempo
        if (noite && DateTime.Now.Hour > 6 && DateTime.Now.Hour < 20)
        {
            noite = false;
            ChangeAudio();
        }
        else if (!noite && (DateTime.Now.Hour <= 6 || DateTime.Now.Hour >= 20))
        {
            noite = true;
            ChangeAudio();
        }
    }

    /// <summary>
    /// Each child holding an AudioSource is destroyed, and then the theme prefab for the current
    /// state is parented under this object.
    /// </summary>
    void ChangeAudio()
    {
        // remove o tema do background
        foreach (Transform child in transform)
        {
            AudioSource au = child.gameObject.GetComponentInChildren<AudioSource>();
            if (au)
            {
                Destroy(child.gameObject);
            }
        }

        //Coloca o novo tema correto
        GameObject disp;
        if (noite)
        {
            disp = Instantiate(Resources.Load("BGMNoite"), transform.position, transform.rotation) as GameObject;
        }
        else
        {
            disp = Instantiate(Resources.Load("BGMDia"), transform.position, transform.rotation) as GameObject;
        }
        disp.transform.SetParent(transform);
    }
}
