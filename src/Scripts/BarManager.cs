/*
 * Runs the bar scene's curfew: 10 seconds after Start, once the shared "_tmp" text is empty, it
 * animates the "speaker" object for 3 seconds and types a curfew message letter by letter, then
 * fades to "Outside" 5 seconds after the last letter. Standing in this object's trigger and
 * pressing E loads "Outside" at once, without the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class BarManager : MonoBehaviour
{
    float startTime;
    float dayLength = 10f;
    bool messageSent = false;
    string mess = ">> Couvre-feu. Veuillez regagner vos appartements";
    TextMeshProUGUI _tmp;
    Animator sp;
    bool isIn = false;

    public void Start()
    {
        sp = GameObject.Find("speaker").GetComponent<Animator>();
        sp.SetBool("Speaks", false);

        startTime = Time.time;
        _tmp = GameObject.Find("_tmp").GetComponent<TextMeshProUGUI>();
    }

    public void Update()
    {

        if (Time.time > startTime + dayLength)
        {
            // messageSent makes this fire only once, and the empty-text check waits until any
            // earlier message has been cleared.
            if (_tmp.text.Length == 0 && !messageSent)
            {
                messageSent = true;
                StartCoroutine(AnimateSpeaker());
                StartCoroutine(GoOutSide());
            }
        }

        if (isIn)
        {
            if (Input.GetKeyDown(KeyCode.E))
                SceneManager.LoadScene("Outside");
        }

    }

    IEnumerator GoOutSide()
    {
        // Clearing first makes the typed message start from an empty box.
        _tmp.text = "";

        for (int i = 0; i < mess.Length; i++)
        {
            _tmp.text += mess[i];
            yield return new WaitForSeconds(0.12f);
        }

        yield return new WaitForSeconds(5);

        StartCoroutine(MetaGM.FadeScene("Outside"));
    }

    IEnumerator AnimateSpeaker()
    {
        sp.SetBool("Speaks", true);

        yield return new WaitForSeconds(3f);

        sp.SetBool("Speaks", false);
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        isIn = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        isIn = false;
    }
}
