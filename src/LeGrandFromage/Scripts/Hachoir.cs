/*
 * Drives a grinding action. Each Space press, accepted at most once per coolDown, swaps the
 * _craporc sprite, nudges it down, shakes it, tints it and flags every animator as grinding. A
 * delayed coroutine then restores the second sprite and a white color. Awake also sets
 * MetaGM.workedDays to 10, which OutSideManager reads as its threshold for placing the player and
 * spawning pnj.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Hachoir : MonoBehaviour
{
    float coolDown =  0.2f;
    float lastTime = 0;
    const float PorcSpeed = 0.007f;


    [SerializeField] private Animator[] _anim;
    [SerializeField] private GameObject _craporc;
    [SerializeField] private Sprite[] _craporcSprites;
    Coroutine t;

    DG.Tweening.Tweener _shakePorc;

    void Awake()
    {
        MetaGM.workedDays = 10;
    }
    void Update()
    {
        // Cooldown gate: with coolDown at 0.2, a press at 1.0 s is accepted, and later presses are
        // ignored until Time.time exceeds 1.2 s.
        if (Input.GetKeyDown(KeyCode.Space) && Time.time > lastTime + coolDown)
        {
            StopCoroutine(ResetSprite());
            lastTime = Time.time;

            _craporc.GetComponent<SpriteRenderer>().sprite = _craporcSprites[0];
            // Each accepted press lowers the object by 0.007 units, so 100 presses move it down
            // 0.7 units.
            _craporc.transform.position += Vector3.down * PorcSpeed;

            StartCoroutine(Blink());

            _craporc.transform.DOShakePosition(coolDown, Vector3.right * 0.04f, 40, 90f, false, true);
            StartCoroutine(ResetSprite());

            foreach (var anim in _anim)
            {
                anim.SetBool("IsGrinding", true);
            }
        }
    }

    IEnumerator ResetSprite()
    {
        yield return new WaitForSeconds(coolDown);
        _craporc.GetComponent<SpriteRenderer>().sprite = _craporcSprites[1];
        _craporc.GetComponent<SpriteRenderer>().color = Color.white;
    }

    IEnumerator Blink()
    {
        float startTime = Time.time;

        // The loop checks the time once per cycle, and each cycle waits 2 × coolDown/5 = 0.08 s.
        // The checks fall at about 0, 0.08 and 0.16 s, so it runs about three tint cycles and
        // clears IsGrinding after each one.
        while (Time.time < startTime + coolDown)
        {
            yield return new WaitForSeconds(coolDown / 5);
            _craporc.GetComponent<SpriteRenderer>().color = new Color32(255, 73, 26, 255);
            yield return new WaitForSeconds(coolDown / 5);
            _craporc.GetComponent<SpriteRenderer>().color = Color.white;

            foreach (var anim in _anim)
            {
                anim.SetBool("IsGrinding", false);
            }
        }
    }
}
