using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RunTests
{
    static Transform T(string name) => Host.Find(name).transform;
    /// <summary>
    /// Distance from the world origin in the XY plane, ignoring z.
    /// </summary>
    static float Distance() => ((Vector2)T("Player").position).magnitude;

    [Fact]
    public void TheShipOrbitsClimbsWhileHeldKeepsToTheRingAndFallsWhenLifted()
    {
        using var play = new Play();
        int jumps = 0;
        EventManager.StartListening("JumpPlayer", () => jumps++);
        play.Begin();
        play.Do("collide Player Planet", "frames 5");
        var d = Distance();
        var player = T("Player");
        // On the planet, the ship's up points straight away from the origin.
        Assert.Equal(1f, Vector3.Dot(player.up, player.position.normalized), 3);
        // Speed acts as an angular speed: 6 times the radius gives the tangential velocity, within
        // 10%.
        Assert.InRange(player.InverseTransformDirection(Get<Rigidbody2D>("Player").velocity).x / (6 * d), 0.9f, 1.1f);

        play.Do("touch down", "frames 3");
        Assert.True(Distance() > d);
        Assert.Equal(1, jumps);
        // Touching the outer ring holds the ship at its radius, 0.27, while the touch lasts.
        play.Do("collide Player Orbit", "frames 30");
        Assert.Equal(0.27f, Distance(), 2);
        Assert.True(Get<GravityAttractor>("Planet").gravity > 0);
        // Lifting the touch turns the planet's gravity back inward, so the ship falls below the
        // ring.
        play.Do("touch up", "frames 20");
        Assert.True(Distance() < 0.26f);
        Assert.True(Get<GravityAttractor>("Planet").gravity < 0);
    }

    [Fact]
    public void AGateScoresOnceUntilTheDestroyerPassesAndSpeedRisesOnlyUnderEight()
    {
        using var play = new Play();
        play.Begin();
        play.Do("trigger Gate Player");
        Assert.Equal("1", Get<Text>("ScoreText").text);
        // A gate raises each value by 3%: speed 6 to 6.18, jump force 220 to 226.6, gravity -10 to
        // -10.3.
        Assert.Equal(6.18f, PlayerController.Controller.Speed, 4);
        Assert.Equal(220 * 1.03f, PlayerController.Controller.JumpForce, 3);
        Assert.Equal(-10.3f, Get<GravityAttractor>("Planet").gravity, 4);
        Assert.Contains("[audio] Cube Up - ScoreUp: playing", play.Output);
        // The corner score follows only after the panel has had time to update.
        play.Do("frames 60");
        Assert.Equal("1", Get<Text>("CornerScoreText").text);

        // The same gate scores again only after the Destroyer has passed it.
        play.Do("trigger Gate Player");
        Assert.Equal(1, Controller.CurrentScore);
        // At 8 points the gate still scores, but speed and gravity stay as they were.
        Controller.CurrentScore = 8;
        play.Do("trigger Gate Destroyer", "trigger Gate Player");
        Assert.Equal(9, Controller.CurrentScore);
        Assert.Equal(6.18f, PlayerController.Controller.Speed, 4);
        Assert.Equal(-10.3f, Get<GravityAttractor>("Planet").gravity, 4);
    }

    [Fact]
    public void ARockCostsALifeAndOnlyTheLastLifeEndsTheRun()
    {
        using var play = new Play();
        int deaths = 0;
        EventManager.StartListening("Death", () => deaths++);
        play.Begin();
        // The first rock costs a life, switches off the rock's collider and fades it out; enabling
        // the rock again restores both.
        play.Do("collide Player Rock", "frames 20");
        Assert.Equal(1, T("LivesGroup").childCount);
        Assert.Equal(1, PlayerController.Controller.Lives);
        Assert.False(Controller.IsDead);
        Assert.False(Get<PolygonCollider2D>("Rock").enabled);
        Assert.Equal(0f, Get<SpriteRenderer>("Rock").color.a, 3);
        Host.Find("Rock").SetActive(false);
        Host.Find("Rock").SetActive(true);
        play.Do("frames 1");
        Assert.True(Get<PolygonCollider2D>("Rock").enabled);
        Assert.Equal(1f, Get<SpriteRenderer>("Rock").color.a);

        play.Do("collide Player Rock2");
        Assert.True(Controller.IsDead);
        Assert.Contains("[audio] Cube Up - ExplosionShip: playing", play.Output);
        // From here the dead ship stays still, and the Death event waits 40 frames after the hit.
        play.Do("frames 1");
        var at = T("Player").position;
        play.Do("frames 38");
        Assert.Equal(0, deaths);
        Assert.Equal(at, T("Player").position);
        play.Do("frames 2");
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void ACometFliesItsEllipseAndExplodesOnThePlayer()
    {
        using var play = new Play();
        play.Begin();
        var comet = Get<CometController>("Comet");
        // Dividing by the half-axes turns the position into the ellipse's own angle, in degrees.
        float Angle() => Mathf.Atan2(comet.transform.position.y / comet.Height, comet.transform.position.x / comet.Width) * Mathf.Rad2Deg;
        var before = Angle();
        play.Do("frames 10");
        // The angle moves Speed degrees per second, in the sign of FlyDirection.
        Assert.Equal(comet.Speed * 10 * Host.FrameTime * comet.FlyDirection, Angle() - before, 2);
        var p = comet.transform.position;
        // The comet stays on the ellipse x²/W² + y²/H² = 1.
        Assert.Equal(1f, p.x * p.x / (comet.Width * comet.Width) + p.y * p.y / (comet.Height * comet.Height), 3);
        Assert.Equal(comet.FlyDirection, Vector3.Dot(comet.transform.up, p.normalized), 3);
        // It tumbles as it flies: the spin turns its right axis out of the screen's plane.
        Assert.True(System.Math.Abs((comet.transform.rotation * Vector3.right).z) > 0.01f);

        play.Do("collide Comet Player");
        Assert.Contains("[animator] Comet: trigger Explosion", play.Output);
        // An exploded comet loses its collider until it is enabled again.
        Assert.False(Get<CircleCollider2D>("Comet").enabled);
        comet.gameObject.SetActive(false);
        comet.gameObject.SetActive(true);
        Assert.True(Get<CircleCollider2D>("Comet").enabled);
    }

    [Fact]
    public void MenuShipsArePushedAwayWithTheirDownPointingAway()
    {
        using var play = new Play();
        var center = T("MenuShips").position;
        var ship = T("MenuShip1");
        var d = (ship.position - center).magnitude;
        play.Begin();
        play.Do("frames 10");
        Assert.True((ship.position - center).magnitude > d);
        // Each menu ship is turned so that its down points away from the centre.
        Assert.Equal(1f, Vector3.Dot(-ship.up, (ship.position - center).normalized), 3);

        var body = ship.GetComponent<Rigidbody2D>();
        var speed = body.velocity.magnitude;
        // The same 0.2 s at twice the frame rate adds the same speed again.
        for (int i = 0; i < 20; i++) Engine.Frame(Host.FrameTime / 2);
        Assert.Equal(2 * speed, body.velocity.magnitude, 3);
    }

    [Fact]
    public void TheOuterRingIsAClosedCircleOfRadiusThatFollowsItsChanges()
    {
        using var play = new Play();
        var ring = Get<InvertCircleCollider>("Orbit");
        var edge = Get<EdgeCollider2D>("Orbit");
        ring.Radius = 0.5f;
        play.Do("frames 1");
        // One point more than NumPoints, because the last repeats the first to close the circle.
        Assert.Equal(ring.NumPoints + 1, edge.pointCount);
        Assert.All(edge.points, pt => Assert.Equal(0.5f, pt.magnitude, 4));
        Assert.Equal(edge.points[0].x, edge.points.Last().x, 4);
        Assert.Equal(edge.points[0].y, edge.points.Last().y, 4);
    }
}
