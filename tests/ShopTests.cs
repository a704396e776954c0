/*
 * Checks the shop and the mystery box against the saved coin count and the saved list of owned
 * cars. OpenShop saves the coins first, then activates the shop object and steps 0.1 seconds
 * before handing back its shop component; Bought reads the owned list back from ES2. Pages are
 * changed only through scrollScript.NextScreen, and results are read from ES2 and from which
 * buttons are active.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
    shop OpenShop(int coins)
    {
        ES2.Save(coins, "coin");
        Program.Find("shop").SetActive(true);
        Engine.Step(0.1f);
        return Get<shop>("shop");
    }

    List<int> Bought() => ES2.LoadList<int>("purchase?tag=cars");

    [Fact]
    public void RewardedAdsGiveCoinsAndHideTheirButton()
    {
        // The gift is made active first so the test can see the ad's reward hide it; each watched
        // ad adds 100 coins, 0 to 100 here and 100 to 200 in the shop.
        game.gameoverGift.SetActive(true);
        game.showRewardedAdForCoins(game.gameoverGift);
        Assert.Equal(100, ES2.Load<int>("coin"));
        Assert.False(game.gameoverGift.activeSelf);
        shop shop = OpenShop(100);
        shop.showRewardedAdForCoins(shop.earnBtn);
        Assert.Equal(200, ES2.Load<int>("coin"));
        Assert.False(shop.earnBtn.activeSelf);
    }

    [Fact]
    public void BuyingSpends200AndEquipsOrIsRefused()
    {
        shop shop = OpenShop(250);
        // Four steps reach page 4, the buy page: 250 minus 200 leaves 50 and car 4 is equipped.
        // Two more pages and a second buy with 50 coins leave both coins and the owned list of 0,
        // 1 and 4 unchanged.
        for(int i = 0; i < 4; i++) shop.scrollScript.NextScreen();
        shop.buyCar();
        Assert.Equal(50, ES2.Load<int>("coin"));
        Assert.Equal(4, ES2.Load<int>("equippedCar"));
        Assert.True(shop.equipBtn.activeSelf);
        shop.scrollScript.NextScreen();
        shop.scrollScript.NextScreen();
        shop.buyCar();
        Assert.Equal(50, ES2.Load<int>("coin"));
        Assert.Equal(new[] { 0, 1, 4 }, Bought());
    }

    [Fact]
    public void EachPageShowsItsButtonAndColour()
    {
        shop shop = OpenShop(0);
        GameObject[] buttons = { shop.equipBtn, shop.fbBtn, shop.instaBtn, shop.buyBtn, shop.adUnlockBtn, shop.adCarEquipBtn, shop.earnBtn };
        TextMeshProUGUI left = shop.adUnlockBtn.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
        Dictionary<int, string> pages = new Dictionary<int, string>();
        // Pages 0 to 22 are each recorded as the names of the active buttons, the ad count text
        // when the unlock button shows, and the index of the camera colour in bgColor: page 5
        // needs 4 ads, page 22 needs 10, and both use colour 1.
        for(int i = 0; i <= 22; i++, shop.scrollScript.NextScreen())
        {
            pages[shop.scrollScript._currentPage] = string.Join(" ", buttons.Where(b => b.activeSelf).Select(b => b.name)) +
                (shop.adUnlockBtn.activeSelf ? " " + left.text : "") + " " + System.Array.IndexOf(shop.bgColor, shop._cam.backgroundColor);
        }
        Assert.Equal("equipBtn earnBtn 0", pages[0]);
        Assert.Equal("fbBtn earnBtn 0", pages[2]);
        Assert.Equal("instaBtn earnBtn 0", pages[3]);
        Assert.Equal("buyBtn earnBtn 0", pages[4]);
        Assert.Equal("adUnlockBtn 4 left 1", pages[5]);
        Assert.Equal("adUnlockBtn 10 left 1", pages[22]);
    }

    [Fact]
    public void AdsAndSocialPagesUnlockCars()
    {
        shop shop = OpenShop(0);
        for(int i = 0; i < 5; i++) shop.scrollScript.NextScreen();
        // Three ads leave the car locked and the fourth unlocks it; the two social pages then add
        // cars 2 and 3, so the list is sorted before it is compared.
        for(int i = 0; i < 3; i++) shop.showRewardedAdForCar();
        Assert.False(shop.adCarEquipBtn.activeSelf);
        shop.showRewardedAdForCar();
        Assert.True(shop.adCarEquipBtn.activeSelf);
        shop.facebook();
        shop.insta();
        Engine.Step(0.5f);
        Assert.Contains("open link: https://www.facebook.com/publisher", output.ToString());
        Assert.Equal(new[] { 0, 1, 2, 3, 5 }, Bought().OrderBy(c => c));
    }

    [Fact]
    public void MysteryBoxBuysTheCarNotOwnedYet()
    {
        // Every car from 0 to 58 but 30 is owned, so 30 is the only car the box can give; it costs
        // 200 of the 250 coins, and challenges 2 and 7 stay at 0.
        ES2.Save(Enumerable.Range(0, 59).Where(c => c != 30).ToList(), "purchase?tag=cars");
        ES2.Save(250, "coin");
        Launch();
        game.openMysteryBox();
        Engine.Step(1.1f);
        Assert.Equal(50, ES2.Load<int>("coin"));
        Assert.Equal(0, ES2.Load<int>("challenge?tag=2") + ES2.Load<int>("challenge?tag=7"));
        Assert.Contains(30, Bought());
        Assert.Equal("car30", game.activePlayerSkin.name);
        Assert.True(game.mysteryCarBody.transform.GetChild(30).gameObject.activeSelf);
        game.closeMysteryBox();
        Assert.False(game.mysteryBoxPanel.activeSelf);
    }

    [Fact]
    public void MysteryBoxIsOfferedOnlyWithCoinsAndCarsLeft()
    {
        // No offer with all 59 cars owned, nor with cars left but only 199 coins.
        ES2.Save(Enumerable.Range(0, 59).ToList(), "purchase?tag=cars");
        ES2.Save(250, "coin");
        Launch();
        Assert.False(game.mysteryBoxPanel.activeSelf);
        ES2.Save(new List<int> { 0, 1 }, "purchase?tag=cars");
        ES2.Save(199, "coin");
        Launch();
        Assert.False(game.mysteryBoxPanel.activeSelf);
    }
}
