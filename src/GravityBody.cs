using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GravityBody : MonoBehaviour {

    //Surface on which the player rests
    public GravityAttractor attractor;

    // game object transform cache
    Transform myTransform;

    void Start()
    {
        myTransform = transform;

        var body = GetComponent<Rigidbody2D>();

        // Built-in gravity is off, so only the attractor pulls.
        body.gravityScale = 0;
    }

    void Update()
    {
        // Falls back to the object named Planet when no attractor is assigned.
        if (attractor == null)
        {
            attractor = GameObject.Find("Planet").GetComponent<GravityAttractor>();
        }

        // Allow the ship to feel gravity from the attractor
        attractor.Attract(myTransform);
    }
}
