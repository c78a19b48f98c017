/*
 * Drives the player's avatar, which moves forward on its own and speeds up as the score rises.
 * Mouse clicks turn it in 90-degree steps. Hitting a hazard costs life and sends the game to the
 * Final scene at zero. Touching a bubble adds score, and touching any of the four portals loads a
 * random level scene. The Player and Canvas are kept alive across these loads, so the scene
 * references are looked up again every frame.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public int vida = 1;

    public Rigidbody rb;

    public Cenario cenario;

    public Camera cam;

    public List<GameObject> armadilhaGO = new List<GameObject>();

    public List<GameObject> bolhasGO = new List<GameObject>();

    public List<GameObject> portais = new List<GameObject>();

    public int pontuacao;
    public int time;
    public float valorZ;
    public float velocidade;

    public TextMeshProUGUI pontos;
    public TextMeshProUGUI timer;

    public TextMeshProUGUI vidaUI;
    
    // Start is called before the first frame update
    void Start()
    {
       // Needs an object named Cenario with a Cenario component in the scene. The camera is
       // parented with zero local offset so it follows the player.
       cenario = GameObject.Find("Cenario").GetComponent<Cenario>();
       cam = FindAnyObjectByType<Camera>();
       cam.gameObject.transform.SetParent(transform, false);
       bolhasGO = cenario.bolhasGO;
       armadilhaGO = cenario.armadilhaGO;
       // Portals are found by the names Portal 1 to Portal 4.
       for (int i = 0; i < 4; i++)
        {
            portais.Add(GameObject.Find("Portal " + System.Convert.ToString(i+1)));
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        // Speed grows by 0.02 per point, so a score of 25 gives 25/50 + 0.1 = 0.6 units per frame.
        velocidade = (float)pontuacao/50+0.1f;

        if (vida > 0)
        {
            // Counts frames, not seconds, while the player is alive.
            time+=1;
            Cursor.lockState = CursorLockMode.Locked;
        }
        else{
            Cursor.lockState = CursorLockMode.None;
        }

        // The Final scene is expected to have no Cenario, so there the previous reference is kept.
        if(SceneManager.GetActiveScene() != SceneManager.GetSceneByName("Final"))
        {
            cenario = GameObject.Find("Cenario").GetComponent<Cenario>();
        }

        bolhasGO = cenario.bolhasGO;
        armadilhaGO = cenario.armadilhaGO;

        for (int i = 0; i < 4; i++)
        {
            portais[i] = GameObject.Find("Portal " + System.Convert.ToString(i+1));
        }

        // Moves by the previous frame's speed before recomputing it, so a score change takes
        // effect one frame later.
        transform.Translate(0f, 0f, valorZ);
        this.valorZ = 1f*velocidade;

        if (Input.GetMouseButtonDown(0))
        {
            transform.Rotate(0, -90, 0);
        }
        else if (Input.GetMouseButtonDown(1))
        {
            transform.Rotate(0,90,0);
        }


        transform.TransformDirection(transform.rotation.x, transform.rotation.y, transform.rotation.z);
    }

    private void Vida()
    {
        if (vida <= 0)
        {
            SceneManager.LoadScene("Final", LoadSceneMode.Single);
            DontDestroyOnLoad(this.gameObject);
            Destroy(GameObject.Find("Canvas"));
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        for (int i = 0; i < armadilhaGO.Count; i++)
        {
            if (collision.gameObject == armadilhaGO[i])
            {
                // Life starts at 1, so the first hazard hit ends the run.
                vida--;
                Vida();
                collision.transform.position = Vector3.zero;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < bolhasGO.Count; i++)
        {
            if (other.gameObject == bolhasGO[i])
            {
                pontuacao++;
                // The clip is played at the bubble's position, detached from it, because the
                // bubble and its AudioSource are destroyed right after.
                AudioSource.PlayClipAtPoint(other.GetComponentInChildren<AudioSource>().clip, other.transform.position);
                Destroy(other.gameObject);
                
            }
        }
        for (int j = 0; j < portais.Count; j++)
        {
            if (other.gameObject == portais[j])
            {
                // The upper bound is exclusive, so the roll is 1 to 5 and every case loads a
                // scene.
                switch (UnityEngine.Random.Range(1, 6))
                {
                    case 1:
                        SceneManager.LoadScene("Agua");
                        break;
                    case 2:
                        SceneManager.LoadScene("Terra");
                        break;
                    case 3:
                        SceneManager.LoadScene("Ar");
                        break;
                    case 4:
                        SceneManager.LoadScene("Vazio");
                        break;
                    case 5:
                        SceneManager.LoadScene("Fogo");
                        break;
                }
                
                // Player and Canvas survive the scene load. The player then steps back 20 units
                // and turns 180 degrees.
                DontDestroyOnLoad(this.gameObject);
                DontDestroyOnLoad(GameObject.Find("Canvas"));
                transform.Translate(0, 0, -20);
                transform.Rotate(0,180, 0);
            }
        }
    }

    private void OnGUI()
    {
        pontos.text = "Pontuação: " + System.Convert.ToString(pontuacao);
        vidaUI.text = "Vida: " + System.Convert.ToString(vida);
        // Integer division of the frame count, so 2500 frames shows 2.
        timer.text = System.Convert.ToString(time/1000);
    }
}
