/*
 * Moves the player each frame from horizontal input and lets it jump while GroundDetector reports
 * ground, driving the walking and jumping animator flags. When cactus is set, input is ignored and
 * the body is pushed left at hspeed, though jumping still works.
 */
using UnityEngine;
using System;

namespace _Scripts
{
    public class PlayerControl : MonoBehaviour
    {

        [SerializeField] Animator _anim;
        [SerializeField] Rigidbody2D _rb;

        float _jumpForce = 3.2f;
        const float hspeed = 1.3f;

        Coroutine jumpCoolDown;


        public bool cactus = false;

        void Update()
        {
            if (!cactus)
            	Move();
        	else {
        		_rb.velocity = new Vector2(-hspeed, _rb.velocity.y);
        	}

            if (Input.GetKeyDown(KeyCode.Space) && GroundDetector.isGrounded)
            {
                Jump();
            }

            _anim.SetBool("isJumping", !GroundDetector.isGrounded);
        }

        void Move()
        {
            float xValue = Input.GetAxisRaw("Horizontal");

            _rb.velocity = new Vector2(xValue * hspeed, _rb.velocity.y);

            // Walking only counts above 0.3 of input, while facing changes above 0.1, so light
            // input can turn the sprite without playing the walk.
            _anim.SetBool("isWalking", Math.Abs(xValue) > 0.3f);

            if (Math.Abs(xValue) > 0.1f)
            {
                // Flips the sprite by the sign of the input while keeping the scale's magnitude.
                // Below the 0.1 dead zone, the last facing is kept.
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * Mathf.Sign(xValue), transform.localScale.y, 0);
            }
        }

        void Jump()
        {
            var _velocity = _rb.velocity;
            // Adds 3.2 to the current vertical velocity instead of replacing it, so a jump while
            // falling is weaker.
            _rb.velocity = new Vector2(_velocity.x, _velocity.y + _jumpForce);
        }
    }
}
