using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Menu buttons load scenes by build index: 1 is the menu, 2 is the game and 3 is the credits.
/// </summary>
public class ButtonListener : MonoBehaviour
{
    public bool alertButton;
    private Disparador disparador;

    /// <summary>
    /// Index 0 fires the cannon; other indices do nothing, and disparador is set only on alert
    /// buttons.
    /// </summary>
    public void OnButtonClicked(int indice)
    {
        switch (indice)
        {
            case 0:
                disparador.Shoot();
                break;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The first object tagged Shooter is used, and a Disparador must be in its children.
        if (alertButton == true) //Se algum botão estiver marcado como AlertButton, ele vai encontrar os disparadores
        {
            GameObject shooter = GameObject.FindGameObjectWithTag("Shooter"); //Tag de todos os Gameobjects "Canhao"
            disparador = shooter.GetComponentInChildren<Disparador>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Faz tudo isso se o Botão Alerta tiver marcado e o jogador apertar o espaço
        if ((alertButton) && (Input.GetKeyDown(KeyCode.Space)))
        {
            // Space submits the child Button, so it runs the same handler as a click.
            Button button = gameObject.GetComponentInChildren<Button>();
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(button.gameObject, pointer, ExecuteEvents.submitHandler);
        }
    }

    public void NewGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
    public void Continue()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
    public void MainMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
    public void LevelEditor()
    {

    }
    public void Instructions()
    {

    }
    public void Credits()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }
}
