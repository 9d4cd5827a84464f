/*
 * Moves a comet along an ellipse centred on the world origin, with semi-axes Width and Height. Its
 * angle, in degrees, advances by Speed times FlyDirection per second. It spins while flying and is
 * turned to face along the radius. On contact with the Player it triggers its explosion animation
 * and stops colliding.
 */
using UnityEngine;

public class CometController : MonoBehaviour
{
    Transform rotatingBody;
    private Transform Attractor;
    private float TimeCounter;
    public GameObject Parent;
    public float FlyDirection;
    public float Width;
    public float Height;
    public float Speed;
    private Animator anim;
    CircleCollider2D collide;

    void Awake()
    {
        Attractor = GameObject.Find("Planet").transform;
        anim = GetComponent<Animator>();
        collide = GetComponent<CircleCollider2D>();
        rotatingBody = transform;
    }

    private void OnEnable()
    {
        collide.enabled = true;
        TimeCounter = Parent.transform.eulerAngles.z;
        transform.position = new Vector3(Width * Mathf.Cos(TimeCounter * Mathf.Deg2Rad), Height * Mathf.Sin(TimeCounter * Mathf.Deg2Rad), 0);
        transform.rotation = Quaternion.identity;
        // Position is set before this offset, so the first Update jumps ahead: with Parent at 0°,
        // Width 5, Height 3 and FlyDirection 1, the comet starts at (5, 0) and then moves to about
        // (4.33, 1.5) at 30°.
        TimeCounter += (FlyDirection == -1) ? (90) : (30);
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            anim.SetTrigger("Explosion");
            collide.enabled = false;
        }
    }

    void Update()
    {
        rotatingBody.Rotate((Time.deltaTime*20), (Time.deltaTime*20), 0f);
        TimeCounter += Time.deltaTime * Speed * (FlyDirection);
        transform.rotation *= Quaternion.Euler(0, 0, Time.deltaTime);
        transform.position = new Vector3(Width * Mathf.Cos(TimeCounter * Mathf.Deg2Rad), Height * Mathf.Sin(TimeCounter * Mathf.Deg2Rad), 0);
        RotateToBody(Attractor);
    }

    void RotateToBody(Transform pBody)
    {
        Vector3 localUp = rotatingBody.position.normalized;
        Vector3 localDown = FlyDirection * rotatingBody.up;
        rotatingBody.rotation = Quaternion.FromToRotation(localDown, localUp) * rotatingBody.rotation;
    }

}
