/*
 * Each physics step moves the camera to the player's x, and the sun and dunes to 97% and 90% of
 * it; at player x 100 they sit at 97 and 90, so they drift behind as parallax.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFollow : MonoBehaviour
{

    [SerializeField]
    GameObject _player;

    [SerializeField]
    GameObject _sun;

    [SerializeField]
    GameObject _dunes;
    void FixedUpdate()
    {
        Vector3 _playerPos = _player.transform.position;

        transform.position = new Vector3(_playerPos.x, transform.position.y, transform.position.z);

        _sun.transform.position = new Vector3(_playerPos.x * 0.97f, _sun.transform.position.y, _sun.transform.position.z);

        _dunes.transform.position = new Vector3(_playerPos.x * 0.9f, _dunes.transform.position.y, _dunes.transform.position.z);
    }
}
