/*
 * A door that opens when a collider enters its trigger and closes when one leaves, stepping
 * through the portes sprites 0.3 s apart. Pressing E while something is inside loads House. Any
 * collider counts, because no tag is checked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class PorteMaisonScript : MonoBehaviour
{
    [SerializeField] private Sprite[] portes;
    private Coroutine t;
    private bool isIn = false;
    private void Update()
    {
        if (isIn && Input.GetKeyDown(KeyCode.E))
        {
            SceneManager.LoadScene("House");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        isIn = true;

        // Stopping the running animation first keeps an opening and a closing sequence from
        // interleaving their sprite swaps.
        if (t != null)
            StopCoroutine(t);
        t = StartCoroutine(AnimDoor());
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        isIn = false;

        if (t != null)
            StopCoroutine(t);
        t = StartCoroutine(AnimDoor(false));
    }

    private IEnumerator AnimDoor(bool open = true)
    {
        // portes needs three sprites: opening ends on index 2 and closing ends on index 0, and
        // both pass through index 1.
        if (open)
        {
            yield return new WaitForSeconds(0.3f);
            GetComponent<SpriteRenderer>().sprite = portes[1];
            yield return new WaitForSeconds(0.3f);
            GetComponent<SpriteRenderer>().sprite = portes[2];
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            GetComponent<SpriteRenderer>().sprite = portes[1];
            yield return new WaitForSeconds(0.3f);
            GetComponent<SpriteRenderer>().sprite = portes[0];
        }

    }
}
