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

        // The attractor sets rotation every frame, and built-in gravity is off, leaving only the
        // attractor's pull.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        body.gravityScale = 0;
    }

    void Update()
    {
        // Allow the ship to feel gravity from the attractor
        attractor.Attract(myTransform);
    }
}
