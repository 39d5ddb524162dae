// Host example: s_Lobby, the pet room: UIPetRoom with its forms, the room (PetRoomControll and its ObjectRoot),
// the pet (Pets.Controll) and the 3D row of pets that FormChangePet scrolls.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the pet room scene: a UI root holding the room form, the settings and coupon panels
    /// and the shop, item, food and pet-change forms, then the room object and the pet outside the
    /// UI.
    /// </summary>
    static class Lobby
    {
        /// <summary>The shop's upgrade chains in Items.xml: furniture from ID 6 to 12, costumes 19 and 20.</summary>
        const int RoomChains = 7, CostumeChains = 2;

        public static void Register()
        {
            // nameof yields "s_Lobby", so the registered name follows the SceneName member.
            StandIn.RegisterScene(nameof(SceneName.s_Lobby), () =>
            {
                Ui.Basics();
                GameObject root = Ui.Add(null, "UIPetRoom", typeof(UIPetRoom));
                // PetRoom's form is the one child of the root created without a wrapping Ui.Off
                // call; every other form below is created through Ui.Off.
                PetRoom(root);
                Panels.SettingsPanel(root);
                Panels.CouponPanel(root);
                Shop(Ui.Off(Ui.Add(root, "FormShop", typeof(FormShop))));
                UserItems(Ui.Off(Ui.Add(root, "FormUserItem", typeof(FormUserItem))));
                GameObject food = Ui.Off(Ui.Add(root, "FormPetFood", typeof(FormPetFood)));
                Ui.Add(food, "btn_Back", typeof(Button));
                Ui.Text(food, "Text", "");
                GameObject buy = Ui.Add(food, "btn_Root");
                // Runs for i = 1, 2, 3, giving btn_buy_1, btn_buy_2 and btn_buy_3 under btn_Root.
                for (int i = 1; i <= 3; i++)
                {
                    Ui.Add(buy, "btn_buy_" + i, typeof(Button));
                }
                GameObject change = Ui.Off(Ui.Add(root, "FormChangePet", typeof(FormChangePet)));
                Ui.Add(change, "btn_Select", typeof(Button));
                Ui.Add(Ui.Add(change, "TopPanel"), "Back", typeof(Button));
                // PetRow builds the 3D row under the change form and returns its
                // SelectPet3DScroll, which becomes the form's subFormPet3D.
                StandIn.SetField(change.GetComponent<FormChangePet>(), "subFormPet3D", PetRow(change));

                // The room sits at the scene root, outside the UI, with an ObjectRoot child whose
                // transform PetRoomControll receives.
                GameObject room = Ui.Add(null, "PetRoom", typeof(PetRoomControll));
                StandIn.SetField(room.GetComponent<PetRoomControll>(), "ObjectRoot", Ui.Add(room, "ObjectRoot").transform);
                // Called with null here, where the map scene passes its Player object.
                Pets.Controll(null);
            });
        }

        static void PetRoom(GameObject root)
        {
            GameObject form = Ui.Add(root, "FormPetRoom", typeof(FormPetRoom));
            GameObject top = Ui.Add(form, "TopPanel");
            Ui.Add(top, "btn_Coupon", typeof(Button));
            Ui.Add(top, "btn_Setting", typeof(Button));
            Ui.Add(top, "btn_Back", typeof(Button));
            GameObject bottom = Ui.Add(form, "BottomPanel");
            Ui.Add(bottom, "btn_Play", typeof(Button));
            Ui.Add(bottom, "btn_Shop", typeof(Button));
            // The pet room button carries an ExtendButton; its four sub buttons sit in a grid
            // under it, and the backdrop made below is handed to it.
            GameObject extend = Ui.Add(bottom, "btn_PetRoom", typeof(Button), typeof(ExtendButton));
            GameObject subs = Ui.Off(Ui.Add(extend, "SubButtons", typeof(GridLayoutGroup)));
            foreach (string name in new[] { "subBtn_petRoom", "subBtn_petCloth", "subBtn_petFood", "subBtn_petChange" })
            {
                Ui.Add(subs, name, typeof(Button));
            }
            // The pet's state panel: Name, LV and Price texts and the HP and Feel sliders.
            GameObject state = Ui.Add(form, "StatePanel", typeof(FormState), typeof(Image));
            foreach (string name in new[] { "Name", "LV", "Price" })
            {
                Ui.Text(state, name, "");
            }
            Ui.Add(state, "HPSlider", typeof(Slider));
            Ui.Add(state, "FeelSlider", typeof(Slider));
            Ui.Text(Ui.Off(Ui.Add(form, "PetTextBox", typeof(Image))), "Text", "");
            // The backdrop the open sub buttons move onto; a tap on it closes them.
            GameObject backdrop = Ui.Off(Ui.Add(form, "SubButtonPanel", typeof(Image), typeof(EventTrigger)));
            ExtendButton button = extend.GetComponent<ExtendButton>();
            // Same settings as the map's menu ExtendButton: the backdrop as buttonMovePanel,
            // Interast true and RunTime 0.3.
            StandIn.SetField(button, "buttonMovePanel", backdrop);
            StandIn.SetField(button, "Interast", true);
            StandIn.SetField(button, "RunTime", 0.3f);
        }

        static void Shop(GameObject form)
        {
            Ui.Add(Ui.Add(form, "TopPanel"), "btn_Back", typeof(Button));
            Ui.Text(Ui.Add(form, "PricePanel"), "Text", "");
            // Each tuple names a background and its slot count: CapenderBack gets RoomChains (7)
            // slots, Item_slot_1 to Item_slot_7, and CostumeBack gets CostumeChains (2).
            foreach ((string back, int count) in new[] { ("CapenderBack", RoomChains), ("CostumeBack", CostumeChains) })
            {
                GameObject list = Ui.Add(Ui.Add(form, back), "ItemList");
                for (int i = 1; i <= count; i++)
                {
                    // Each slot is a Button with btn_ShopItem, holding Name and Price texts, an
                    // Icon and a SoldOut image made through Ui.Off.
                    GameObject slot = Ui.Add(list, "Item_slot_" + i, typeof(Button), typeof(btn_ShopItem));
                    Ui.Text(slot, "Name", "");
                    Ui.Text(slot, "Price", "");
                    Ui.Add(slot, "Icon", typeof(Image));
                    Ui.Off(Ui.Add(slot, "SoldOut", typeof(Image)));
                }
            }
        }

        /// <summary>FormUserItem: the owned items in pages of three, each page a copy of the group template.</summary>
        static void UserItems(GameObject form)
        {
            GameObject view = Ui.Add(Ui.Add(form, "PageScrollView"), "ScrollView", typeof(ScrollRect), typeof(UserItemPageScroll));
            GameObject content = Ui.Add(view, "Content", typeof(GridLayoutGroup));
            // Each page cell is 1080 by 700; a group's three 300-wide cells with 60 spacing take 3
            // × 300 + 2 × 60 = 1020, within the page width.
            content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(1080, 700);
            // The cast throws InvalidCastException if Content's transform is not a RectTransform.
            view.GetComponent<ScrollRect>().content = (RectTransform)content.transform;

            GameObject group = Ui.Off(Ui.Add(view, "GroupItem", typeof(GridLayoutGroup)));
            group.GetComponent<GridLayoutGroup>().cellSize = new Vector2(300, 600);
            group.GetComponent<GridLayoutGroup>().spacing = new Vector2(60, 0);
            // The item template holds an Icon, On_Image and Off_Image pictures, and Name and
            // StateText texts.
            GameObject item = Ui.Add(view, "UserItem", typeof(Button), typeof(UserItemScrollItem));
            Ui.Add(item, "Icon", typeof(Image));
            Ui.Add(item, "On_Image", typeof(Image));
            Ui.Add(item, "Off_Image", typeof(Image));
            Ui.Text(item, "Name", "");
            Ui.Text(item, "StateText", "");

            GameObject dots = Ui.Add(view, "PageIndicator", typeof(PageIndicator));
            // The indicator's BasePage is a Toggle made as its own child.
            StandIn.SetField(dots.GetComponent<PageIndicator>(), "BasePage", Ui.Add(dots, "Page", typeof(Toggle)));

            UserItemPageScroll scroll = view.GetComponent<UserItemPageScroll>();
            // The scroll receives the item and group templates, the indicator and the two pool
            // transforms by field name.
            StandIn.SetField(scroll, "BaseScrollItem", item);
            StandIn.SetField(scroll, "BaseGroupItem", group);
            StandIn.SetField(scroll, "IndicatorControll", dots);
            StandIn.SetField(scroll, "ItemPool", Ui.Off(Ui.Add(view, "ItemPool")).transform);
            StandIn.SetField(scroll, "ItemBackPool", Ui.Off(Ui.Add(view, "ItemBackPool")).transform);

            Ui.Add(form, "btn_Back", typeof(Button));
            Ui.Add(form, "Icon_Room", typeof(Image));
            Ui.Add(form, "Icon_Pet", typeof(Image));
            Ui.Text(form, "UserItemTypeText", "");
            Ui.Text(Ui.Add(form, "TopPanel"), "Text", "");
        }

        /// <summary>The row of pet models FormChangePet scrolls, shown only while the form is open.</summary>
        static SelectPet3DScroll PetRow(GameObject form)
        {
            // The row's ObjectRoot, ClosedBlock and templates are all its own children, so they
            // sit under the change form.
            GameObject row = Ui.Add(form, "Pet3DScroll", typeof(SelectPet3DScroll));
            SelectPet3DScroll scroll = row.GetComponent<SelectPet3DScroll>();
            StandIn.SetField(scroll, "ObjectRoot", Ui.Off(Ui.Add(row, "ObjectRoot")).transform);
            StandIn.SetField(scroll, "ClosedBlock", Ui.Off(Ui.Add(row, "ClosedBlock")));
            // Templates copied onto each pet: its name, and for a pet not owned yet the unlock level and a key.
            GameObject templates = Ui.Off(Ui.Add(row, "Templates"));
            // The name template is a TextMesh, a 3D text rather than a UI Text.
            StandIn.SetField(scroll, "NameText", Ui.Add(templates, "NameText", typeof(TextMesh)));
            // The Comment template holds two TextMesh children, Name and Comment.
            GameObject comment = Ui.Add(templates, "Comment");
            Ui.Add(comment, "Name", typeof(TextMesh));
            Ui.Add(comment, "Comment", typeof(TextMesh));
            StandIn.SetField(scroll, "Comment", comment);
            StandIn.SetField(scroll, "Key", Ui.Add(templates, "Key"));
            return scroll;
        }
    }
}
