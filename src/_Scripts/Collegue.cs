/*
 * Shows a colleague's line in the text box when the player enters, and clears it after 4 s.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Collegue : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI _tmp;
    bool spoke = false;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !spoke)
        {
            _tmp.text = "Collègue >> La radio est enfin opérationelle On aura peut-être des nouvelles des autres ?";
            StartCoroutine(Cleartmp());
        }
    }

    /// <summary>
    /// spoke is set only after clearing, so entries during those 4 s show the line again.
    /// </summary>
    IEnumerator Cleartmp()
    {
        yield return new WaitForSeconds(4f);
        _tmp.text = "";
        spoke = true;
    }
}
