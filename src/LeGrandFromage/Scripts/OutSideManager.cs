/*
 * Sets up the outside scene. It clears the ecran overlay, then, if MetaGM.workedDays is at least
 * 10, places the player and spawns pnj at fixed positions. Otherwise, after 8 s, it asks FadeScene
 * to go to House with a curfew message. FadeScene still loads Outside instead when workedDays is a
 * nonzero multiple of 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OutSideManager : MonoBehaviour
{
    [SerializeField] private GameObject pnj;
    [SerializeField] private _Scripts.PlayerControl player;

    void Start()
    {

        GameObject.Find("ecran").GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);


        int time = 8;

        if (MetaGM.workedDays >= 10)
        {
            player.gameObject.transform.position = new Vector3(31.9f, -0.64f, 0);
            Instantiate(pnj, new Vector3(30.98f, -0.68f, 0), Quaternion.identity);
        }
        else
        {
            StartCoroutine(CouvreFeu(time));
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private IEnumerator CouvreFeu(int time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine(MetaGM.FadeScene("House", ">> Couvre-feu. veuillez rentrer chez vous"));
    }
}
