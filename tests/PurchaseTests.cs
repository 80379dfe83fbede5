/*
 * Exercises InAppPurchaser and the grants MgrNetwork.SetProductItem makes, using the Unity
 * purchasing test hooks and the game-server stub. The purchaser's store controller and extension
 * provider are private statics that outlive Engine.Reset, so ForgetStore clears both by reflection
 * in the constructor and in Dispose, and Store reads the controller back. Gifts fetches the gift
 * box and lists it as "CODE count"; NewGifts takes an earlier list away from a later one to leave
 * only what a purchase sent. Overlay is the lobby's loading-progress object that a buy shows and
 * each outcome must end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : GameTest, IDisposable
{
    // The purchaser keeps its store across Engine.Reset (one store per process); each test starts from a store not yet answered.
    public PurchaseTests()
    {
        ForgetStore();
    }

    /// <summary>
    /// new hides GameTest.Dispose, but because this class lists IDisposable again, the interface
    /// call reaches this method, which clears the store before the engine reset.
    /// </summary>
    public new void Dispose()
    {
        ForgetStore();
        base.Dispose();
    }

    protected static void ForgetStore()
    {
        foreach (string name in new string[] { "storeController", "extensionProvider" })
        {
            typeof(InAppPurchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    private static IStoreController Store()
    {
        return (IStoreController)typeof(InAppPurchaser).GetField("storeController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    private static GameObject Overlay()
    {
        return LobbyController.instance.loadingProcess.objLoading;
    }

    // The player's gift box as the game lists it, "CODE count" per gift.
    private static List<string> Gifts()
    {
        Singleton<MgrNetwork>.Instance.PostboxItem_NoLoadingBar();
        Engine.Run(0.1f);
        return Singleton<MgrNetwork>.Instance.listGiftItem.Select(g => g.item_code + " " + g.item_count).ToList();
    }

    private static List<string> NewGifts(List<string> _before, List<string> _after)
    {
        // Each earlier entry removes one matching occurrence, so a gift received twice still
        // counts its new copy; the ordinal sort gives a stable order to compare against.
        List<string> _new = new List<string>(_after);
        foreach (string g in _before)
        {
            _new.Remove(g);
        }
        _new.Sort(StringComparer.Ordinal);
        return _new;
    }

    [Fact]
    public void UnpaidPurchaseFromTheStoreButtonEndsTheOverlayWithoutGrant()
    {
        StartGame();
        // Every const field of InAppPurchaser is read as a product id, and 19 of them must be
        // known to the store.
        IEnumerable<string> _ids = typeof(InAppPurchaser).GetFields().Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null));
        Assert.Equal(19, _ids.Count(id => Store().products.WithID(id) != null));
        Run("InAppPurchaser InitializePurchasing");
        // Asking to initialize again still leaves exactly one "OnInitialized : PASS" line.
        Assert.Single(Debug.History, l => l == "OnInitialized : PASS");

        Run("LobbyController OpenStore");
        Assert.Equal("textPrice1 text = USD 9.99", Run("textPrice1 text"));
        Assert.Equal("textPrice18 text = USD 0.99", Run("textPrice18 text"));

        int _vip = Singleton<World>.Instance.pointVip;
        // ClickProduct(1) shows the overlay and sets bProcessBuyItem; one frame later the unpaid
        // buy of starter_pack_tier10 fails, which ends the overlay and clears the flag.
        LobbyController.instance.ctrStore.ClickProduct(1);
        Assert.True(Overlay().activeSelf);
        Assert.True(Singleton<MgrNetwork>.Instance.bProcessBuyItem);
        Engine.Step();
        Assert.True(Logged("OnPurchaseFailed: FAIL. Product: 'starter_pack_tier10'"));
        Assert.False(Overlay().activeSelf);
        Assert.False(Singleton<MgrNetwork>.Instance.bProcessBuyItem);
        // Two more seconds show nothing granted: VIP points and both purchase states unchanged and
        // no ProcessPurchase line.
        Engine.Run(2f);
        Assert.Equal(_vip, Singleton<World>.Instance.pointVip);
        Assert.Equal(0, Singleton<MgrData>.Instance.stateProductId2 + Singleton<MgrData>.Instance.stateBuyProduct);
        Assert.False(Logged("ProcessPurchase"));

        // Restore runs under a 30-second overlay, and the unsupported-platform answer ends it at
        // once.
        LobbyController.instance.loadingProcess.StartLoadingProgress(30f);
        Run("InAppPurchaser RestorePurchase");
        Assert.False(Overlay().activeSelf);
        Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform."));
    }

    [Fact]
    public void PaidPurchaseIsVerifiedAndGrantedThenTheStoreReopens()
    {
        StartGame();
        Run("LobbyController OpenStore 3");
        List<string> _before = Gifts();
        int _vip = Singleton<World>.Instance.pointVip;

        // The next buy is paid; opening tab 0 while it is pending does not end the overlay, and
        // after the grant the store shows tab 3 again, the tab the buy came from.
        UnityPurchasing.PayNextPurchaseForTest();
        LobbyController.instance.ctrStore.ClickProduct(7);
        Run("LobbyController OpenStore 0");
        Assert.True(Overlay().activeSelf);
        Engine.Run(1f);

        Assert.True(Logged("ProcessPurchase: PASS. Product: 's_bullet_pack_tier10'"));
        Assert.Equal(_vip + 100, Singleton<World>.Instance.pointVip);
        Assert.Equal(1, Singleton<MgrData>.Instance.stateProductId9);
        Assert.Equal(1, Singleton<MgrData>.Instance.stateBuyProduct);
        // Spaces are stripped so the check holds whatever spacing the saved JSON uses.
        Assert.Contains("\"stateProductId9\":1", PlayerPrefs.GetString("jsonString_InAppPurchase").Replace(" ", ""));
        Assert.False(Overlay().activeSelf);
        Assert.True(LobbyController.instance.panelStore.activeSelf);
        Assert.True(LobbyController.instance.ctrStore.objTabs[3].activeSelf);
        Assert.Equal(new List<string> { "S_BULLET 2000" }, NewGifts(_before, Gifts()));
    }

    [Fact]
    public void PurchaseDeliveredWithNoBuyInProgressCompletesWithoutVerification()
    {
        StartGame();
        int _vip = Singleton<World>.Instance.pointVip;
        UnityPurchasing.PayNextPurchaseForTest();
        InAppPurchaser.Instance.BuyProductID(InAppPurchaser.productId9);
        // Clearing the buy flag after the buy starts makes the delivered purchase complete with no
        // server check: no "sku " line, no VIP points and no flag.
        Singleton<MgrNetwork>.Instance.bProcessBuyItem = false;
        Engine.Run(1f);

        Assert.True(Logged("ProcessPurchase bProcessBuyItem False"));
        Assert.False(Logged("sku "));
        Assert.Equal(_vip, Singleton<World>.Instance.pointVip);
        Assert.Equal(0, Singleton<MgrData>.Instance.stateProductId9);
    }

    [Fact]
    public void PricesFallBackToTheUsdTableUntilTheStoreListsOne()
    {
        // Before the store answers, a new purchaser prices from its USD table, and an unknown id
        // gives the currency code followed by an empty price.
        InAppPurchaser _buyer = new GameObject("InAppPurchaser").AddComponent<InAppPurchaser>();
        Assert.Equal("USD 9.99", _buyer.GetProduct_PriceString(InAppPurchaser.productId2));
        Assert.Equal("24.99", _buyer.GetProduct_Price(InAppPurchaser.productId3));
        Assert.Equal("USD", _buyer.GetProduct_CurrencyCode(InAppPurchaser.productId2));
        Assert.Equal("USD ", _buyer.GetProduct_PriceString("unknown"));

        Assert.True(Engine.RunUntil(() => _buyer.bInitialized, 1f));
        Assert.Equal("USD 9.99", _buyer.GetProduct_PriceString(InAppPurchaser.productId2));
        Assert.Equal("24.99", _buyer.GetProduct_Price(InAppPurchaser.productId3));
        // After initialization an unknown id gives an empty price but still the USD code.
        Assert.Equal("", _buyer.GetProduct_Price("unknown"));
        Assert.Equal("USD", _buyer.GetProduct_CurrencyCode("unknown"));

        Product _product = Store().products.WithID(InAppPurchaser.productId2);
        // Once the store lists a local price its values are returned instead; 12000 prints as
        // "12000" but 8.5 as "8.50".
        UnityPurchasing.SetPriceForTest(_product, 12000m, "KRW", "₩12,000");
        Assert.Equal("12000", _buyer.GetProduct_Price(InAppPurchaser.productId2));
        Assert.Equal("₩12,000", _buyer.GetProduct_PriceString(InAppPurchaser.productId2));
        Assert.Equal("KRW", _buyer.GetProduct_CurrencyCode(InAppPurchaser.productId2));
        UnityPurchasing.SetPriceForTest(_product, 8.5m, "EUR", "€8.50");
        Assert.Equal("8.50", _buyer.GetProduct_Price(InAppPurchaser.productId2));
    }

    [Fact]
    public void EveryFailedBuyClearsTheBuyFlagAndEndsTheOverlay()
    {
        StartGame();
        MgrNetwork _network = Singleton<MgrNetwork>.Instance;

        _network.bProcessBuyItem = true;
        // An unknown id fails inside the buy and after ForgetStore a known one fails as not
        // initialized; each failure clears the flag and ends the overlay.
        InAppPurchaser.Instance.BuyProductID("unknown");
        Assert.True(Logged("BuyProductID: FAIL. Exception during purchase."));
        Assert.False(_network.bProcessBuyItem);
        Assert.False(Overlay().activeSelf);

        ForgetStore();
        _network.bProcessBuyItem = true;
        InAppPurchaser.Instance.BuyProductID(InAppPurchaser.productId2);
        Assert.True(Logged("BuyProductID FAIL. Not initialized."));
        Assert.False(_network.bProcessBuyItem);
        Assert.False(Overlay().activeSelf);

        // Restore started under a 30-second overlay also ends it at once.
        LobbyController.instance.loadingProcess.StartLoadingProgress(30f);
        InAppPurchaser.Instance.RestorePurchase();
        Assert.False(Overlay().activeSelf);
    }

    [Fact]
    public void SetProductItemGrantsEachProductOfTheTable()
    {
        // id, VIP points, MgrData flag (0: none), gifts sent.
        string[] _table = new string[]
        {
            "first_purchase_pack_2_tier2 20 1 S_BULLET:1000",
            "starter_pack_tier10 100 2 BOTTLE_CAPS:500 MATERIALS:5000 S_BULLET:1000",
            "survivor_pack_tier25 250 3 MATERIALS:10000 SURVIVOR_RANDOM_SS:1 S_BULLET:2000",
            "special_supply_pack_tier1 10 5 BARBED_WIRE:30 BOTTLE_CAPS:50 MATERIALS:1000",
            "s_bullet_pack_tier60 1000 6 S_BULLET:20000", "s_bullet_pack_tier50 500 7 S_BULLET:10000",
            "s_bullet_pack_tier20 400 8 S_BULLET:4000", "s_bullet_pack_tier10 100 9 S_BULLET:2000",
            "s_bullet_pack_tier5 50 10 S_BULLET:1000", "s_bullet_pack_tier2 20 11 S_BULLET:400",
            "s_bullet_tier60 1000 0 S_BULLET:12500", "s_bullet_tier50 500 0 S_BULLET:6000",
            "s_bullet_tier20 200 0 S_BULLET:2300", "s_bullet_tier10 100 0 S_BULLET:1100",
            "s_bullet_tier5 50 0 S_BULLET:525", "s_bullet_tier2 20 0 S_BULLET:200", "exp_x5_tier1 10 0 EXP_X5:20"
        };
        StartGame();
        World _world = Singleton<World>.Instance;
        MgrData _data = Singleton<MgrData>.Instance;
        List<string> _gifts = Gifts();
        foreach (string _row in _table)
        {
            // Cells: 0 the id, 1 the VIP points, 2 the flag number, and the rest gifts with ':'
            // where Gifts puts a space.
            string[] _cells = _row.Split(' ');
            int _vip = _world.pointVip;
            // Summing every stateProductId field before and after shows whether exactly one flag
            // was newly set; the named field then shows which.
            int _flags = typeof(MgrData).GetFields().Where(f => f.Name.StartsWith("stateProductId")).Sum(f => (int)f.GetValue(_data));
            Singleton<MgrNetwork>.Instance.SetProductItem(_cells[0]);
            Engine.Run(1.5f);
            List<string> _after = Gifts();

            Assert.Equal(_vip + int.Parse(_cells[1]), _world.pointVip);
            int _flagsNow = typeof(MgrData).GetFields().Where(f => f.Name.StartsWith("stateProductId")).Sum(f => (int)f.GetValue(_data));
            Assert.Equal(_flags + (_cells[2] == "0" ? 0 : 1), _flagsNow);
            if (_cells[2] != "0")
            {
                Assert.Equal(1, (int)typeof(MgrData).GetField("stateProductId" + _cells[2]).GetValue(_data));
            }
            Assert.Equal(_cells.Skip(3).Select(c => c.Replace(':', ' ')).ToList(), NewGifts(_gifts, _after));
            _gifts = _after;
        }
        // After all seventeen rows stateBuyProduct is 1, so it does not count purchases.
        Assert.Equal(1, _data.stateBuyProduct);

        // The premium spin turns the bought wheel once; the vaccine cures the survivor and passes a day.
        UnityEngine.Random.InitState(3);
        // Seed 3 fixes the spin, and only the number of new gifts, one, is checked along with the
        // special-spin object being shown.
        Singleton<MgrNetwork>.Instance.SetProductItem("premium_spin_tier2");
        Engine.Run(0.5f);
        Assert.True(LobbyController.instance.objSpinSpecail.activeSelf);
        Assert.Single(NewGifts(_gifts, Gifts()));

        // The vaccine clears stateSerum, raises countSerum by 9 rather than 10, adds one day and
        // leaves the game in Lobby Main.
        _world.currentPlayerInfo.stateSerum = 1;
        int _serum = _world.countSerum;
        int _day = _world.groupInfo.totalCount_Day;
        Singleton<MgrNetwork>.Instance.SetProductItem("vaccine_10_tier1");
        Engine.Run(1f);
        Assert.Equal(_serum + 9, _world.countSerum);
        Assert.Equal(0, _world.currentPlayerInfo.stateSerum);
        Assert.Equal(_day + 1, _world.groupInfo.totalCount_Day);
        Assert.Equal("Lobby Main", Engine.CurrentScene);
    }
}
