/*
 * Each time the obstacle is enabled, its collider comes back on and sprite alpha returns instantly
 * to 1, reversing what a hit in CollisionWithThorn does.
 */
using UnityEngine;
using DG.Tweening;

public class ObstacleController : MonoBehaviour
{
    PolygonCollider2D collide;
    SpriteRenderer spriterender;
    void Awake()
    {
        collide = GetComponent<PolygonCollider2D>();
        spriterender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        collide.enabled = true;
        spriterender.DOFade(1f, 0f);
    }
}
