/*
 * While any collider is inside this trigger, pressing E loads the Outside scene. isIn follows
 * enter and exit events.
 */
using UnityEngine;

public class RadioManager : MonoBehaviour
{
    bool isIn = false;

    void Start()
    {
    }

    void Update()
    {
        if (isIn && Input.GetKeyDown(KeyCode.E)) {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Outside");
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        isIn = true; 
    }
    private void OnTriggerExit2D(Collider2D other) {
        isIn = false; 
    }
}
