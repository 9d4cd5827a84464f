/*
 * Fills one shop entry's price and lives labels for ship number Ship and refreshes the shop's coin
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSpaceShip : MonoBehaviour {
    public static ShopSpaceShip Instance;
    public int Ship;
    public Text Cost;
    public Text Lives;
    public Transform Description;

    private bool _isInit;

    private void Awake() {
        Instance = this;
    }

    // Use this for initialization
    private void Start() {
        _isInit = true;
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so _isInit skips the first enable and refreshes on each
    /// later one.
    /// </summary>
    public void OnEnable() {
        if (_isInit) {
            SetButton();
        }
    }

    public void SetButton() {
        ShopController.Instance.CoinsText.text = GameControllerScript.Controller.Coins.ToString();

        if (Cost != null) {
            Cost.text = string.Empty + PlayerController.Controller.Ships[Ship].Coast;
        }

        if (Lives != null) {
            Lives.text = string.Empty + PlayerController.Controller.Ships[Ship].MaxLives;
        }
    }
}
