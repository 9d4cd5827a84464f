/*
 * Ties a shop toggle to one ship index taken from its ShopSpaceShip component. Toggling records
 * that ship and its checkmark in ShopController and refreshes the buy button, and each frame an
 * unlocked ship's cost text is set to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleSpriteSwap : MonoBehaviour {

    public Toggle TargetToggle;       //The toggle affected by the sprite swap
    public GameObject Checkmark;
    public Text CostText;

    private int numberShip;

    private Image backgroundImage;

    void Awake()
    {
        TargetToggle.toggleTransition = Toggle.ToggleTransition.None;
        // The handler ignores pNewValue, so turning the toggle off also overwrites SelectedShip.
        TargetToggle.onValueChanged.AddListener(OnTargetToggleValueChanged);
        // Read once here, and it must be a valid index into UnlockedShips for Update and
        // SetImageBuyButton.
        numberShip = TargetToggle.GetComponent<ShopSpaceShip>().Ship;
    }


    void Update()
    {
        if (GameControllerScript.Controller.UnlockedShips[numberShip])
        {
            CostText.text = "0";
        }
    }


    public void OnTargetToggleValueChanged(bool pNewValue)
    {
        ShopController.Instance.SelectedShip = numberShip;
        ShopController.Instance.ClickedChekmark = Checkmark;
        SetImageBuyButton();
    }

    public void SetImageBuyButton()
    {
        if(GameControllerScript.Controller.UnlockedShips[numberShip])
        {
            ShopController.Instance.BuyButton.interactable = false;
        } else
        {
            ShopController.Instance.BuyButton.interactable = true;
        }
    }
}
