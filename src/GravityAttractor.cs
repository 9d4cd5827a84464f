/*
 * Pulls bodies toward this object or pushes them away: Attract turns each body so its up axis
 * points away from the attractor, then adds a force along that direction scaled by gravity, so a
 * negative value pulls inward. Events change gravity: "ScoreUp" grows its size while the score is
 * under 8, and "GravityUp" and "GravityDown" set its sign.
 */
using UnityEngine;

public class GravityAttractor : MonoBehaviour {

    public float gravity = -10f;

    // game object transform cache
    Transform myTransform;

    UnityEngine.Events.UnityAction GravityListener;
    UnityEngine.Events.UnityAction GravityUpListener;
    UnityEngine.Events.UnityAction GravityDownListener;

    public void Awake()
    {
        myTransform = transform;

        GravityListener = new UnityEngine.Events.UnityAction(IncreaseGravity);
        EventManager.StartListening("ScoreUp", GravityListener);

        GravityUpListener = new UnityEngine.Events.UnityAction(GravityUp);
        EventManager.StartListening("GravityUp", GravityUpListener);

        GravityDownListener = new UnityEngine.Events.UnityAction(GravityDown);
        EventManager.StartListening("GravityDown", GravityDownListener);
    }

    void IncreaseGravity() 
    { 
        if(GameControllerScript.Controller.CurrentScore < 8)
        {
            // Lerp with t of 1 returns the target, so each event multiplies by 1.03, e.g. -10
            // becomes -10.3.
            gravity = Mathf.Lerp(gravity, gravity * 1.03f, 1f); 
        }
    }

    void ChangeGravity() { gravity = -gravity; }

    void GravityUp()
    {
        gravity = (gravity > 0f) ? gravity : -gravity;
    }

    void GravityDown()
    {
        gravity = (gravity < 0f) ? gravity : -gravity;
    }

    public void Attract(Transform Body)
    {
        var rigid = Body.GetComponent<Rigidbody2D>();

        Vector3 gravityUp = (Body.position - myTransform.position).normalized;
        Vector2 localUp = Body.up;

        Body.rotation = Quaternion.FromToRotation(localUp, gravityUp) * Body.rotation;

        if (Time.timeScale > .1f && !GameControllerScript.Controller.IsDead)
        {
            rigid.AddForce(gravityUp * gravity);
        }
    }
}
