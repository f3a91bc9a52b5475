/*
 * While any collider is in this trigger, E fades to the scene for the current weekday; once a
 * Player-tagged collider has entered and the text box is empty, a one-time door prompt is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class _RoomCollision : MonoBehaviour
{
    bool messageSent = false;
    bool canSendMessage = false;
    bool isIn = false;
    void Update()
    {
        if (isIn)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                // The index wraps: with 5 names and workedDays at 7, 7 % 5 picks entry 2.
                StartCoroutine(MetaGM.FadeScene(MetaGM._dayOfWeek[MetaGM.workedDays % MetaGM._dayOfWeek.Length]));
            }
        }
        if (!messageSent && canSendMessage && GameObject.Find("_tmp").GetComponent<TextMeshProUGUI>().text.Length == 0)
        {
            messageSent = true;
            StartCoroutine(MetaGM.AlertMessage(">> Appuyer sur E pour passer la porte"));
        }

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            canSendMessage = true;
        }

        isIn = true;
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        isIn = false;
    }
}
