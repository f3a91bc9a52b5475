/*
 * Drives a work day: Start shows a prompt, then every 0.4 s lowers the sun and darkens a shadow
 * image until 8 seconds pass, clears the prompt, waits 4 s, counts the day in MetaGM.workedDays
 * and fades to "Bar" with a message while the speaker animates.
 */
using System.Collections;
using System.Collections.Generic;
using _Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager_Milk : MonoBehaviour
{
    TextMeshProUGUI _tmp;
    [SerializeField]
    GameObject _sun, _shadow;
    float _dayLength = 8f, timeStep = 0.4f, _downSpeed = 0.03f;

    IEnumerator Start()
    {
        _tmp = GameObject.Find("_tmp").GetComponent<TextMeshProUGUI>();
        _tmp.text = ">> Touche Espace pour travailler";

        Color _baseColor = _shadow.GetComponent<Image>().color;
        float _colEval = 0;
        // Yields once before the day's start time is taken.
        yield return new WaitForSeconds(0);
        float _dayStart = Time.time;

        while (Time.time < _dayStart + _dayLength)
        {
            yield return new WaitForSeconds(timeStep);
            _sun.transform.position += Vector3.down * _downSpeed;
            // With 8 / 0.4 = 20 steps, each adds 0.0375 to the alpha, reaching about 0.75 by day's
            // end, while the sun drops about 0.6 units.
            _colEval += 0.75f / (_dayLength / timeStep);
            _shadow.GetComponent<Image>().color = new Color(_baseColor.r, _baseColor.g, _baseColor.b, _colEval);
        }

        _tmp.text = "";

        yield return new WaitForSeconds(4f);
        MetaGM.workedDays++;
        StartCoroutine(AnimateSpeaker());
        StartCoroutine(MetaGM.FadeScene("Bar", ">> Merci pour votre coopération aux besoins de la colonie. Quartier libre avant couvre-feu dans une heure"));
    }

    IEnumerator AnimateSpeaker()
    {
        Animator _a = GameObject.Find("speaker").GetComponent<Animator>();
        _a.SetBool("Speaks", true);
        yield return new WaitForSeconds(3f);

        _a.SetBool("Speaks", false);
    }
}
