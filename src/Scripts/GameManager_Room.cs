/*
 * Three seconds after the room scene starts, shows the work call through MetaGM.AlertMessage and
 * animates the door, enabling it first.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts
{
    public class GameManager_Room : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI _tmp;
        [SerializeField]
        GameObject _door;
        [SerializeField]
        Sprite[] _doorStates;
        string callToWork = ">> Citoyen, veuillez vous rendre à votre poste de travail";

        IEnumerator Start()
        {
            yield return new WaitForSeconds(3);
            StartCoroutine(MetaGM.AlertMessage(callToWork));
            StartCoroutine(AnimateDoor());
        }

        void Update()
        {
        }


        /// <summary>
        /// open true gives _d 0, so the door shows _doorStates[0] and after 1 s _doorStates[1];
        /// false gives _d -1, showing [1] then [0].
        /// </summary>
        IEnumerator AnimateDoor(bool open = true)
        {
            int _d = open ? 0 : -1;
            _door.gameObject.SetActive(true);
            _door.GetComponent<SpriteRenderer>().sprite = _doorStates[Mathf.Abs(_d)];
            yield return new WaitForSeconds(1f);
            _door.GetComponent<SpriteRenderer>().sprite = _doorStates[Mathf.Abs(1 + _d)];
            Debug.Log(Mathf.Abs(1 + _d));
        }
    }
}
