/*
 * Holds static state shared across scenes: workedDays, the text field, the ecran fade screen and
 * the speaker. Only the first instance survives scene loads, but each instance's Awake re-finds
 * these objects in the current scene and fades ecran to transparent over 0.4 s. FadeScene types a
 * message, fades ecran to opaque over 1.5 s and loads a scene. AlertMessage types a timed message
 * while animating the speaker. Both are static coroutines, so another MonoBehaviour must start
 * them, as OutSideManager does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class MetaGM : MonoBehaviour
{
    [SerializeField]public static string[] _dayOfWeek = { "Mineral", "Milk", "Blender" };

    public static int workedDays = 0;
    public static TextMeshProUGUI _tmp;
    public static GameObject speaker;
    public static GameObject screen;
    public static Tweener t;
    private static bool _firstInstance = true;
    private static Coroutine alertM;
    private static bool isTalking = false;

    private void Awake()
    {
        if (_firstInstance)
        {
            _firstInstance = false;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }

        screen = GameObject.Find("ecran");
        t.Kill();
        t = screen.GetComponent<SpriteRenderer>().DOFade(0, 0.4f);

        _tmp = GameObject.Find("_tmp").GetComponent<TextMeshProUGUI>();
        _tmp.text = "";
        speaker = GameObject.Find("speaker");

    }

    private void Update()
    {
        // Looking ecran up every frame keeps screen pointing at the object in whichever scene is
        // loaded now.
        screen = GameObject.Find("ecran");
    }

    public static IEnumerator FadeScene(string scene, string msg = "", float delay = 0, bool forceTransition = false)
    {
        GameObject.Find("_tmp").GetComponent<TextMeshProUGUI>().text = "";

        // Rest-day branch: with workedDays at 3 or 6, or with forceTransition set, the caller's
        // msg and scene are replaced and Outside is loaded. With 0 or 4, the caller's scene is
        // used.
        if (workedDays % 3 == 0 && workedDays != 0 || forceTransition)
        {
            msg = ">> Citoyen. Début de la demi-journée de repos hebdomadaire";
            _tmp.text = "";

            // Types one character every 0.02 s, so a 50-character message takes about 1 s before
            // the delay starts.
            foreach (char c in msg)
            {
                _tmp.text += c;
                yield return new WaitForSeconds(0.02f);

            }

            yield return new WaitForSeconds(delay);

            _tmp.text = "";
            t = screen.GetComponent<SpriteRenderer>().DOFade(1, 1.5f);
            yield return new WaitForSeconds(1.5f);
            SceneManager.LoadScene("Outside");
        }
        else
        {
            _tmp.text = "";
            foreach (char c in msg)
            {
                _tmp.text += c;
                yield return new WaitForSeconds(0.02f);
            }

            yield return new WaitForSeconds(delay);
            _tmp.text = "";
            t = screen.GetComponent<SpriteRenderer>().DOFade(1, 1.5f);
            yield return new WaitForSeconds(1.5f);
            SceneManager.LoadScene(scene);
        }



        yield return new WaitForSeconds(2f);

    }

    public static IEnumerator AlertMessage(string msg, float delay = 1)
    {

        // Waits at least ten 0.2 s steps (2 s), then keeps waiting for as long as another message
        // holds isTalking.
        for (int i = 0; isTalking || i < 10; i++)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isTalking = true;

        if (speaker != null)
        {
            speaker.GetComponent<Animator>().SetBool("Speaks", true);
        }

        _tmp.text = "";
        foreach (char c in msg)
        {
            _tmp.text += c;
            yield return new WaitForSeconds(0.06f);
        }

        yield return new WaitForSeconds(delay);
        _tmp.text = "";
        if (speaker != null)
        {
            speaker.GetComponent<Animator>().SetBool("Speaks", false);
        }
        // Clearing isTalking lets the next waiting AlertMessage start typing.
        isTalking = false;
    }
}
