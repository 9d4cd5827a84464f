/*
 * Pushes bodies away from this object with the default positive gravity, adding force along the
 * direction from it to the body.
 */
using UnityEngine;

public class TopShips : MonoBehaviour
{
    Transform myTransform;
    public float gravity = 10f;
    UnityEngine.Events.UnityAction GravityListener;

    public void Awake()
    {
        myTransform = transform;

        GravityListener = new UnityEngine.Events.UnityAction(ChangeGravity);
    }

    void ChangeGravity()
    {
        gravity = -gravity;
    }

    public void Attract(Transform Body)
    {
        Vector2 gravityUp = (Body.position - myTransform.position).normalized;
        // Aligning the body's down axis with that outward direction leaves its up axis facing this
        // object.
        Vector2 localUp = -Body.up;

        Body.rotation = Quaternion.FromToRotation(localUp, gravityUp) * Body.rotation;

        Body.GetComponent<Rigidbody2D>().AddForce(gravityUp * gravity);
    }
}
