/*
 * Drives the lobby's pet room through host commands and server calls, checking both the printed UI
 * dump and live components. EnterRoom signs in on s_Lobby and runs two frames so the room's Start
 * has wired its buttons. Call wraps the game's callback-based network calls: it hands them a
 * completion action and frames the host up to 300 times until that action has run. Setups chain
 * purchases, placements and pet changes in nested callbacks so each request is sent only after the
 * previous one has answered, then refresh GlobalData with GetUserData before reading the UI. Data
 * and Net are shortcuts to the same singletons the game uses.
 */
using System;
using Host;
using UnityBase.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PetRoomTests : GameTest
{
    const string Room = "UIPetRoom/FormPetRoom/", Shop = "UIPetRoom/FormShop/", Box = "UIPetRoom/MessageBox(Clone)/";
    /// <summary>
    /// Points into the first group row of the owned-items page; tests append "UserItem(Clone)" to
    /// reach its first item.
    /// </summary>
    const string Rows = "UIPetRoom/FormUserItem/PageScrollView/ScrollView/Content/GroupItem(Clone)/";

    static TNNetworkUtil Net => SingletonObject<TNNetworkUtil>._Instance;

    static GlobalData Data => Singleton<GlobalData>._Instance;

    /// <summary>Runs a server call of the game and frames until it has answered.</summary>
    static void Call(Action<Action> call)
    {
        // The flag is set only when the innermost callback of a chain calls done, so a chain
        // counts as answered only after its last request.
        bool done = false;
        call(() => done = true);
        for (int i = 0; i < 300 && !done; i++)
        {
            StandIn.Frame();
        }
        Assert.True(done);
    }

    /// <summary>Signs in and lets the room start (its buttons are wired in Start).</summary>
    void EnterRoom()
    {
        SignInWithPet("s_Lobby");
        // Two frames are enough for Start to run, which is where the room's buttons are wired.
        StandIn.RunFrames(2);
    }

    static GameObject Find(string path) => Commands.Find(path);

    static string Text(string path) => Find(path).GetComponent<Text>().text;

    /// <summary>Opens a form of the bottom menu (the extend button, then its sub button, which waits for the slide); shows the UI.</summary>
    string Menu(string sub)
    {
        // Taps the extend button, then the sub button, and waits 0.5 s for the slide before
        // dumping the UI.
        return Run("tap " + Room + "BottomPanel/btn_PetRoom", "tap " + Room + "SubButtonPanel/SubButtons/" + sub, "wait 0.5", "show");
    }

    [Fact]
    public void P1_RoomShowsThePetItsThingsStateAndRemark()
    {
        EnterRoom();
        // Buys item 6 and places it, then buys item 20 and wears it, each step waiting for the one
        // before.
        Call(done => Net.BuyItem("6", () => Net.ChangeCapendery("6", () => Net.BuyItem("20", () => Net.ChangeCostume("20", done)))));
        Call(done => Net.GetUserData(true, done));
        // Reloading the lobby rebuilds the room from the refreshed user data.
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Lobby);
        StandIn.Frame();
        string shown = Run("wait 0.5", "show");
        Assert.Contains("Name [Text \"나비\"]", shown);
        Assert.Contains("LV [Text \"LV 2\"]", shown);
        Assert.Contains("Price [Text \"750\"]", shown);
        Assert.Contains("PetTextBox", shown);
        // The state panel's HP slider reads 50 here.
        Assert.Equal(50, Find(Room + "StatePanel/HPSlider").GetComponent<Slider>().value);
        Assert.True(Find("PetRoom/ObjectRoot/Frame1").activeSelf);
        Assert.True(Find("Pet/cat1/Head/Cap/Cap1").activeSelf);
        MeshRenderer head = Find("Pet/cat1/Head").GetComponent<MeshRenderer>();
        Assert.Equal("cat1Face0", head.material.mainTexture.name);

        // Tapping the pet plays its action animation, and the speech box is gone within three
        // seconds.
        Run("tap Pet");
        Assert.True(PetControll._Instance.IsPlayAnimation("action"));
        Assert.DoesNotContain("PetTextBox", Run("wait 3", "show"));
    }

    [Fact]
    public void P2_BuyingMovesTheSlotOnAndLowersTheGold()
    {
        EnterRoom();
        // The short wait lets the shop form open before it is dumped; carriage returns are removed
        // further down so the multi-line match works either way.
        string shop = Run("tap " + Room + "BottomPanel/btn_Shop", "wait 0.2", "show UIPetRoom/FormShop");
        Assert.Contains("Item_slot_7 [Button]\n        Name [Text \"러그\"]\n        Price [Text \"100\"]", shop.Replace("\r", ""));
        Assert.Contains("Name [Text \"빨간 모자\"]", shop);
        Assert.Equal(2, Find(Shop + "CostumeBack/ItemList").transform.childCount);
        // Slot 4 is already sold out at the start.
        Assert.True(Find(Shop + "CapenderBack/ItemList/Item_slot_4/SoldOut").activeSelf);

        // Slot 7 holds the rug at 100 gold and asks for confirmation first.
        Assert.Contains("아이템을 구매하시겠습니까?", Run("tap " + Shop + "CapenderBack/ItemList/Item_slot_7", "show"));
        Run("tap " + Box + "btn_Yes", "wait 0.5");
        // Yes closes the box, marks the slot sold out and lowers the gold from 1000 to 900 in both
        // the room and the shop labels.
        Assert.False(Find(Box.TrimEnd('/')).activeSelf);
        Assert.True(Find(Shop + "CapenderBack/ItemList/Item_slot_7/SoldOut").activeSelf);
        Assert.Equal("900", Text(Room + "StatePanel/Price"));
        Assert.Equal("900", Text(Shop + "PricePanel/Text"));
        // Slot 7 is item "12", which is now among the owned items.
        Assert.NotNull(Data.GetUserItemData("12"));
    }

    [Fact]
    public void P2_FailedChecksRefuseThePurchase()
    {
        EnterRoom();
        Run("tap " + Room + "BottomPanel/btn_Shop", "wait 0.2");
        // Slot 1 is reused for every case by setting its item data directly.
        btn_ShopItem slot = Find(Shop + "CapenderBack/ItemList/Item_slot_1").GetComponent<btn_ShopItem>();
        void Refused(string item)
        {
            slot.SetData(Data.LD_ItemData.GetItemData(item));
            // Each refusal taps the slot, confirms, expects the not-enough-conditions box and
            // dismisses it.
            Run("tap " + Shop + "CapenderBack/ItemList/Item_slot_1", "tap " + Box + "btn_Yes", "wait 0.3");
            Assert.Contains("TextBox [Text \"구매할 조건이 부족합니다.\"]", Run("show"));
            Run("tap " + Box + "btn_Yes");
        }

        // 99 gold is one short of the 100 that item 6 costs, as the purchase further down shows.
        Data.userdata.Gold = 99;
        Refused("6");
        Data.userdata.Gold = 1000;
        Refused("9");
        Data.userdata.LV = 3;
        Refused("13");
        // With level 1 and 1000 gold, item 6 is bought.
        Data.userdata.LV = 1;
        slot.SetData(Data.LD_ItemData.GetItemData("6"));
        Run("tap " + Shop + "CapenderBack/ItemList/Item_slot_1", "tap " + Box + "btn_Yes", "wait 0.5");
        Assert.NotNull(Data.GetUserItemData("6"));
        // A second purchase of an item already owned is refused too.
        Refused("6");
        // Only one item is owned and only 100 gold was taken, so none of the refusals charged
        // anything.
        Assert.Single(Data.userItemData);
        Assert.Equal("900", Text(Room + "StatePanel/Price"));
    }

    [Fact]
    public void P3_SnackFeedsThePetWhoEatsAndSpeaksAndCountsTowardsTheSnackStamp()
    {
        // The mission count asserted at the end depends on the progress that Keep sets here.
        MissionTests.Keep(0, 0, 0, DateTime.Now);
        EnterRoom();
        Assert.Contains("Text [Text \"나비\"]", Menu("subBtn_petFood"));
        Assert.Contains("간식을 사주시겠어요?", Run("tap UIPetRoom/FormPetFood/btn_Root/btn_buy_2", "show"));
        // Buying snack 2 takes 20 gold (1000 to 980), raises the feel slider to 70 and makes the
        // pet eat and speak.
        string shown = Run("tap " + Box + "btn_Yes", "wait 0.5", "show");
        Assert.Contains("뭔가 맛있는걸 사주면 기분이 좋아질 것 같아!!", shown);
        Assert.Contains("Price [Text \"980\"]", shown);
        Assert.Contains("FeelSlider [Slider 70]", shown);
        Assert.True(PetControll._Instance.IsPlayAnimation("eat"));
        // The snack stamp's stored progress goes up by one.
        Assert.Equal(1, PlayerPrefs.GetInt("UserMissionValue3"));
    }

    [Fact]
    public void P3_ShortOfGoldTheSnackIsRefused()
    {
        EnterRoom();
        Menu("subBtn_petFood");
        // This gold is changed only on the client, so the server still holds the user's real
        // amount.
        Data.userdata.Gold = 29;
        string shown = Run("tap UIPetRoom/FormPetFood/btn_Root/btn_buy_3", "tap " + Box + "btn_Yes", "wait 0.5", "show");
        Assert.Contains("TextBox [Text \"돈이 모자라네요\"]", shown);
        // Refreshing from the server brings back 1000, which shows the refused snack was never
        // charged.
        Call(done => Net.GetUserData(false, done));
        Assert.Equal(1000, Data.userdata.Gold);
    }

    [Fact]
    public void P4_OwnedThingsArePlacedAndRemovedFromThePages()
    {
        EnterRoom();
        // Buys five items in a chain so the decoration and clothing pages have rows to show.
        Call(done => Net.BuyItem("6", () => Net.BuyItem("7", () => Net.BuyItem("8", () => Net.BuyItem("11", () => Net.BuyItem("19", done))))));
        Call(done => Net.GetUserData(true, done));
        string pages = Menu("subBtn_petRoom");
        Assert.Contains("TopPanel\n      Text [Text \"펫룸꾸미기\"]", pages.Replace("\r", ""));
        Assert.Contains("GroupItem(Clone)[1]\n            UserItem(Clone) [Button]\n              Icon [Image Shelf1]", pages.Replace("\r", ""));
        // An owned item that is not placed shows "배치"; tapping it switches the text to "해제" and
        // shows Frame1 in the room, and tapping again undoes both.
        Assert.Equal("배치", Text(Rows + "UserItem(Clone)/StateText"));

        Run("tap " + Rows + "UserItem(Clone)", "wait 0.5");
        Assert.Equal("해제", Text(Rows + "UserItem(Clone)/StateText"));
        Assert.True(Find("PetRoom/ObjectRoot/Frame1").activeSelf);
        Run("tap " + Rows + "UserItem(Clone)", "wait 0.5");
        Assert.Equal("배치", Text(Rows + "UserItem(Clone)/StateText"));
        Assert.False(Find("PetRoom/ObjectRoot/Frame1").activeSelf);

        Run("tap UIPetRoom/FormUserItem/btn_Back");
        // The clothing page works the same way: tapping the striped outfit puts Bast1 on the pet.
        Assert.Contains("Name [Text \"줄무늬 옷\"]", Menu("subBtn_petCloth"));
        Run("tap " + Rows + "UserItem(Clone)", "wait 0.5");
        Assert.Equal("해제", Text(Rows + "UserItem(Clone)/StateText"));
        Assert.True(Find("Pet/cat1/Body/Bast/Bast1").activeSelf);
    }

    [Fact]
    public void P5_PastTheLastUnlockLevelUnownedPetsShowNoLevel()
    {
        EnterRoom();
        // Level 10 is past every unlock level, so pets not owned show no level comment at all.
        Data.userdata.LV = 10;
        string pets = Menu("subBtn_petChange");
        Assert.Contains("Name [TextMesh \"호두\"]", pets);
        Assert.DoesNotContain("LV 획득 가능", pets);
    }

    [Fact]
    public void P5_ChoosingAnOwnedPetShowsItInTheRoom()
    {
        EnterRoom();
        // Owns pet 2 and then sets pet 1 as the current pet, both saved on the server before the
        // refresh.
        Call(done => Net.SetUserPet("2", () => Net.SetUserPet("1", done)));
        Call(done => Net.GetUserData(true, done));
        string pets = Menu("subBtn_petChange");
        // Pets not owned show the level at which they unlock, and cat3's head has no texture; the
        // owned cat2 has no comment.
        Assert.Contains("Comment [TextMesh \"3 LV 획득 가능\"]", pets);
        Assert.Contains("Comment [TextMesh \"5 LV 획득 가능\"]", pets);
        Assert.Null(Find("UIPetRoom/FormChangePet/Pet3DScroll/ObjectRoot/cat3/Head").GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Null(Find("UIPetRoom/FormChangePet/Pet3DScroll/ObjectRoot/cat2/Comment(Clone)"));

        // Dragging left scrolls to the owned cat2, and Select closes the form and puts cat2 in the
        // room with its name.
        Run("drag 800 900 260 900", "wait 0.5", "tap UIPetRoom/FormChangePet/btn_Select", "wait 0.5");
        Assert.False(Find("UIPetRoom/FormChangePet").activeSelf);
        Assert.True(Find("Pet/cat2").activeSelf);
        Assert.False(Find("Pet/cat1").activeSelf);
        Assert.Equal("치즈", Text(Room + "StatePanel/Name"));

        Menu("subBtn_petChange");
        // A longer drag reaches a pet that is not owned: Select leaves the form open and PetType
        // stays 2.
        Run("drag 800 900 -300 900", "wait 0.5", "tap UIPetRoom/FormChangePet/btn_Select", "wait 0.5");
        Assert.True(Find("UIPetRoom/FormChangePet").activeSelf);
        Run("tap UIPetRoom/FormChangePet/TopPanel/Back");
        Assert.False(Find("UIPetRoom/FormChangePet").activeSelf);
        Assert.Equal(2, Data.userdata.PetType);
    }

    [Fact]
    public void P6_MapMenuLeadsInPlayAndBackLeadOutPanelsOpen()
    {
        SignInWithPet("s_Navi");
        // Reaches the pet room from the map's menu rather than by signing in to the lobby.
        Run("gps 37.5665 126.978", "wait 3", "tap UINavi/FormNaviBase/Menu", "wait 1", "tap UINavi/FormNaviBase/MenuPanel/SubButtons/btn_petRoom");
        WaitFor("s_Lobby");
        // The settings panel shows the guest user's name, and tapping its background closes it
        // after the slide.
        Assert.Contains("LoginInfo [Text \"UserName : guest", Run("wait 0.5", "tap " + Room + "TopPanel/btn_Setting", "show"));
        Run("tap UIPetRoom/SettingsPanel", "wait 1.5");
        Assert.False(Find("UIPetRoom/SettingsPanel").activeSelf);
        Assert.Contains("CouponPanel", Run("tap " + Room + "TopPanel/btn_Coupon", "wait 0.3", "show"));
        // Back closes the coupon panel, and Play returns to the map.
        Run("tap UIPetRoom/CouponPanel/TopPanel/Back", "tap " + Room + "BottomPanel/btn_Play");
        WaitFor("s_Navi");
        // When the lobby is loaded directly, its Back button also leads to the map.
        Singleton<TNSceneManager>._Instance.LoadScene(SceneName.s_Lobby);
        WaitFor("s_Lobby");
        Run("wait 0.5", "tap " + Room + "TopPanel/btn_Back");
        WaitFor("s_Navi");
    }
}
