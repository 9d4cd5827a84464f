/*
 * Tests drive the shop through the Play harness, which runs scripted frames and clicks on named
 * objects and can restart the game. Each test opens the shop after 50 frames and checks the
 * visible result: the panel's slide, cost and lives labels, toggles, coins, the unlocked ships and
 * the current ship. Ship indices are zero-based while object names are one-based, so index 1 is
 * "Ship2". The last test covers the coin pack, which credits coins only once StandInStore has been
 * paid for that product.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ShopTests
{
    /// <summary>
    /// Reads the text of the Text component on the object with this name.
    /// </summary>
    static string Text(string name) => Get<Text>(name).text;

    [Fact]
    public void TheShopSlidesInWithCostsLivesAndTheCurrentShipChosen()
    {
        using var play = new Play();
        Controller.UnlockedShips[2] = true;
        PlayerController.Controller.CurrentShip = 2;
        play.Do("frames 50", "click ShopButton", "frames 1");
        // One frame after the click the panel is still above its final place, and 40 frames later
        // it rests at y 0.
        Assert.True(Host.Find("ShopPanel").transform.position.y > 0);
        play.Do("frames 40");
        Assert.Equal(0f, Host.Find("ShopPanel").transform.position.y, 2);
        Assert.Equal(("0", "2", "100", "3", "0", "1000", "5"),
            (Text("Ship1Cost"), Text("Ship1Lives"), Text("Ship2Cost"), Text("Ship2Lives"), Text("Ship3Cost"), Text("Ship5Cost"), Text("Ship5Lives")));
        // The toggle for index 2, which was made current above, starts switched on.
        Assert.True(Get<Toggle>("Ship3").isOn);
        Assert.False(Get<Toggle>("Ship5").isOn);
        Assert.Equal(2, ShopController.Instance.SelectedShip);
    }

    [Fact]
    public void ChoosingBuyingAndSelectingShips()
    {
        using var play = new Play();
        Controller.Coins = 150;
        play.Do("frames 50", "click ShopButton", "frames 1", "click Ship2");
        Assert.True(ShopController.Instance.BuyButton.interactable);
        play.Do("click Ship1");
        Assert.False(ShopController.Instance.BuyButton.interactable);

        play.Do("click Ship2", "click BuyButton");
        Assert.True(Controller.UnlockedShips[1]);
        // Buying Ship2 for 100 leaves 150 - 100 = 50 coins and makes that ship current.
        Assert.Equal((1, 50), (PlayerController.Controller.CurrentShip, Controller.Coins));
        Assert.Equal(("50", "50", "50"), (Text("Coins"), Text("CoinsByCoinsPanel"), Text("CoinsByBuyCoinsPanel")));
        // Buying a ship that is already unlocked costs nothing more.
        ShopController.Instance.Buy();
        Assert.Equal(50, Controller.Coins);

        play.Do("click Ship3", "click BuyButton", "frames 1");
        Assert.False(Controller.UnlockedShips[2]);
        Assert.Equal(50, Controller.Coins);
        // With 50 coins the purchase fails, which opens BuyCoinsPanel and moves the coins label.
        Assert.True(Active("BuyCoinsPanel"));
        Assert.NotEqual(Vector3.zero, Host.Find("Coins").transform.localPosition);
        play.Do("click SelectButton");
        // Selecting a locked ship keeps index 1 current.
        Assert.Equal(1, PlayerController.Controller.CurrentShip);
        play.Do("click Ship1", "click SelectButton");
        Assert.Equal(0, PlayerController.Controller.CurrentShip);

        play.Do("click Ship2", "click SelectButton");
        play.Restart();
        Assert.True(Controller.UnlockedShips[1]);
        Assert.Equal(1, PlayerController.Controller.CurrentShip);
        // After restart, lives equal Ship2's value of 3, with one LivesGroup child for each life.
        Assert.Equal(3, PlayerController.Controller.Lives);
        Assert.Equal(3, Host.Find("LivesGroup").transform.childCount);
    }

    [Fact]
    public void TheCoinPackPaysOnlyWhenTheStoreIsPaid()
    {
        using var play = new Play();
        Assert.Equal(StandInStore.LocalizedPrice, Text("Cost"));
        play.Do("frames 50", "click ShopButton", "frames 1", "click Ship5", "click BuyButton", "frames 1", "click CoinPack", "click BuyCoinsButton");
        // The store declines at first, so no coins are credited.
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'coins1000', PurchaseFailureReason: PaymentDeclined", play.Output);
        Assert.Equal(0, Controller.Coins);

        StandInStore.PayForTest();
        play.Do("click BuyCoinsButton");
        Assert.Equal((1000, "1000"), (Controller.Coins, Text("Coins")));
        StandInStore.PayForTest("coins5000");
        play.Do("click BuyCoinsButton");
        // A payment for "coins5000" does not credit the "coins1000" pack.
        Assert.Equal(1000, Controller.Coins);
        play.Do("click RestoreButton");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", play.Output);
    }
}
