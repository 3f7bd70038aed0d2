using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ShopTests
{
    [Fact]
    public void PurchaseTakesThePriceAndStaysBought()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("TotalCoins", 1000);
        Engine.AddScene("shop", () =>
        {
            var item = new GameObject("item").AddComponent<LockController>();
            item.price = 300;
            item.prefix = "Train";
            item.id = 2;
            item.islocked = true;
        });
        Application.LoadLevel("shop");
        Engine.Step();
        Object.FindObjectOfType<LockController>().Purchase();
        Assert.Equal(700, PlayerPrefs.GetInt("TotalCoins"));

        Application.LoadLevel("shop");
        Engine.Run(0.1f);
        Assert.False(Object.FindObjectOfType<LockController>().islocked);
    }
}
