/*
 * Plays a short timed burst of effects. On start it plays its audio at half volume and repeatedly
 * spawns a random bomb prefab and a smoke prefab at one spawn point, removing each clone after 2.5
 * seconds. Update ramps the volume, and at 2.2 seconds it deactivates the object and sets a flag
 * that makes later spawn calls do nothing.
 */
using UnityEngine;

public class LevelClearPowerUp : MonoBehaviour
{
    public GameObject[] bombs;
    public Transform spawnPoint;
    public GameObject smoke;
    public float interval;
    public float smokeInterval;      
    float timer;
    bool stopInstantiating;
    AudioSource aS;

    // Start is called before the first frame update
    void Start()
    {
        aS = GetComponent<AudioSource>();
        aS.volume = 0.5f;
        aS.Play();
        InvokeRepeating("Spawn", interval, interval);
        InvokeRepeating("Smoke", smokeInterval, smokeInterval);
    }

    void Spawn()
    {
        if(!stopInstantiating)
        {
            GameObject instance = Instantiate(bombs[Random.Range(0, bombs.Length)], spawnPoint.position, spawnPoint.rotation);
            Destroy(instance, 2.5f);
        }
    }

    void Smoke()
    {
        if(!stopInstantiating)
        {
            GameObject instance = Instantiate(smoke, spawnPoint.position, spawnPoint.rotation);
            Destroy(instance, 2.5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if(timer >= 2.2f)
        {
            gameObject.SetActive(false);
            stopInstantiating = true;          
            timer = 0;
        }

        // Volume rises by 0.5 per second until 1.1 s and falls after that, within the 0 to 1 range
        // of an AudioSource. Example: from 0.5 it reaches the cap of 1 near 1.0 s, then drops to
        // about 0.45 by 2.2 s.
        if(timer > 1.1f)
        {
            aS.volume -= 0.5f * Time.deltaTime;          
        }
        else
        {
            aS.volume += 0.5f * Time.deltaTime;
        }
    }
}
