/*
 * Shows a radio message once, when the Player-tagged object enters the trigger, and clears it 4 s
 * later. spoke is set only after the clear, so entering again within those 4 s shows the message
 * again and starts another clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class radiophok : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _tmp;
    bool spoke = false;
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player") && !spoke) {
            _tmp.text = "*bzzt*... Allo ? Ici la colonie d'Yttrium. Nous avons réussi à attérir saufs. Le vaisseau est endommagé mais tout le monde a survécu ! *bzzt";
            StartCoroutine(Cleartmp());
        }
    }

    IEnumerator Cleartmp() {
        yield return new WaitForSeconds(4);
        _tmp.text = "";
        spoke = true;
    }
}
