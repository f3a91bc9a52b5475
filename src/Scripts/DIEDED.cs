/*
 * Loads the "DIEDED" scene when a collider tagged Player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class DIEDED : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            SceneManager.LoadScene("DIEDED");
        }
    }
}
