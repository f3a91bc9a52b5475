/*
 * Works the same way as radiophok, with a colleague's line instead. It logs the hit, shows the
 * text when the Player-tagged object enters, and clears it after 4 s, setting spoke only then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RadioFDP : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _tmp;
    bool spoke = false;
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player") && !spoke) {
            Debug.Log("collided");
            _tmp.text = "Collègue >> La radio est à l'étage. J'ose pas aller écouter, et si on apprenait qu'il n'y a pas d'autres survivants ?";
            StartCoroutine(Cleartmp());
        }
    }

    IEnumerator Cleartmp() {
        yield return new WaitForSeconds(4);
        _tmp.text = "";
        spoke = true;
    }
}
