/*
 * Stores per-ship settings as a ScriptableObject asset: a ship type, a Coast value and a lives
 * cap.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateSpaceShip{   
}

[System.Serializable]
public class SpaceShipObject : ScriptableObject
{
    public AnimatorController.TypeShip SpaceShipName;
    public int Coast = 100;
    public int MaxLives = 2;

}
