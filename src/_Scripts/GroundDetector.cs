/*
 * Sets the static isGrounded flag, shared by every instance, to true when any collision starts and
 * to false when one ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _Scripts
{
    public class GroundDetector : MonoBehaviour
    {
        Color _col;

        public static bool isGrounded = true;
        public static bool isJumping = false;
        
        void OnCollisionEnter2D(Collision2D other)
        {
            isGrounded = true;
        }

        void OnCollisionExit2D(Collision2D other)
        {
            isGrounded = false;
        }
    }

}
