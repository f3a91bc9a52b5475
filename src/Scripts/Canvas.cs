/*
 * Keeps the first Canvas object alive across scene loads and destroys every later one, using a
 * static flag that survives scene changes.
 */
using UnityEngine;

namespace _Scripts
{
    public class Canvas : MonoBehaviour
    {
        private static bool firstInstance = true;

        void Awake()
        {
            if (firstInstance)
            {
                firstInstance = false;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

    }
}
