/*
 * Runs a three-tap loot box on a UI element. The first two taps fire press animations and an
 * opening sound. The third tap removes the lid, shows particles, sets done, starts staggered
 * confetti, activates one random loot object and credits its reward to PlayerPrefs. Taps after the
 * third only raise the counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LootBox : MonoBehaviour
{
    int clicksMade;
    Image image;
    public bool done;
    public GameObject[] loots;
    public GameObject confetti;
    public Transform spawn1, spawn2, spawn3, spawn4;
    public GameObject particles, lid;
    public Animator winPanelAnim;
    AudioSource aS;
    public AudioClip boxOpening, boxOpened;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        aS = GetComponent<AudioSource>();
    }

    public void OnClickEvent()
    {
        clicksMade++;

        if(clicksMade == 1)
        {
            winPanelAnim.SetTrigger("Press1");
            aS.clip = boxOpening;
            aS.Play();
            Debug.Log("1");
        }
        if(clicksMade == 2)
        {
            winPanelAnim.SetTrigger("Press2");
            aS.clip = boxOpening;
            aS.Play();
            Debug.Log("2");
        }
        if(clicksMade == 3)
        {
            lid.SetActive(false);
            particles.SetActive(true);
            winPanelAnim.SetTrigger("Press3");
            Debug.Log("3");
            done = true;
            StartCoroutine(Confetti());
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // loots.Length - 1 can be picked.
            loots[Random.Range(0, loots.Length)].SetActive(true);
            CheckWhichLoot();
            aS.clip = boxOpened;
            aS.Play();
        }
    }

    /// <summary>
    /// Only loots[0] (2 stars) and loots[1] (1 ticket) give a reward here, so any other picked
    /// index awards nothing. The array needs at least two entries.
    /// </summary>
    void CheckWhichLoot()
    {
        if(loots[0].activeSelf)
        {
            Debug.Log("Add 2 Stars");
            PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + 2);
        }
        if (loots[1].activeSelf)
        {
            Debug.Log("Add 1 ticket");
            PlayerPrefs.SetInt("Tickets", PlayerPrefs.GetInt("Tickets") + 1);
        }
    }

    /// <summary>
    /// Spawns confetti at the four points 0.3 s apart, at 0, 0.3, 0.6 and 0.9 s. Each burst is
    /// destroyed 2 s after it appears.
    /// </summary>
    private IEnumerator Confetti()
    {
        GameObject particles1 = Instantiate(confetti, spawn1.position, Quaternion.identity);
        Destroy(particles1, 2f);
        yield return new WaitForSeconds(0.3f);
        GameObject particles2 = Instantiate(confetti, spawn2.position, Quaternion.identity);
        Destroy(particles2, 2f);
        yield return new WaitForSeconds(0.3f);
        GameObject particles3 = Instantiate(confetti, spawn3.position, Quaternion.identity);
        Destroy(particles3, 2f);
        yield return new WaitForSeconds(0.3f);
        GameObject particles4 = Instantiate(confetti, spawn4.position, Quaternion.identity);
        Destroy(particles4, 2f);
    }
}
