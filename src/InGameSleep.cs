/*
 * Deactivates its own GameObject the first time Update runs, so the object shows for one frame and
 * then stays hidden even if re-enabled.
 */
using UnityEngine;

public class InGameSleep : MonoBehaviour
{


    private bool isInit = false;

    void Update()
    {
        if (!isInit)
        {
            Initialize();
        }
    }

    private void Initialize()
    {
        isInit = true;
        gameObject.SetActive(false);
    }

}
