using UnityEngine;

/// <summary>
/// Trigger that speeds the player up and raises "ScoreUp" once each time the player passes.
/// </summary>
public class LevelUp : MonoBehaviour
{
    private bool isScored;
    /// <summary>
    /// This thing is responsible for increasing player speed when he passes it, while the score is below 8.
    /// It also plays the scoring sound and uses EventManager to trigger event "ScoreUp".
    /// Reaching the "Destroyer" spot lets it score again.
    /// In addition, I use sounds in this thing, cause it is special to "LevelUp"-based objects
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision) //Thing, which works, when player passes it
    {
        if (collision.gameObject.CompareTag("Player") && !isScored)
        {
            //Changing physical indicators of the player
            if (GameControllerScript.Controller.CurrentScore < 8)
            {
                // Lerp with t = 1 returns the second value, so this is a plain 3% increase; e.g.
                // speed 5 becomes 5.15.
                PlayerController.Controller.Speed = Mathf.Lerp(PlayerController.Controller.Speed, PlayerController.Controller.Speed * 1.03f, 1);
                PlayerController.Controller.JumpForce = Mathf.Lerp(PlayerController.Controller.JumpForce, PlayerController.Controller.JumpForce * 1.03f, 1);
            }
            //Triggering event
            EventManager.TriggerEvent("ScoreUp");
            isScored = true;
            SoundManager.PlaySoundByObject("Cube Up - ScoreUp", false);

        }
        // Re-arms scoring when the object reaches the destroyer, so a reused obstacle can score
        // again.
        if (collision.gameObject.CompareTag("Destroyer"))
        {
            isScored = false;
        }
    }
}
