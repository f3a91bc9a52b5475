using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class molard : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Start runs as a coroutine, so the object removes itself 0.3 s after it starts.
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
