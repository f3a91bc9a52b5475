/*
 * Flips the player's cactus flag each time any collider enters this trigger.
 */
using _Scripts;
using UnityEngine;

public class CactusRuntime : MonoBehaviour
{
    [SerializeField]
    PlayerControl player;
    void OnTriggerEnter2D(Collider2D other)
    {
        player.cactus = !player.cactus;
    }
}
