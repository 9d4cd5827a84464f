/*
 * Shapes the attached EdgeCollider2D into a ring of Radius made of NumPoints segments, rebuilding
 * it in edit mode as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Rigidbody2D), typeof(EdgeCollider2D))]
public class InvertCircleCollider : MonoBehaviour
{

    EdgeCollider2D EdgeCollider;

    public float Radius = 1.0f;
    public int NumPoints = 32;

    float CurrentRadius;

    void Start()
    {
        CreateCircle();
    }


    void Update()
    {
        if (NumPoints != EdgeCollider.pointCount || CurrentRadius != Radius)
            CreateCircle();
    }

    private void CreateCircle()
    {
        var points = new Vector2[NumPoints + 1];

        // The collider is fetched here, so Update relies on Start having called CreateCircle
        // first.
        EdgeCollider = GetComponent<EdgeCollider2D>();

        for (int i = 0; i <= NumPoints; i++)
        {
            // The step is 2π/NumPoints, and i runs to NumPoints inclusive so the last point
            // repeats the first and closes the ring: 32 segments give 33 points. Points start at
            // (0, Radius) and run clockwise.
            float angle = ((2 * Mathf.PI) / NumPoints) * i;
            points[i] = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * Radius;
        }

        EdgeCollider.points = points;

        CurrentRadius = Radius;
    }
}
