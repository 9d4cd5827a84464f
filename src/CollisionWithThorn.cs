/*
 * Handles a hit from an object tagged "Crag": the camera shakes, one child of LivesGroup is
 * destroyed and the player's Lives drops by one. At zero or below, the game is marked dead and the
 * "Death" event fires after a delay. Otherwise the rock stops colliding and fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CollisionWithThorn : MonoBehaviour {

	public Collider2D Collider;
    GameObject _livesGroup;


    public void Start()
    {
        _livesGroup = GameObject.Find("LivesGroup");
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Crag"))
        {
            Camera.main.DOShakeRotation(.3f, .3f, 10, 20f);
            Destroy(_livesGroup.transform.GetChild(0).gameObject);
            PlayerController.Controller.Lives = PlayerController.Controller.Lives - 1;
            if (PlayerController.Controller.Lives <= 0)
            {
                Camera.main.DOShakePosition(.3f, .1f, 10, 20f);
                GameControllerScript.Controller.IsDead = true;
                /// PlaySound
                SoundManager.PlaySoundByObject("Cube Up - ExplosionShip", false, false);
                StartCoroutine(WaitAndDie());
            }
            else
            {
                var rockCollider = collision.gameObject.GetComponent<PolygonCollider2D>();
                var spriteRend = collision.gameObject.GetComponent<SpriteRenderer>();
                try
                {
                    collision.transform.DOShakePosition(.3f, .1f, 10, 20f, false);
                    // With its collider off, the fading rock cannot register a second hit and take
                    // another life.
                    rockCollider.enabled = false;
                    spriteRend.DOFade(0f, .3f);
                }
                catch (System.Exception)
                {
                        
                }
            }

        }
    }

    IEnumerator WaitAndDie()
    {
            // Death listeners run 0.8 s after the fatal hit, not in the same frame.
            yield return new WaitForSeconds(.8f); //Wait
            EventManager.TriggerEvent("Death"); 
    }
}
