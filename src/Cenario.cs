/*
 * Fills a level with hazards and collectible bubbles scattered around the origin. Start finds the
 * Player and picks the hazard prefab from the active scene's name. It also loads the bubble prefab
 * from Resources, then Instanciar spawns both sets. The number of each grows with the player's
 * score, and Player reads the filled lists to recognise what it touched.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cenario : MonoBehaviour
{
    public GameObject armadilhaPrefab;

    public GameObject bolhasPrefab;
    /// <summary>
    /// Half-width of the square spawn area. With the integer Random.Range overload, coordinates
    /// fall between -100 and 99.
    /// </summary>
    private int range = 100;
    public Player player;
    /// <summary>
    /// Only Instanciar fills this list, and it indexes by the loop counter, so the list must be
    /// empty when spawning begins.
    /// </summary>
    public List<GameObject> armadilhaGO = new List<GameObject>();
    public List<GameObject> bolhasGO = new List<GameObject>();

    public List<GameObject> portais = new List<GameObject>();

    void Start()
    {
        player = FindAnyObjectByType<Player>();
        
        // The loop runs 20 times plus once per ten points, so a score of 35 gives 20 + 3 = 23. The
        // Agua and Start scenes share the coral prefab. Any other scene keeps the prefab assigned
        // in the inspector.
        for (int i = 0; i < 20 + player.pontuacao / 10; i++)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Agua") || UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Start"))
            {
                armadilhaPrefab = Resources.Load<GameObject>("Objects/Coral");
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Terra"))
            {
                armadilhaPrefab = Resources.Load<GameObject>("Objects/Rochas");
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Vazio"))
            {
                armadilhaPrefab = Resources.Load<GameObject>("Objects/Planeta");
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Fogo"))
            {
                armadilhaPrefab = Resources.Load<GameObject>("Objects/Fogueira");

            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() == UnityEngine.SceneManagement.SceneManager.GetSceneByName("Ar"))
            {
                armadilhaPrefab = Resources.Load<GameObject>("Objects/Aviao");
            }
            bolhasPrefab = Resources.Load<GameObject>("Objects/BolhaAzul");

        }
        Instanciar();
    }

    private void Instanciar()
    {
        for (int i = 0; i < 20 + player.pontuacao / 10; i++)
        {
            float x = UnityEngine.Random.Range(-range, range);
            float z = UnityEngine.Random.Range(-range, range);

            // A coordinate between -4 and 4 is drawn again once to push hazards away from the
            // spawn point. The second draw is not checked, so it can still land there.
            if (x > -5 && x < 5)
            {
                x = UnityEngine.Random.Range(-range, range);
            }
            if (z > -5 && z < 5)
            {
                z = UnityEngine.Random.Range(-range, range);
            }

            // Each hazard sits 1.3 units above the prefab's own height and is renamed right after
            // being added at index i.
            armadilhaGO.Add(Instantiate(armadilhaPrefab, new Vector3(x, armadilhaPrefab.transform.position.y + 1.3f, z), Quaternion.identity));
            armadilhaGO[i].name = "Armadilha";
        }

        for (int i = 0; i < 20 + player.pontuacao / 10; i++)
        {
            float x = UnityEngine.Random.Range(-range, range);
            float z = UnityEngine.Random.Range(-range, range);

            // Bubbles take the hazard prefab's height, not their own, so armadilhaPrefab must
            // already be set when this loop runs.
            bolhasGO.Add(Instantiate(bolhasPrefab, new Vector3(x, armadilhaPrefab.transform.position.y, z), Quaternion.identity));
            bolhasGO[i].name = "Bolha";
        }
    }
}
