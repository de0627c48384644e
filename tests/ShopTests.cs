/*
 * Drives the ad-removal shop against the billing stub. Purchase and restore requests are only
 * recorded, so ads stay unpaid until onSuccess reports the remove-ads product.
 */
using System.Linq;
using DRAVOLIN.Managers;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
    [Fact]
    public void RemoveAds_BillingAnswersUnpaid_APurchaseSuccessRemovesTheAds()
    {
        var shop = new GameObject("InApp").AddComponent<InAppConsoli>();
        // This button carries the RemoveAds tag, and it is expected to be hidden once the purchase
        // succeeds.
        var button = new GameObject("RemoveAdsButton") { tag = "RemoveAds" };
        shop.OnRemoveADSBtnPress("com.wwc.removeads");
        shop.OnRestoreBtnPress();
        Assert.Equal(new[] { "com.wwc.removeads", "restore" }, IAPPlugin.requests);
        Assert.False(shop.isAdPurchased());

        // A success for the coins product leaves ads unpaid.
        shop.onSuccess("Coins", "com.wwc.coins", 0.99f);
        Assert.False(shop.isAdPurchased());
        shop.onSuccess("Remove Ads", "com.wwc.removeads", 1.99f);
        Assert.True(shop.isAdPurchased());
        Assert.False(button.activeSelf);
        Assert.Contains("hideAllAds", ConsoliAds.Instance.asked);

        shop.OnMoreAppsButtonPress();
        Assert.Equal(GameConstants.MOREAPPS, Host.openedURLs.Single());
    }
}
