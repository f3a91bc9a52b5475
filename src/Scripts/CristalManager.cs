/*
 * Pressing Space, at most once per 0.2 s, swaps the player sprite to playerSprites[1] and runs
 * Burst, which plays the particles for 1/6 s, shows playerSprites[2] for another 1/6 s, then
 * restores playerSprites[0].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CristalManager : MonoBehaviour
{

    [SerializeField]
    SpriteRenderer player;
    [SerializeField]
    Sprite[] playerSprites;
    [SerializeField]
    ParticleSystem _ps;
    float coolDown = 0.2f;
    float lastTime = 0;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && Time.time > lastTime + coolDown)
        {
            lastTime = Time.time;
            player.sprite = playerSprites[1];

            StartCoroutine(Burst());
        }
    }

    IEnumerator Burst()
    {
        _ps.Play();

        yield return new WaitForSeconds(1f / 6);

        _ps.Stop();
        player.sprite = playerSprites[2];

        yield return new WaitForSeconds(1f / 6);

        player.sprite = playerSprites[0];

    }
}
