/*
 * Handles menu buttons and the score and time readout. Start hides the optional credits and about
 * panels and finds the Player. The public methods switch scenes or show panels, and OnGUI mirrors
 * the Player's counters while one exists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EventSystem : MonoBehaviour
{
    
    public GameObject menuCreditos;
    public GameObject menuSobre;

    public Player player;
    public TextMeshProUGUI pontuacao;
    public TextMeshProUGUI tempo;

    // Start is called before the first frame update
    public void Start()
    {
        if (menuCreditos != null)
        {
            menuCreditos.SetActive(false);
        }
        if (menuSobre != null)
        {
            menuSobre.SetActive(false);
        }
        player = FindAnyObjectByType<Player>();
    }

    public void Inicio()
    {
        SceneManager.LoadScene("Start");
    }

    public void Creditos()
    {
        menuCreditos.SetActive(true);
    }

    public void Sobre()
    {
        menuSobre.SetActive(true);
    }
    public void Sair()
	{
        Application.Quit();
    }
    public void TenteNovamente()
    {
        // The Player marks itself DontDestroyOnLoad, so it is destroyed first. Otherwise the old
        // score and life would carry into the new run.
        Destroy(player.gameObject);
        SceneManager.LoadScene("Start");
    }

    public void VoltarMenu()
    {
        Destroy(player.gameObject);
        SceneManager.LoadScene("Menu");
    }

    private void OnGUI()
    {
        if (player != null)
        {
            pontuacao.text = System.Convert.ToString(player.pontuacao);
            // time counts frames, so integer division shows thousands of frames.
            tempo.text = System.Convert.ToString(player.time / 1000);
        }
    }
}
