using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ShipScriptTop : MonoBehaviour {

    //Surface on which the player rests
    public TopShips attractor;

    // game object transform cache
    Transform myTransform;

    void Start()
    {
        myTransform = transform;

        var body = GetComponent<Rigidbody2D>();

        // The attractor sets rotation every physics step, and built-in gravity is off, leaving only
        // the attractor's pull.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        body.gravityScale = 0;
    }

    // Forces are added in the physics step, so the pull does not depend on the frame rate.
    void FixedUpdate()
    {
        // Allow the ship to feel gravity from the attractor
        attractor.Attract(myTransform);
    }
}
