using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the ship shop: selecting ships, buying them with in-game coins and routing the coin pack to
/// Purchaser. Instance is set in Awake so other scripts reach the shop's texts. Prices and lives
/// come from PlayerController.Controller.Ships and ownership from
/// GameControllerScript.Controller.UnlockedShips, both indexed by SelectedShip.
/// </summary>
public class ShopController : MonoBehaviour {
    public static ShopController Instance;
    public GameObject ClickedChekmark;
    public Sprite NotBoughtBackground;
    public Sprite BoughtBackground;

    public GameObject Coins;
    public Transform CoinsTransform;

    public Text CoinsText;
    public Text CoinsTextByCoinsPanel;
    public Text CoinsTextByBuyCoinsPanel;

    public Toggle[] Toggles;

    public Transform BuyCoinsPanel;

    public int SelectedShip;

    public Button BuyButton;

    private void Awake() {
        Instance = this;
        CoinsText = Coins.GetComponent<Text>();
        CoinsTransform = Coins.transform;
        BuyButton.interactable = true;
    }

    public void LoadToggle() {
        // Toggles is indexed with ship numbers, so its order must match Ships.
        Toggles[PlayerController.Controller.CurrentShip].isOn = true;
    }

    public void Buy() {
        // A checkmark carrying a Purchaser stands for the coin pack, so a real-money purchase
        // starts instead of a ship purchase.
        if (ClickedChekmark.GetComponent<Purchaser>() != null) {
            ClickedChekmark.GetComponent<Purchaser>().BuyConsumable(true);
            return;
        }

        if (GameControllerScript.Controller.UnlockedShips[SelectedShip]) {
            return;
        }

        // Example: Coast 500 with 700 coins unlocks and selects the ship and leaves 200 coins.
        if (PlayerController.Controller.Ships[SelectedShip].Coast <= GameControllerScript.Controller.Coins) {
            GameControllerScript.Controller.UnlockedShips[SelectedShip] = true;
            PlayerController.Controller.CurrentShip = SelectedShip;

            GameControllerScript.Controller.Coins -= PlayerController.Controller.Ships[SelectedShip].Coast;
            Instance.CoinsText.text = GameControllerScript.Controller.Coins.ToString();
            Instance.CoinsTextByBuyCoinsPanel.text = GameControllerScript.Controller.Coins.ToString();
            Instance.CoinsTextByCoinsPanel.text = GameControllerScript.Controller.Coins.ToString();

            ClickedChekmark.GetComponent<ToggleSpriteSwap>().SetImageBuyButton();
            ShopSpaceShip.Instance.SetButton();

        } else {
            // SetUpdate(true) runs the shake on unscaled time, so it still plays while
            // Time.timeScale is 0.
            Instance.CoinsTransform.DOShakePosition(0.2f, new Vector3(30, 0, 0), 50, 0, false).SetUpdate(true);
            BuyCoinsPanel.gameObject.SetActive(true);
        }
    }

    public void SelectShip() {
        if (GameControllerScript.Controller.UnlockedShips[SelectedShip]) {
            PlayerController.Controller.CurrentShip = SelectedShip;
        }
    }

    public void Update() {
        // Rewritten every frame, so all three labels follow Coins even when it changes elsewhere.
        CoinsText.text = GameControllerScript.Controller.Coins.ToString();
        CoinsTextByBuyCoinsPanel.text = GameControllerScript.Controller.Coins.ToString();
        CoinsTextByCoinsPanel.text = GameControllerScript.Controller.Coins.ToString();
    }
}
