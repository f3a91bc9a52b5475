using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GoOutsideScript : MonoBehaviour
{

    [SerializeField]
    Sprite[] portes;

    Coroutine t;

    bool isIn = false;

    void Update()
    {

        if (isIn)
        {
            if (Input.GetKeyDown(KeyCode.E))
                    StartCoroutine(MetaGM.FadeScene("Outside"));
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        isIn = true;

        // Ends any door animation still running, or a late step of it could undo the new one.
        if (t != null)
            StopCoroutine(t);
        t = StartCoroutine(AnimDoor());
    }

    void OnTriggerExit2D(Collider2D other)
    {
        isIn = false;

        if (t != null)
            StopCoroutine(t);
        t = StartCoroutine(AnimDoor(false));
    }

    /// <summary>
    /// portes needs three sprites: closed, between and open. Opening takes 0.6 s in two steps,
    /// while closing shows the middle one at once and closed 0.3 s later.
    /// </summary>
    IEnumerator AnimDoor(bool open = true)
    {
        if (open)
        {
            yield return new WaitForSeconds(0.3f);
            gameObject.GetComponent<SpriteRenderer>().sprite = portes[1];
            yield return new WaitForSeconds(0.3f);
            gameObject.GetComponent<SpriteRenderer>().sprite = portes[2];
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = portes[1];
            yield return new WaitForSeconds(0.3f);
            gameObject.GetComponent<SpriteRenderer>().sprite = portes[0];
        }
    }
}
