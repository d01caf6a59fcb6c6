// Stand-in for the game's scene, which is not in the repo and is not written: builds the objects the start path
// looks up by name or tag, with the scripts Unity would find on them, and fills every serialized field the scene
// would have filled with a blank object of its type (art is missing, so sprites, clips and fonts are blank).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using Script;
using Script.Evtavel.caching;
using Script.Main;
using Script.Main.BoxUI;
using Script.Main.BoxUI.Preview;
using Script.Main.BoxUI.NangCap;
using Script.Main.BoxUI.Shop;
using Script.Main.BoxUI.hanhtrang.BagItem;
using Script.Main.BoxUI.hanhtrang;
using Script.Main.BoxUI.hanhtrang.SkillItem;
using Script.Main.Guest;
using Script.Main.InputUI;
using Script.Main.Loading;
using Script.Main.MapGame;
using Script.Main.Player;
using Script.Main.playerUI;
using Script.Main.Screen.TabMenuLeft;
using Script.Main.Screen.TabMenuLeft.submit;
using Script.Main.Screen;
using Script.Main.SettingUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Host
{
    public static class StandInScene
    {
        // name, tag, active at start, scripts; children are "parent/child".
        private static readonly (string path, string tag, bool active, Type[] scripts)[] Objects =
        {
            ("EventSystem", null, true, new[] { typeof(EventSystem) }),
            ("Main Camera", "MainCamera", true, new[] { typeof(Camera), typeof(CameraGame) }),
            ("LoadingUI", null, true, new[] { typeof(LoadingUI) }),
            ("NoticeRun", null, true, new[] { typeof(NoticeBar) }),
            ("noticeUI", null, false, new[] { typeof(NoticeUI) }),
            ("Game", null, true, new[] { typeof(MapGameController), typeof(GroupLoop) }),
            ("Map", "map", true, new[] { typeof(CullingMap) }),
            ("player", "lopnhanvat", true, new Type[0]),
            ("LopSkill", "lopskill", true, new Type[0]),
            ("lopzone", null, true, new Type[0]),
            ("BoxUI", null, false, new[] { typeof(BoxUiController) }),
            ("preview", null, false, new[] { typeof(BoxPreViewItemController) }),
            ("preview/ItemPreview", null, true, new[] { typeof(ItemPreViewController) }),
            ("preview/skillPreview", null, true, new[] { typeof(SkillPreViewController) }),
            ("menuUI", null, false, new[] { typeof(MenuBoxUI) }),
            ("background_game", null, true, new[] { typeof(CameraBackground) }),
            ("settingUI", null, false, new[] { typeof(SettingController) }),
            ("inputUI", null, false, new[] { typeof(InputUIController) }),
            ("loginUI", null, false, new[] { typeof(MainLoginController) }),
            ("loginUI/btnLogin", null, true, new[] { typeof(Button) }),
            ("playerUI", null, false, new[] { typeof(MainLoginPlayerController) }),
            ("playerUI/listChar", null, true, new[] { typeof(ScrollRect) }),
            ("playerUI/listChar/content", null, true, new Type[0]),
            ("playerUI/listChar/content/demo", null, false, new Type[0]),
            ("playerUI/listChar/content/demo/namePlayer", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("playerUI/listChar/content/demo/click", null, false, new Type[0]),
            ("playerUI/playGame", null, true, new[] { typeof(Button) }),
            ("playerUI/newPlayer", null, true, new[] { typeof(Button) }),
            ("newPlayerUI", null, false, new[] { typeof(TaoNhanVatMoi) }),
            ("RegUI", null, false, new[] { typeof(DangKyTaiKhoan) }),
            ("FontMain", null, true, new[] { typeof(FontMain) }),
            ("Tipt", null, true, new[] { typeof(Tipt) }),
            ("Languages", null, false, new[] { typeof(LanguagesControllers) }),
            ("InsertToCache", null, true, new[] { typeof(InsertToCacheGameObject) }),

            // objects for the jobs: account and world
            ("Main Camera/cameraCollider", null, true, new[] { typeof(PolygonCollider2D) }),
            ("Main Camera/confiner", null, true, new[] { typeof(CinemachineConfiner2D) }),
            ("noticeUI/button1", null, false, new Type[0]),
            ("noticeUI/button1/click", null, false, new Type[0]),
            ("noticeUI/button2", null, false, new Type[0]),
            ("noticeUI/button2/click", null, false, new Type[0]),
            ("RegUI/btnReg", null, true, new[] { typeof(Button) }),
            ("RegUI/btnOut", null, true, new[] { typeof(Button) }),
            ("newPlayerUI/sprite", null, true, new[] { typeof(Script.Main.playerUI.SpriteUI) }),
            ("newPlayerUI/sprite/ao", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/sprite/quan", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/sprite/tay", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/sprite/lung", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/sprite/toc", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/sprite/non", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/sprite/dau", null, true, new[] { typeof(SpriteRenderer), typeof(Script.Main.playerUI.TypeSpriteUI) }),
            ("newPlayerUI/btnCreate", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList", null, true, new Type[0]),
            ("inputUI/inputList/password", null, false, new[] { typeof(ChangePassword) }),
            ("inputUI/inputList/password/btnPassword", null, true, new[] { typeof(Button) }),
            ("settingUI/settingList", null, true, new Type[0]),
            ("settingUI/settingList/doikhu", null, false, new[] { typeof(SettingUIZone) }),
            ("settingUI/settingList/doikhu/prefab", null, true, new[] { typeof(ZoneChildShowControllers) }),
            ("tabMenu", null, false, new[] { typeof(Script.Main.Screen.TabMenuLeft.ParentMenu) }),
            ("tabMenu/Data", null, true, new[] { typeof(ScrollRect) }),
            ("tabMenu/Data/content", null, true, new Type[0]),
            ("tabMenu/Data/content/btnDoiKhu", null, true, new[] { typeof(Button), typeof(Script.Main.Screen.TabMenuLeft.ButtonMenu), typeof(Script.Main.Screen.TabMenuLeft.submit.DoiKhu) }),

            // objects for the jobs: movement and fight
            ("Main Camera/moveJoystick", null, true, new[] { typeof(FixedJoystick) }),
            ("dynamicJoystick", null, true, new[] { typeof(DynamicJoystick) }),
            ("floatingJoystick", null, true, new[] { typeof(FloatingJoystick) }),
            ("centerSkill", null, true, new[] { typeof(CenterMenuAllSkill) }),
            ("centerSkill/0", null, true, new[] { typeof(IconSkillController), typeof(Button) }),
            ("centerSkill/0/click", null, false, new Type[0]),
            ("centerSkill/0/block", null, false, new[] { typeof(Image) }),
            ("centerSkill/0/avatar", null, false, new[] { typeof(Image) }),
            ("centerSkill/0/pctext", null, true, new Type[0]),
            ("centerSkill/0/pctext/number", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("autoAttack", null, true, new[] { typeof(MenuAutoAttackController), typeof(Button) }),
            ("caibong", null, true, new Type[0]),
            ("Main Camera", "MainCamera", true, new[] { typeof(KeoManHinh) }),
            ("tabMenu/Data/content/btnDoSat", null, true, new[] { typeof(Button), typeof(Script.Main.Screen.TabMenuLeft.ButtonMenu), typeof(DoSat) }),
            ("tabMenu/Data/content/btnDeoCo", null, true, new[] { typeof(Button), typeof(Script.Main.Screen.TabMenuLeft.ButtonMenu), typeof(DeoCo) }),
            ("settingUI/settingList/deoco", null, false, new[] { typeof(SetiingUIDeoCo) }),
            ("settingUI/settingList/deoco/prefab", null, true, new[] { typeof(UIChildCoDataControllers) }),
            ("settingUI/settingList/deoco/thao", null, true, new[] { typeof(UIChildCoDataControllers) }),

            // objects for the jobs: chat, messages, friends, party
            ("tabMenu/Data/content/chatTheGioi", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(ChatTheGioi) }),
            ("tabMenu/Data/content/banBe", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(BanBe) }),
            ("inputUI/inputList", null, true, new Type[0]),
            ("inputUI/inputList/chatWorld", null, false, new[] { typeof(ChatInputWorldControllers) }),
            ("inputUI/inputList/chatWorld/sendBeri", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/chatWorld/sendRuby", null, true, new[] { typeof(Button) }),
            ("menuUI/demo", null, true, new[] { typeof(MenuBoxChildrenUI) }),
            ("noticeUI/button1", null, true, new Type[0]),
            ("noticeUI/button1/click", null, false, new Type[0]),
            ("noticeUI/button2", null, true, new Type[0]),
            ("noticeUI/button2/click", null, false, new Type[0]),
            ("SmsShowNewData", null, false, new[] { typeof(SmsShowNewData), typeof(Button) }),
            ("openSms", null, true, new[] { typeof(Button) }),
            ("BoxUI/body", null, true, new Type[0]),
            ("BoxUI/body/sms", null, false, new Type[0]),
            ("BoxUI/body/sms/tab", null, true, new[] { typeof(TabBoxUI) }),
            ("BoxUI/body/sms/tab/listsms", null, true, new Type[0]),
            ("BoxUI/body/sms/tab/listsms/click", null, false, new Type[0]),
            ("BoxUI/body/sms/tab/viewsms", null, true, new Type[0]),
            ("BoxUI/body/sms/tab/viewsms/click", null, false, new Type[0]),
            ("BoxUI/body/sms/listsms", null, false, new[] { typeof(SmsListControllers) }),
            ("BoxUI/body/sms/listsms/demo", null, true, new[] { typeof(SmsChildListControllers) }),
            ("BoxUI/body/sms/viewsms", null, false, new[] { typeof(SmsReadMessageControllers) }),
            ("BoxUI/body/sms/viewsms/content", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/sms/viewsms/content/content", null, true, new Type[0]),
            ("BoxUI/body/sms/viewsms/demoForMe", null, true, new[] { typeof(SmsChildViewMessages) }),
            ("BoxUI/body/sms/viewsms/demo", null, true, new[] { typeof(SmsChildViewMessages) }),
            ("BoxUI/body/sms/viewsms/send", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/friends", null, false, new Type[0]),
            ("BoxUI/body/friends/tab", null, true, new[] { typeof(TabBoxUI) }),
            ("BoxUI/body/friends/tab/listfriend", null, true, new Type[0]),
            ("BoxUI/body/friends/tab/listfriend/click", null, false, new Type[0]),
            ("BoxUI/body/friends/listfriend", null, false, new[] { typeof(FriendsControllers) }),
            ("BoxUI/body/friends/listfriend/content", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/friends/listfriend/content/content", null, true, new Type[0]),
            ("BoxUI/body/friends/listfriend/demo", null, true, new[] { typeof(FriendsChildControllers) }),
            ("BoxUI/body/friends/listfriend/demo/sprite", null, true, new[] { typeof(ShowSpriteUI) }),
            ("BoxUI/body/friends/listfriend/add", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/players", null, false, new Type[0]),
            ("BoxUI/body/players/tab", null, true, new[] { typeof(TabBoxUI) }),
            ("BoxUI/body/players/tab/use", null, true, new Type[0]),
            ("BoxUI/body/players/tab/use/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/info", null, true, new Type[0]),
            ("BoxUI/body/players/tab/info/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/bag", null, true, new Type[0]),
            ("BoxUI/body/players/tab/bag/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/skill", null, true, new Type[0]),
            ("BoxUI/body/players/tab/skill/click", null, false, new Type[0]),
            ("BoxUI/body/players/use", null, false, new[] { typeof(ViewInfoPlayersUseControllers) }),
            ("BoxUI/body/players/use/Sprite", null, true, new[] { typeof(SpriteUI) }),
            ("BoxUI/body/players/use/Sprite/ao", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/use/Sprite/quan", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/use/Sprite/tay", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/use/Sprite/dau", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/use/Sprite/lung", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/use/Sprite/toc", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/use/Sprite/non", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/players/info", null, false, new[] { typeof(ViewInfoPlayersInfoControllers) }),
            ("BoxUI/body/players/info/textDemo", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("BoxUI/body/players/bag", null, false, new[] { typeof(ViewInfoPlayersBagControllers) }),
            ("BoxUI/body/players/bag/demo", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/players/skill", null, false, new[] { typeof(ViewInfoPlayersSkillControllers) }),
            ("BoxUI/body/players/skill/skillDemo", null, true, new[] { typeof(ItemInfoView) }),
            ("BoxUI/body/players/skill/textDemo", null, true, new[] { typeof(TextMeshProUGUI) }),

            // objects for the jobs: bag, chest
            ("MenuMyPlayer", null, true, new[] { typeof(MenuMyPlayerUi) }),
            ("MenuMyPlayer/btnBag", null, true, new[] { typeof(Button) }),
            ("BoxUI/body", null, true, new Type[0]),
            ("BoxUI/body/hanhtrang", null, true, new Type[0]),
            ("BoxUI/body/hanhtrang/tab", null, true, new[] { typeof(TabBoxUI), typeof(TabHanhTrangController) }),
            ("BoxUI/body/hanhtrang/tab/bag", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/bag/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/use", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/use/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/info", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/info/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/skill", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/skill/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/khohanhtrang", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/khohanhtrang/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/khodo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/khodo/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/bag", null, true, new[] { typeof(BagController) }),
            ("BoxUI/body/hanhtrang/bag/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/hanhtrang/bag/demo/avatar", null, true, new[] { typeof(Image) }),
            ("BoxUI/body/hanhtrang/use", null, true, new[] { typeof(UseController) }),
            ("BoxUI/body/hanhtrang/use/left", null, true, new Type[0]),
            ("BoxUI/body/hanhtrang/use/left/vukhi", null, true, new[] { typeof(BoxItemShow), typeof(Button) }),
            ("BoxUI/body/hanhtrang/use/left/vukhi/avatar", null, true, new[] { typeof(Image) }),
            ("BoxUI/body/hanhtrang/use/Sprite", null, true, new[] { typeof(SpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/ao", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/quan", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/tay", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/dau", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/lung", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/toc", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/use/Sprite/non", null, true, new[] { typeof(SpriteRenderer), typeof(TypeSpriteUI) }),
            ("BoxUI/body/hanhtrang/info", null, true, new[] { typeof(InfoController) }),
            ("BoxUI/body/hanhtrang/info/textDemo", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("BoxUI/body/hanhtrang/skill", null, true, new[] { typeof(SkillController) }),
            ("BoxUI/body/hanhtrang/skill/textDemo", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("BoxUI/body/hanhtrang/skill/skillDemo", null, true, new[] { typeof(ItemInfoView) }),
            ("BoxUI/body/hanhtrang/khohanhtrang", null, true, new[] { typeof(RuongDoHanhTrangControllers) }),
            ("BoxUI/body/hanhtrang/khohanhtrang/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/hanhtrang/khohanhtrang/demo/avatar", null, true, new[] { typeof(Image) }),
            ("BoxUI/body/hanhtrang/khodo", null, true, new[] { typeof(RuongDoKhoDoControllers) }),
            ("BoxUI/body/hanhtrang/khodo/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/hanhtrang/khodo/demo/avatar", null, true, new[] { typeof(Image) }),
            ("menuUI/demo", null, false, new[] { typeof(MenuBoxChildrenUI) }),
            ("preview/ItemPreview/dataList", null, true, new Type[0]),
            ("preview/ItemPreview/dataList/demo_left", null, false, new[] { typeof(TextMeshProUGUI) }),
            ("preview/ItemPreview/dataList/demo_center", null, false, new[] { typeof(TextMeshProUGUI) }),
            ("preview/ItemPreview/dataListButton", null, true, new Type[0]),
            ("preview/ItemPreview/dataListButton/Button", null, false, new[] { typeof(ItemButtonClickController) }),

            // objects for the jobs: market, shop, upgrade, top-up
            ("noticeUI/button1", null, false, new Type[0]),
            ("noticeUI/button1/click", null, false, new Type[0]),
            ("noticeUI/button2", null, false, new Type[0]),
            ("noticeUI/button2/click", null, false, new Type[0]),
            ("preview/ItemPreview/dataListButton", null, true, new Type[0]),
            ("preview/ItemPreview/dataListButton/Button", null, false, new[] { typeof(ItemButtonClickController) }),
            ("BoxUI/body", null, true, new Type[0]),
            ("BoxUI/body/kigui", null, false, new Type[0]),
            ("BoxUI/body/kigui/tab", null, true, new[] { typeof(TabBoxUI) }),
            ("BoxUI/body/kigui/tab/kigui", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/kigui/tab/kigui/click", null, false, new Type[0]),
            ("BoxUI/body/kigui/tab/kiguimy", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/kigui/tab/kiguimy/click", null, false, new Type[0]),
            ("BoxUI/body/kigui/tab/ruongdo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/kigui/tab/ruongdo/click", null, false, new Type[0]),
            ("BoxUI/body/kigui/kigui", null, false, new[] { typeof(KiGuiKiGui) }),
            ("BoxUI/body/kigui/kigui/list", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/kigui/kigui/list/Content", null, true, new Type[0]),
            ("BoxUI/body/kigui/kigui/list/Content/prefab", null, false, new[] { typeof(KiGuiItemData) }),
            ("BoxUI/body/kigui/kigui/list/Content/prefab/boxItemShow", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/kigui/kigui/list/Content/prefab/boxItemShow/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/kigui/kigui/pageNext", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/kigui/kiguimy", null, false, new[] { typeof(KiGuiKiGuiMy) }),
            ("BoxUI/body/kigui/kiguimy/list", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/kigui/kiguimy/list/Content", null, true, new Type[0]),
            ("BoxUI/body/kigui/kiguimy/list/Content/prefab", null, false, new[] { typeof(KiGuiItemDataMy) }),
            ("BoxUI/body/kigui/kiguimy/list/Content/prefab/boxItemShow", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/kigui/kiguimy/list/Content/prefab/boxItemShow/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/kigui/ruongdo", null, false, new[] { typeof(KiGuiRuongDo) }),
            ("BoxUI/body/kigui/ruongdo/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/kigui/ruongdo/grid/view", null, true, new Type[0]),
            ("BoxUI/body/kigui/ruongdo/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/kigui/ruongdo/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/kigui/ruongdo/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/shop", null, false, new Type[0]),
            ("BoxUI/body/shop/tab", null, true, new[] { typeof(TabBoxUI), typeof(TabShopController) }),
            ("BoxUI/body/shop/tab/shop", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/shop/tab/shop/click", null, false, new Type[0]),
            ("BoxUI/body/shop/tab/sell", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/shop/tab/sell/click", null, false, new Type[0]),
            ("BoxUI/body/shop/shop", null, false, new[] { typeof(ShopShopControllers) }),
            ("BoxUI/body/shop/shop/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/shop/shop/grid/view", null, true, new Type[0]),
            ("BoxUI/body/shop/shop/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/shop/shop/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/shop/shop/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/shop/shop/spriteUI", null, true, new[] { typeof(ShowSpriteUI) }),
            ("BoxUI/body/shop/shop/spriteUI/ao", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/shop/spriteUI/quan", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/shop/spriteUI/dau", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/shop/spriteUI/toc", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/shop/spriteUI/lung", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/shop/spriteUI/tay", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/shop/spriteUI/non", null, true, new[] { typeof(SpriteMemberUI) }),
            ("BoxUI/body/shop/sell", null, false, new[] { typeof(BagShopController) }),
            ("BoxUI/body/shop/sell/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/shop/sell/grid/view", null, true, new Type[0]),
            ("BoxUI/body/shop/sell/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/shop/sell/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/shop/sell/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap", null, false, new Type[0]),
            ("BoxUI/body/nangcap/tab", null, true, new[] { typeof(TabBoxUI) }),
            ("BoxUI/body/nangcap/tab/nangcap", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/tab/nangcap/click", null, false, new Type[0]),
            ("BoxUI/body/nangcap/tab/ghep", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/tab/ghep/click", null, false, new Type[0]),
            ("BoxUI/body/nangcap/tab/duclo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/tab/duclo/click", null, false, new Type[0]),
            ("BoxUI/body/nangcap/tab/khamda", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/tab/khamda/click", null, false, new Type[0]),
            ("BoxUI/body/nangcap/nangcap", null, false, new[] { typeof(NangCapControllers) }),
            ("BoxUI/body/nangcap/nangcap/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/nangcap/nangcap/grid/view", null, true, new Type[0]),
            ("BoxUI/body/nangcap/nangcap/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/nangcap/nangcap/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/nangcap/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/nangcap/item", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/nangcap/item/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/nangcap/animator", null, false, new[] { typeof(AnimatorNangCap) }),
            ("BoxUI/body/nangcap/nangcap/buttonClick", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/nangcap/bot", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/nangcap/bot/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/nangcap/chongTutCap", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/nangcap/chongTutCap/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/nangcap/mayMan", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/nangcap/mayMan/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/ghep", null, false, new[] { typeof(GhepVatPham) }),
            ("BoxUI/body/nangcap/ghep/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/nangcap/ghep/grid/view", null, true, new Type[0]),
            ("BoxUI/body/nangcap/ghep/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/nangcap/ghep/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/ghep/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/ghep/item", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/ghep/item/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/ghep/animator", null, false, new[] { typeof(AnimatorNangCap) }),
            ("BoxUI/body/nangcap/ghep/buttonClick", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/duclo", null, false, new[] { typeof(DucLoControllers) }),
            ("BoxUI/body/nangcap/duclo/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/nangcap/duclo/grid/view", null, true, new Type[0]),
            ("BoxUI/body/nangcap/duclo/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/nangcap/duclo/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/duclo/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/duclo/item", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/duclo/item/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/duclo/animator", null, false, new[] { typeof(AnimatorNangCap) }),
            ("BoxUI/body/nangcap/duclo/buttonClick", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/duclo/bot", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/duclo/bot/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/duclo/chongTutCap", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/duclo/chongTutCap/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/duclo/mayMan", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/duclo/mayMan/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/khamda", null, false, new[] { typeof(KhamDaControllers) }),
            ("BoxUI/body/nangcap/khamda/grid", null, true, new[] { typeof(ScrollRect) }),
            ("BoxUI/body/nangcap/khamda/grid/view", null, true, new Type[0]),
            ("BoxUI/body/nangcap/khamda/grid/view/Content", null, true, new Type[0]),
            ("BoxUI/body/nangcap/khamda/demo", null, false, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/khamda/demo/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/khamda/item", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/khamda/item/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/khamda/animator", null, false, new[] { typeof(AnimatorNangCap) }),
            ("BoxUI/body/nangcap/khamda/buttonClick", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/nangcap/khamda/bot", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/khamda/bot/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/khamda/chongTutCap", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/khamda/chongTutCap/avatar", null, false, new[] { typeof(Image) }),
            ("BoxUI/body/nangcap/khamda/mayMan", null, true, new[] { typeof(BoxItemShow) }),
            ("BoxUI/body/nangcap/khamda/mayMan/avatar", null, false, new[] { typeof(Image) }),
            ("inputUI/inputList", null, true, new Type[0]),
            ("inputUI/inputList/napthe", null, false, new[] { typeof(NapTheInput) }),
            ("inputUI/inputList/kigui", null, false, new[] { typeof(KiGuiInput) }),
            ("inputUI/inputList/kigui/inputBeri", null, true, new[] { typeof(TMP_InputField) }),
            ("inputUI/inputList/kigui/submitKiGui", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/napthe/inputSeri", null, true, new[] { typeof(TMP_InputField) }),
            ("inputUI/inputList/napthe/inputCode", null, true, new[] { typeof(TMP_InputField) }),
            ("inputUI/inputList/napthe/submitCard", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/napthe/submitMoMo", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/napthe/momo", null, false, new[] { typeof(BoxPayMoMo) }),

            // objects for the jobs: clan, quests, events, wheel, dice
            ("BoxUI/body", null, true, new Type[0]),
            ("BoxUI/body/clanpanel", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/clanindex", null, false, new[] { typeof(ClanIndexPanelControllers) }),
            ("BoxUI/body/clanpanel/clanindex/formEditNotice", null, false, new[] { typeof(EditClanNoticeControllers) }),
            ("BoxUI/body/clanpanel/clanindex/formEditNotice/btnNotice", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanmen", null, false, new[] { typeof(ClanIndexMenbersPanelControllers) }),
            ("BoxUI/body/clanpanel/clanmen/demo", null, true, new[] { typeof(ClanIndexMenberChild) }),
            ("BoxUI/body/clanpanel/clanmen/demo/sprite", null, true, new[] { typeof(ShowSpriteUI) }),
            ("BoxUI/body/clanpanel/clanmen_xin", null, false, new[] { typeof(ClanIndexMenberXinControllers) }),
            ("BoxUI/body/clanpanel/clanmen_xin/demo", null, true, new[] { typeof(ClanIndexMenberXinChild) }),
            ("BoxUI/body/clanpanel/clanmen_xin/demo/sprite", null, true, new[] { typeof(ShowSpriteUI) }),
            ("BoxUI/body/clanpanel/clantiemnang", null, false, new[] { typeof(ClanTiemNangControllers) }),
            ("BoxUI/body/clanpanel/clantiemnang/demo", null, true, new[] { typeof(ClanTiemNangChild) }),
            ("BoxUI/body/clanpanel/clancreate", null, false, new[] { typeof(ClanCreateBox) }),
            ("BoxUI/body/clanpanel/clancreate/demo", null, true, new[] { typeof(ClanIconChildControllers) }),
            ("BoxUI/body/clanpanel/clancreate/btnCreateClan", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanlist", null, false, new[] { typeof(ClanListClanControllers) }),
            ("BoxUI/body/clanpanel/clanlist/prefab", null, true, new[] { typeof(ClanListClanChildControllers) }),
            ("BoxUI/body/clanpanel/clanlist/btnSearchClan", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/quest", null, false, new[] { typeof(QuestControllers) }),
            ("menuUI/list", null, true, new[] { typeof(ScrollRect) }),
            ("menuUI/list/content", null, true, new Type[0]),
            ("menuUI/list/content/demo", null, true, new[] { typeof(MenuBoxChildrenUI) }),
            ("EventUI", null, false, new[] { typeof(EventMainControllers) }),
            ("EventUI/buttonEvent", null, true, new[] { typeof(ButtonEventPanelClass) }),
            ("EventUI/buttonEventMainLeftClone", null, true, new[] { typeof(ButtonEventMainLeft) }),
            ("EventUI/rows", null, true, new Type[0]),
            ("EventUI/rows/eventButtonDoiQua", null, true, new[] { typeof(EventButtonDoiQua) }),
            ("EventUI/rows/eventButtonDoiQua/boxItemShow", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("EventUI/rows/EventDoiQuaFollowX", null, true, new[] { typeof(EventButtonDoiQua) }),
            ("EventUI/rows/EventDoiQuaFollowX/boxItemShow", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI", null, false, new[] { typeof(LuckyWheelScriptControllers) }),
            ("LuckyWheelUI/imagesLucky", null, true, new Type[0]),
            ("LuckyWheelUI/imagesLucky/slot0", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI/imagesLucky/slot1", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI/imagesLucky/slot2", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI/imagesLucky/slot3", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI/imagesLucky/slot4", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI/imagesLucky/slot5", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("LuckyWheelUI/list", null, true, new Type[0]),
            ("LuckyWheelUI/list/luckWheelPanelChild", null, true, new[] { typeof(LuckWheelPanelChild) }),
            ("LuckyWheelUI/btnWheel", null, true, new[] { typeof(Button) }),
            ("boxLuckyUI", null, false, new[] { typeof(RuongLuckyScript) }),
            ("boxLuckyUI/content", null, true, new[] { typeof(ScrollRect) }),
            ("boxLuckyUI/content/content", null, true, new Type[0]),
            ("boxLuckyUI/prefab", null, true, new[] { typeof(Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow) }),
            ("boxLuckyUI/mo1", null, true, new[] { typeof(Button) }),
            ("boxLuckyUI/mo10", null, true, new[] { typeof(Button) }),
            ("parent", null, true, new Type[0]),
            ("parent/boxOpengame", null, false, new[] { typeof(MenuBoxChooseGame) }),
            ("parent/boxOpengame/taixiu", null, true, new[] { typeof(Button) }),
            ("parent/taixiu", null, false, new[] { typeof(TaiXiuGameControllers) }),
            ("parent/taixiu/diceAnimation", null, false, new[] { typeof(Animator), typeof(DiceAnimation) }),
            ("parent/taixiu/draDia", null, false, new[] { typeof(Script.Main.MiniGame.TaiXiu.DRAG.DraDia) }),
            ("parent/taixiu/nutTai", null, false, new Type[0]),
            ("parent/taixiu/nutTai/dot", null, true, new Type[0]),
            ("parent/taixiu/nutXiu", null, false, new Type[0]),
            ("parent/taixiu/nutXiu/dot", null, true, new Type[0]),
            ("parent/taixiu/taiWin", null, false, new[] { typeof(Image), typeof(TxLightWin) }),
            ("parent/taixiu/xiuWin", null, false, new[] { typeof(Image), typeof(TxLightWin) }),
            ("parent/taixiu/menuLichsu", null, false, new Type[0]),
            ("parent/taixiu/menuLichsu/taiXiuHistory", null, false, new[] { typeof(TaiXiuHistory) }),
            ("parent/taixiu/btnDatCuoc", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/btnLichSu", null, true, new[] { typeof(Button) }),

            // objects for the jobs: training, skills, rankings, pets, settings, notices, leaving
            ("BoxUI/body", null, true, new Type[0]),
            ("BoxUI/body/hanhtrang/renluyen", null, false, new[] { typeof(RenLuyenBoxMenu) }),
            ("BoxUI/body/hanhtrang/renluyen/prefab", null, true, new[] { typeof(RenLuyenChildController) }),
            ("BoxUI/body/hanhtrang/renluyen/buttons", null, true, new Type[0]),
            ("BoxUI/body/hanhtrang/renluyen/buttons/prefabButton", null, true, new[] { typeof(RenLuyenChildButtonUpController) }),
            ("BoxUI/body/hanhtrang/learnskill", null, false, new[] { typeof(LearnSkillControllers) }),
            ("BoxUI/body/hanhtrang/learnskill/prefab", null, true, new[] { typeof(LearnSkillChildControllers) }),
            ("settingUI/settingList", null, true, new Type[0]),
            ("settingUI/settingList/bxh", null, false, new[] { typeof(BXHControllers) }),
            ("settingUI/settingList/bxh/prefab", null, true, new[] { typeof(BXHChildControllers) }),
            ("settingUI/settingList/bxh/prefab/showSpriteUI", null, true, new[] { typeof(ShowSpriteUI) }),
            ("settingUI/settingList/amthanh", null, false, new[] { typeof(Script.Main.SettingUI.UI.AmThanh) }),
            ("settingUI/settingList/FPS", null, false, new[] { typeof(Script.Main.SettingUI.UI.FPS) }),
            ("settingUI/settingList/FPS/fpsChildConponent", null, false, new[] { typeof(Script.Main.SettingUI.UI.ChildConponent.FPSChildConponent) }),
            ("settingUI/settingList/camera", null, false, new[] { typeof(Script.Main.SettingUI.UI.CameraSettingUI) }),
            ("settingUI/settingList/setgame", null, false, new[] { typeof(SettingUISetGame) }),
            ("settingUI/settingList/hideObject", null, false, new[] { typeof(SettingHideObjectGraphics) }),
            ("tabMenu/Data/content/exitGame", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(Script.Main.Screen.TabMenuLeft.submit.ExitGame) }),

            // objects for the jobs: the left menu's entries, the boxes' tab bars and the buttons players press
            ("tabMenu/Data/content/caiDat", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(CaiDat) }),
            ("tabMenu/Data/content/miniGame", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(MiniGameScript) }),
            ("tabMenu/Data/content/napTien", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(NapTien) }),
            ("tabMenu/Data/content/suKien", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(MenuUiSukien) }),
            ("tabMenu/Data/content/thuCung", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(ThuCung) }),
            ("tabMenu/Data/content/chatNhanh", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(ChatNhanh) }),
            ("tabMenu/Data/content/keThu", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(KeThu) }),
            ("tabMenu/Data/content/doiDoNhanh", null, true, new[] { typeof(Button), typeof(ButtonMenu), typeof(DoiDoNhanh) }),
            ("settingUI/settingList/auto", null, false, new[] { typeof(SettingAutoScript) }),
            ("BoxUI/closeBox", null, true, new[] { typeof(Button) }),
            ("inputUI/closeInput", null, true, new[] { typeof(Button) }),
            ("parent/boxOpengame/closeGame", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/sms/tab/listsms", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/sms/tab/listsms/click", null, false, new Type[0]),
            ("BoxUI/body/sms/tab/viewsms", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/sms/tab/viewsms/click", null, false, new Type[0]),
            ("BoxUI/body/friends/tab/listfriend", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/friends/tab/listfriend/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/use", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/players/tab/use/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/info", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/players/tab/info/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/bag", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/players/tab/bag/click", null, false, new Type[0]),
            ("BoxUI/body/players/tab/skill", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/players/tab/skill/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/tab", null, true, new[] { typeof(TabBoxUI) }),
            ("BoxUI/body/clanpanel/tab/clanindex", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/tab/clanindex/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/tab/clanmen", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/tab/clanmen/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/tab/clanmen_xin", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/tab/clanmen_xin/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/tab/clantiemnang", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/tab/clantiemnang/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/tab/clanlist", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/tab/clanlist/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/tab/clancreate", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/tab/clancreate/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/renluyen", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/renluyen/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/learnskill", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/learnskill/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/tab/quest", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/tab/quest/click", null, false, new Type[0]),
            ("BoxUI/body/clanpanel/clanindex/btnEditNotice", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanindex/btnXinVao", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanindex/btnQuestClan", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanindex/btnQuyenGop", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanindex/btnNangCap", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanindex/btnChatClan", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanindex/btnRoiBang", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanmen/demo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clantiemnang/demo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clancreate/demo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanlist/prefab", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanmen_xin/demo/btnAcp", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/clanpanel/clanmen_xin/demo/btnNo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/renluyen/prefab", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/renluyen/buttons/prefabButton", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/learnskill/prefab", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/learnskill/prefab/btnLearn", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/friends/listfriend/demo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/sms/listsms/demo", null, true, new[] { typeof(Button) }),
            ("noticeUI/ButtonNoticeUI", null, true, new[] { typeof(Button) }),
            ("noticeUI/button1", null, true, new[] { typeof(Button) }),
            ("noticeUI/button2", null, true, new[] { typeof(Button) }),
            ("menuUI/demo", null, true, new[] { typeof(Button) }),
            ("loginUI/btnMenu", null, true, new[] { typeof(Button) }),
            ("EventUI/buttonEvent", null, true, new[] { typeof(Button) }),
            ("EventUI/buttonEventMainLeftClone", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/eventButtonDoiQua/buttonNe", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/EventDoiQuaFollowX/buttonNe", null, true, new[] { typeof(Button) }),
            ("NoticeRun", null, true, new[] { typeof(Button) }),
            ("loginUI/btnOutGame", null, true, new[] { typeof(Button) }),
            ("loginUI/btnXoaDuLieu", null, true, new[] { typeof(Button) }),
            ("RightUIGroup", null, true, new Type[0]),
            ("RightUIGroup/buttonHideX", null, true, new[] { typeof(Button) }),
            ("RightUIGroup/buttonShowX", null, true, new[] { typeof(Button) }),
            ("LeftMenuAllSkill", null, true, new Type[0]),
            ("LeftMenuAllSkill/btnChangeTab", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/hanhtrang/bag/btnTool", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/sms/listsms/demo/btnDelete", null, true, new[] { typeof(Button) }),
            ("LuckyWheelUI/btnWheel10", null, true, new[] { typeof(Button) }),
            ("LuckyWheelUI/closeWheel", null, true, new[] { typeof(Button) }),
            ("LuckyWheelUI/list/luckWheelPanelChild", null, true, new[] { typeof(Button) }),
            ("boxLuckyUI/closeChest", null, true, new[] { typeof(Button) }),

            // objects for the jobs: shared pieces and panels
            ("menuUI/list", null, true, new[] { typeof(ScrollRect) }),
            ("menuUI/list/content", null, true, new Type[0]),
            ("menuUI/list/content/demo", null, true, new[] { typeof(MenuBoxChildrenUI) }),
            ("LeftMenuAllSkill", null, true, new[] { typeof(LeftMenuAllSkill) }),
            ("LeftMenuAllSkill/0", null, true, new[] { typeof(IconSkillController) }),
            ("LeftMenuAllSkill/0/avatar", null, true, new[] { typeof(Image) }),

            // objects for the jobs: side menu
            ("RightUIGroup", null, true, new[] { typeof(RightUIGroup) }),
            ("RightUIGroup/clone", null, false, new[] { typeof(RightUIGroupButton) }),
            ("RightUIGroup/clone/button", null, true, new[] { typeof(Button), typeof(Image) }),

            // objects for the jobs: scene objects the code looks up
            ("MenuPlayerMmo", null, true, new[] { typeof(MenuPlayerMmo) }),
            ("GroupPlayers", null, true, new[] { typeof(GroupPlayers) }),
            ("GroupPlayers/demo", null, true, new[] { typeof(GroupInfoPlayers), typeof(Button) }),
            ("textQuest", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("pingPong", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("textFPS", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("Other", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("posminiMap", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("BoxUI/body/players/bag/demo/avatar", null, false, new[] { typeof(Image) }),
            ("EventUI/rows/eventButtonDoiQua/boxItemShow/avatar", null, false, new[] { typeof(Image) }),
            ("EventUI/rows/EventDoiQuaFollowX/boxItemShow/avatar", null, false, new[] { typeof(Image) }),
            ("preview/skillPreview/dataList", null, true, new Type[0]),
            ("preview/skillPreview/dataList/demo_left", null, false, new[] { typeof(TextMeshProUGUI) }),
            ("preview/skillPreview/dataList/demo_center", null, false, new[] { typeof(TextMeshProUGUI) }),
            ("preview/skillPreview/buttons", null, true, new[] { typeof(ScrollRect) }),
            ("preview/skillPreview/buttons/content", null, true, new Type[0]),
            ("preview/skillPreview/buttons/content/dataListButton", null, true, new Type[0]),
            ("preview/skillPreview/buttons/content/dataListButton/Button", null, false, new[] { typeof(ItemButtonClickController) }),
            ("LuckyWheelUI/imagesLucky/slot0/avatar", null, false, new[] { typeof(Image) }),
            ("LuckyWheelUI/imagesLucky/slot1/avatar", null, false, new[] { typeof(Image) }),
            ("LuckyWheelUI/imagesLucky/slot2/avatar", null, false, new[] { typeof(Image) }),
            ("LuckyWheelUI/imagesLucky/slot3/avatar", null, false, new[] { typeof(Image) }),
            ("LuckyWheelUI/imagesLucky/slot4/avatar", null, false, new[] { typeof(Image) }),
            ("LuckyWheelUI/imagesLucky/slot5/avatar", null, false, new[] { typeof(Image) }),
            ("boxLuckyUI/prefab/avatar", null, false, new[] { typeof(Image) }),

            // objects for the jobs: settings by hand
            ("settingUI/buttonSave", null, true, new[] { typeof(Button), typeof(TextMeshProUGUI) }),
            ("settingUI/settingList/amthanh/MusicBackground", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/amthanh/Music", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/FPS/slider", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/camera/bar", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/camera/togCauhinhThap", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/camera/toPing", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/camera/toFPS", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/setgame/percent", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/setgame/notice", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/setgame/chat", null, true, new[] { typeof(Slider) }),
            ("settingUI/settingList/hideObject/nonMy", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/hideObject/tocMy", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/hideObject/vukhiMy", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/hideObject/nonLocal", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/hideObject/tocLocal", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/hideObject/vukhiLocal", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/autoMove", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/autoPick", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/pickTrang", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/pickXanh", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/pickTim", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/pickCam", null, true, new[] { typeof(Toggle) }),
            ("keoManHinh", null, true, new[] { typeof(EventTrigger) }),

            // objects for the jobs: the dice bet, rows and presets clicked, the preview's buttons, top-up's pickers, typed settings
            ("parent/taixiu/btnCuocTai", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/btnCuocXiu", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/modalButtonCuoc", null, false, new Type[0]),
            ("parent/taixiu/modalButtonCuoc/cuoc1", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/modalButtonCuoc/cuoc5", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/modalButtonCuoc/cuoc10", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/modalButtonCuoc/cuoc50", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/modalButtonCuoc/cuoc100", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/modalButtonCuoc/cuocAll", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/btnNan", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/btnHuongDan", null, true, new[] { typeof(Button) }),
            ("parent/taixiu/menuLichsu/closeLichSu", null, true, new[] { typeof(Button) }),
            ("parent/gameObHuongdan", null, false, new Type[0]),
            ("parent/gameObHuongdan/textHd", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("preview/ItemPreview/dataListButton/Button", null, false, new[] { typeof(Button) }),
            ("playerUI/listChar/content/demo", null, false, new[] { typeof(Button) }),
            ("newPlayerUI/listNhanVat", null, true, new Type[0]),
            ("newPlayerUI/listNhanVat/1", null, true, new[] { typeof(Button) }),
            ("newPlayerUI/listNhanVat/1/click", null, false, new Type[0]),
            ("newPlayerUI/listNhanVat/2", null, true, new[] { typeof(Button) }),
            ("newPlayerUI/listNhanVat/2/click", null, false, new Type[0]),
            ("newPlayerUI/listNhanVat/3", null, true, new[] { typeof(Button) }),
            ("newPlayerUI/listNhanVat/3/click", null, false, new Type[0]),
            ("newPlayerUI/listNhanVat/4", null, true, new[] { typeof(Button) }),
            ("newPlayerUI/listNhanVat/4/click", null, false, new Type[0]),
            ("newPlayerUI/listNhanVat/5", null, true, new[] { typeof(Button) }),
            ("newPlayerUI/listNhanVat/5/click", null, false, new Type[0]),
            ("BoxUI/body/hanhtrang/skill/skillDemo", null, true, new[] { typeof(Button) }),
            ("BoxUI/body/players/skill/skillDemo", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/napthe/btnType", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/napthe/btnType/textType", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("inputUI/inputList/napthe/btnValue", null, true, new[] { typeof(Button) }),
            ("inputUI/inputList/napthe/btnValue/textValue", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("boxLuckyUI/toggleAnimation", null, true, new[] { typeof(Toggle) }),
            ("settingUI/settingList/auto/inHp", null, true, new[] { typeof(TMP_InputField) }),
            ("settingUI/settingList/auto/inMp", null, true, new[] { typeof(TMP_InputField) }),
            ("settingUI/settingList/FPS/inputFps", null, true, new[] { typeof(TMP_InputField) }),

            // objects for the jobs: event editor
            // (the editor's list, _ListEditorGameObject, holds ListEditorGameObject's children: its tools and its forms)
            ("EventUI/btnEventEditor", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject", null, true, new Type[0]),
            ("EventUI/ListEditorGameObject/tools", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/tools/btnAddPanel", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnEditPanel", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnDeletePanel", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnPanelUp", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnPanelDown", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnAddEvent", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnDeleteEvent", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnEventUp", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnEventDown", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnEditTitle", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnEditHuongDan", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnTenDiem", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnCanDiem", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnDoiQua", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnTenBien", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnAddReward", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnShowX", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/tools/btnExport", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/formEditor", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputI", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputJ", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputK", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputSoLuong", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputHSD", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputPhamChat", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/inputCuongHoa", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/btnSaveItem", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/formEditor/closeItemForm", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd", null, false, new[] { typeof(EventAdminListItem) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/textSearch", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/btnSearchItem", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/list", null, true, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/list/prefabDemo", null, false, new[] { typeof(BoxItemShowPre), typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/list/prefabDemo/boxItemShow", null, true, new[] { typeof(BoxItemShow) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/list/prefabDemo/boxItemShow/avatar", null, false, new[] { typeof(Image) }),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/closeSearch", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/formSuaList/canItem", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList/maxItem", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList/truItem", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList/hienThiList", null, true, new[] { typeof(Toggle) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList/btnSaveReward", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList/btnDeleteReward", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/formSuaList/closeRewardForm", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorExport", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorExport/inputExportLang", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorExport/ImportJSON", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorExport/closeExport", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorPanelTitle", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorPanelTitle/titlePanelEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorPanelTitle/closePanelTitle", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTitle", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTitle/titleEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTitle/closeTitle", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorHuongdan", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorHuongdan/titleHuongDanEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorHuongdan/closeHuongDan", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorSodiemco", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorSodiemco/titleSodiemcoEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorSodiemco/closeTenDiem", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorCanDiem", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorCanDiem/titleCanDiemEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorCanDiem/closeCanDiem", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorDoiQua", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorDoiQua/titleDoiQuaEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorDoiQua/closeDoiQua", null, true, new[] { typeof(Button) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTenBien", null, false, new Type[0]),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTenBien/titleTenBienEditor", null, true, new[] { typeof(TMP_InputField) }),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTenBien/closeTenBien", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/eventButtonDoiQua/btnThemMoi", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/eventButtonDoiQua/btnEditor", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/eventButtonDoiQua/btnHide", null, false, new Type[0]),
            ("EventUI/rows/eventButtonDoiQua/boxItemShow", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/EventDoiQuaFollowX/btnThemMoi", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/EventDoiQuaFollowX/btnEditor", null, true, new[] { typeof(Button) }),
            ("EventUI/rows/EventDoiQuaFollowX/btnHide", null, false, new Type[0]),
            ("EventUI/rows/EventDoiQuaFollowX/boxItemShow", null, true, new[] { typeof(Button) }),

            // objects for the jobs: the dice cup and table drags, the guide's close, the skill preview's buttons, the beginner tip, the notice poll
            ("parent", null, true, new[] { typeof(Canvas) }),
            ("parent/taixiu", null, false, new[] { typeof(DraBan) }),
            ("parent/taixiu/draDia", null, false, new[] { typeof(EventTrigger) }),
            ("parent/gameObHuongdan/closeHd", null, true, new[] { typeof(Button) }),
            ("preview/skillPreview/buttons/content/dataListButton/Button", null, false, new[] { typeof(Button) }),
            ("Tipt/pages", null, true, new Type[0]),
            ("Tipt/pages/page1", null, true, new Type[0]),
            ("Tipt/pages/page1/tip_1_sub", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("Tipt/pages/page2", null, true, new Type[0]),
            ("Tipt/pages/page2/tip_2_sub", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("Tipt/pages/page3", null, true, new Type[0]),
            ("Tipt/pages/page3/tip_3_sub", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("Tipt/textPage", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("Tipt/nextTip", null, true, new[] { typeof(Button) }),
            ("Tipt/preTip", null, true, new[] { typeof(Button) }),
            ("Tipt/closeTip", null, true, new[] { typeof(Button) }),
            ("NoticeServer", null, true, new[] { typeof(NoticeServer) }),

            ("Main", null, true, new[] { typeof(MainController) }),
        };

        // The buttons' click handlers, as the scene wired them.
        private static readonly (string path, Type script, string method)[] Clicks =
        {
            ("loginUI/btnLogin", typeof(MainLoginController), "ClickLogin"),
            ("playerUI/playGame", typeof(MainLoginPlayerController), "BtnVaoGame"),
            ("playerUI/newPlayer", typeof(MainLoginPlayerController), "BtnNewPlayer"),

            // clicks for the jobs: account and world
            ("RegUI/btnReg", typeof(DangKyTaiKhoan), "Submit"),
            ("RegUI/btnOut", typeof(DangKyTaiKhoan), "Close"),
            ("newPlayerUI/btnCreate", typeof(TaoNhanVatMoi), "Submit"),
            ("inputUI/inputList/password/btnPassword", typeof(ChangePassword), "SubmitChanger"),
            ("tabMenu/Data/content/btnDoiKhu", typeof(Script.Main.Screen.TabMenuLeft.ButtonMenu), "Click"),

            // clicks for the jobs: movement and fight
            ("centerSkill/0", typeof(IconSkillController), "ClickEvent"),
            ("autoAttack", typeof(MenuAutoAttackController), "Click"),
            ("tabMenu/Data/content/btnDoSat", typeof(Script.Main.Screen.TabMenuLeft.ButtonMenu), "Click"),
            ("tabMenu/Data/content/btnDeoCo", typeof(Script.Main.Screen.TabMenuLeft.ButtonMenu), "Click"),

            // clicks for the jobs: chat, messages, friends, party
            ("tabMenu/Data/content/chatTheGioi", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/banBe", typeof(ButtonMenu), "Click"),
            ("inputUI/inputList/chatWorld/sendBeri", typeof(ChatInputWorldControllers), "SubmitBeri"),
            ("inputUI/inputList/chatWorld/sendRuby", typeof(ChatInputWorldControllers), "SubmitRuby"),
            ("BoxUI/body/sms/viewsms/send", typeof(SmsReadMessageControllers), "Send"),
            ("SmsShowNewData", typeof(SmsShowNewData), "ClickMS"),
            ("openSms", typeof(SmsListControllers), "OpenSms"),
            ("BoxUI/body/friends/listfriend/add", typeof(FriendsControllers), "ButtonAdd"),

            // clicks for the jobs: bag, chest
            ("MenuMyPlayer/btnBag", typeof(MenuMyPlayerUi), "OpenBag"),
            ("BoxUI/body/hanhtrang/tab/bag", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/use", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/info", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/skill", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/khohanhtrang", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/khodo", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/use/left/vukhi", typeof(BoxItemShow), "ClickBtn"),

            // clicks for the jobs: market, shop, upgrade, top-up
            ("BoxUI/body/kigui/kigui/pageNext", typeof(KiGuiKiGui), "PageNext"),
            ("BoxUI/body/nangcap/nangcap/buttonClick", typeof(NangCapControllers), "ClickNangCap"),
            ("BoxUI/body/nangcap/duclo/buttonClick", typeof(DucLoControllers), "ClickNangCap"),
            ("BoxUI/body/nangcap/khamda/buttonClick", typeof(KhamDaControllers), "ClickNangCap"),
            ("BoxUI/body/nangcap/ghep/buttonClick", typeof(GhepVatPham), "ButtonGhepMot"),
            ("inputUI/inputList/napthe/submitCard", typeof(NapTheInput), "Submit"),
            ("inputUI/inputList/kigui/submitKiGui", typeof(KiGuiInput), "Submit"),
            ("inputUI/inputList/napthe/submitMoMo", typeof(NapTheInput), "SubmitMoMo"),

            // clicks for the jobs: clan, quests, events, wheel, dice
            ("BoxUI/body/clanpanel/clanindex/formEditNotice/btnNotice", typeof(EditClanNoticeControllers), "UpdateNotice"),
            ("BoxUI/body/clanpanel/clancreate/btnCreateClan", typeof(ClanCreateBox), "SubmitCreate"),
            ("BoxUI/body/clanpanel/clanlist/btnSearchClan", typeof(ClanListClanControllers), "Submit"),
            ("LuckyWheelUI/btnWheel", typeof(LuckyWheelScriptControllers), "ButtonWheel"),
            ("boxLuckyUI/mo1", typeof(RuongLuckyScript), "CallButton1"),
            ("boxLuckyUI/mo10", typeof(RuongLuckyScript), "Call10"),
            ("parent/boxOpengame/taixiu", typeof(MenuBoxChooseGame), "ClickGameObject"),
            ("parent/taixiu/btnDatCuoc", typeof(TaiXiuGameControllers), "DatCuocNgay"),
            ("parent/taixiu/btnLichSu", typeof(TaiXiuGameControllers), "GetLichSu"),

            // clicks for the jobs: training, skills, rankings, pets, settings, notices, leaving
            ("tabMenu/Data/content/exitGame", typeof(ButtonMenu), "Click"),

            // clicks for the jobs: the left menu's entries, the boxes' tab bars and the buttons players press
            ("tabMenu/Data/content/caiDat", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/miniGame", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/napTien", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/suKien", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/thuCung", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/chatNhanh", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/keThu", typeof(ButtonMenu), "Click"),
            ("tabMenu/Data/content/doiDoNhanh", typeof(ButtonMenu), "Click"),
            ("BoxUI/closeBox", typeof(BoxUiController), "Close"),
            ("inputUI/closeInput", typeof(InputUIController), "Close"),
            ("parent/boxOpengame/closeGame", typeof(MenuBoxChooseGame), "CloseButton"),
            ("BoxUI/body/sms/tab/listsms", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/sms/tab/viewsms", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/friends/tab/listfriend", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/players/tab/use", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/players/tab/info", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/players/tab/bag", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/players/tab/skill", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/clanpanel/tab/clanindex", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/clanpanel/tab/clanmen", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/clanpanel/tab/clanmen_xin", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/clanpanel/tab/clantiemnang", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/clanpanel/tab/clanlist", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/clanpanel/tab/clancreate", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/kigui/tab/kigui", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/kigui/tab/kiguimy", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/kigui/tab/ruongdo", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/nangcap/tab/nangcap", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/nangcap/tab/ghep", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/nangcap/tab/duclo", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/nangcap/tab/khamda", typeof(TabBoxUI), "ClickTab"),
            ("BoxUI/body/shop/tab/shop", typeof(TabShopController), "ClickTab"),
            ("BoxUI/body/shop/tab/sell", typeof(TabShopController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/renluyen", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/learnskill", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/hanhtrang/tab/quest", typeof(TabHanhTrangController), "ClickTab"),
            ("BoxUI/body/clanpanel/clanindex/btnEditNotice", typeof(ClanIndexPanelControllers), "ButtonClickChangeNotice"),
            ("BoxUI/body/clanpanel/clanindex/btnXinVao", typeof(ClanIndexPanelControllers), "OpenListXinVao"),
            ("BoxUI/body/clanpanel/clanindex/btnQuestClan", typeof(ClanIndexPanelControllers), "CallQuestClan"),
            ("BoxUI/body/clanpanel/clanindex/btnQuyenGop", typeof(ClanIndexPanelControllers), "CallQuyenGop"),
            ("BoxUI/body/clanpanel/clanindex/btnNangCap", typeof(ClanIndexPanelControllers), "NangCapClan"),
            ("BoxUI/body/clanpanel/clanindex/btnChatClan", typeof(ClanIndexPanelControllers), "OpenChatBoxClan"),
            ("BoxUI/body/clanpanel/clanindex/btnRoiBang", typeof(ClanIndexPanelControllers), "RoiBang"),
            ("BoxUI/body/clanpanel/clanmen/demo", typeof(ClanIndexMenberChild), "Click"),
            ("BoxUI/body/clanpanel/clantiemnang/demo", typeof(ClanTiemNangChild), "ClickUse"),
            ("BoxUI/body/clanpanel/clancreate/demo", typeof(ClanIconChildControllers), "Click"),
            ("BoxUI/body/clanpanel/clanlist/prefab", typeof(ClanListClanChildControllers), "Click"),
            ("BoxUI/body/clanpanel/clanmen_xin/demo/btnAcp", typeof(ClanIndexMenberXinChild), "ButtonAcp"),
            ("BoxUI/body/clanpanel/clanmen_xin/demo/btnNo", typeof(ClanIndexMenberXinChild), "ButtonNo"),
            ("BoxUI/body/hanhtrang/renluyen/prefab", typeof(RenLuyenChildController), "ClickBtn"),
            ("BoxUI/body/hanhtrang/renluyen/buttons/prefabButton", typeof(RenLuyenChildButtonUpController), "BtnClick"),
            ("BoxUI/body/hanhtrang/learnskill/prefab", typeof(LearnSkillChildControllers), "Click"),
            ("BoxUI/body/hanhtrang/learnskill/prefab/btnLearn", typeof(LearnSkillChildControllers), "ButtonLearn"),
            ("BoxUI/body/friends/listfriend/demo", typeof(FriendsChildControllers), "Click"),
            ("BoxUI/body/sms/listsms/demo", typeof(SmsChildListControllers), "Button"),
            ("noticeUI/ButtonNoticeUI", typeof(NoticeUI), "ButtonClick"),
            ("noticeUI/button1", typeof(NoticeUI), "ButtonClick1"),
            ("noticeUI/button2", typeof(NoticeUI), "ButtonClick2"),
            ("menuUI/demo", typeof(MenuBoxChildrenUI), "ClickBtnChildMenu"),
            ("loginUI/btnMenu", typeof(MainLoginController), "ButtonMenu"),
            ("EventUI/buttonEvent", typeof(ButtonEventPanelClass), "Click"),
            ("EventUI/buttonEventMainLeftClone", typeof(ButtonEventMainLeft), "Click"),
            ("EventUI/rows/eventButtonDoiQua/buttonNe", typeof(EventButtonDoiQua), "ButtonClickData"),
            ("EventUI/rows/EventDoiQuaFollowX/buttonNe", typeof(EventButtonDoiQua), "ButtonClickData"),
            ("NoticeRun", typeof(NoticeBar), "ClickHere"),
            ("loginUI/btnOutGame", typeof(MainLoginController), "ButtonOutGame"),
            ("loginUI/btnXoaDuLieu", typeof(MainLoginController), "CallXoaDuLieu"),
            ("RightUIGroup/buttonHideX", typeof(RightUIGroup), "ButtonHide"),
            ("RightUIGroup/buttonShowX", typeof(RightUIGroup), "ButtonShow"),
            ("LeftMenuAllSkill/btnChangeTab", typeof(LeftMenuAllSkill), "ChangeTabSkill"),
            ("BoxUI/body/hanhtrang/bag/btnTool", typeof(BagController), "Tool"),
            ("BoxUI/body/sms/listsms/demo/btnDelete", typeof(SmsChildListControllers), "DeleteSms"),
            ("LuckyWheelUI/btnWheel10", typeof(LuckyWheelScriptControllers), "Click10Lan"),
            ("LuckyWheelUI/closeWheel", typeof(LuckyWheelScriptControllers), "CloseT"),
            ("LuckyWheelUI/list/luckWheelPanelChild", typeof(LuckWheelPanelChild), "ClickBtnZ"),
            ("boxLuckyUI/closeChest", typeof(RuongLuckyScript), "CallButton2"),

            // clicks for the jobs: shared pieces and panels

            // clicks for the jobs: side menu
            ("RightUIGroup/clone/button", typeof(RightUIGroupButton), "ButtonClick"),

            // clicks for the jobs: scene objects the code looks up
            ("GroupPlayers/demo", typeof(GroupInfoPlayers), "ClickData"),

            // clicks for the jobs: settings by hand
            ("settingUI/buttonSave", typeof(SettingController), "Close"),

            // clicks for the jobs: the dice bet, rows and presets clicked, the preview's buttons, top-up's pickers
            ("parent/taixiu/btnCuocTai", typeof(TaiXiuGameControllers), "ClickCuocCaiGi(true)"),
            ("parent/taixiu/btnCuocXiu", typeof(TaiXiuGameControllers), "ClickCuocCaiGi(false)"),
            ("parent/taixiu/modalButtonCuoc/cuoc1", typeof(TaiXiuGameControllers), "SetCuocButton(1)"),
            ("parent/taixiu/modalButtonCuoc/cuoc5", typeof(TaiXiuGameControllers), "SetCuocButton(5)"),
            ("parent/taixiu/modalButtonCuoc/cuoc10", typeof(TaiXiuGameControllers), "SetCuocButton(10)"),
            ("parent/taixiu/modalButtonCuoc/cuoc50", typeof(TaiXiuGameControllers), "SetCuocButton(50)"),
            ("parent/taixiu/modalButtonCuoc/cuoc100", typeof(TaiXiuGameControllers), "SetCuocButton(100)"),
            ("parent/taixiu/modalButtonCuoc/cuocAll", typeof(TaiXiuGameControllers), "SetCuocButton(276)"),
            ("parent/taixiu/btnNan", typeof(TaiXiuGameControllers), "ClickNan"),
            ("parent/taixiu/btnHuongDan", typeof(TaiXiuGameControllers), "GetHuongDan"),
            ("parent/taixiu/menuLichsu/closeLichSu", typeof(TaiXiuGameControllers), "CloseMenuLichSu"),
            ("preview/ItemPreview/dataListButton/Button", typeof(ItemButtonClickController), "ClickBtn"),
            ("playerUI/listChar/content/demo", typeof(MainLoginPlayerController), "ChonNhanVat"),
            ("newPlayerUI/listNhanVat/1", typeof(TaoNhanVatMoi), "ChonNhanVat"),
            ("newPlayerUI/listNhanVat/2", typeof(TaoNhanVatMoi), "ChonNhanVat"),
            ("newPlayerUI/listNhanVat/3", typeof(TaoNhanVatMoi), "ChonNhanVat"),
            ("newPlayerUI/listNhanVat/4", typeof(TaoNhanVatMoi), "ChonNhanVat"),
            ("newPlayerUI/listNhanVat/5", typeof(TaoNhanVatMoi), "ChonNhanVat"),
            ("BoxUI/body/hanhtrang/skill/skillDemo", typeof(ItemInfoView), "ClickBtn"),
            ("BoxUI/body/players/skill/skillDemo", typeof(ItemInfoView), "ClickBtn"),
            ("inputUI/inputList/napthe/btnType", typeof(NapTheInput), "ButtonType"),
            ("inputUI/inputList/napthe/btnValue", typeof(NapTheInput), "ButtonValue"),

            // clicks for the jobs: event editor
            ("EventUI/btnEventEditor", typeof(EventMainControllers), "Debug"),
            ("EventUI/ListEditorGameObject/tools/btnAddPanel", typeof(EventMainControllers), "AddNewPanel"),
            ("EventUI/ListEditorGameObject/tools/btnEditPanel", typeof(EventMainControllers), "ButtonEditPanel"),
            ("EventUI/ListEditorGameObject/tools/btnDeletePanel", typeof(EventMainControllers), "DeletePanelData"),
            ("EventUI/ListEditorGameObject/tools/btnPanelUp", typeof(EventMainControllers), "MovePanel(true)"),
            ("EventUI/ListEditorGameObject/tools/btnPanelDown", typeof(EventMainControllers), "MovePanel(false)"),
            ("EventUI/ListEditorGameObject/tools/btnAddEvent", typeof(EventMainControllers), "ButtonThemMoiSuKien"),
            ("EventUI/ListEditorGameObject/tools/btnDeleteEvent", typeof(EventMainControllers), "ButtonXoaSuKien"),
            ("EventUI/ListEditorGameObject/tools/btnEventUp", typeof(EventMainControllers), "MoveChild(true)"),
            ("EventUI/ListEditorGameObject/tools/btnEventDown", typeof(EventMainControllers), "MoveChild(false)"),
            ("EventUI/ListEditorGameObject/tools/btnEditTitle", typeof(EventMainControllers), "ButtonEditTitle"),
            ("EventUI/ListEditorGameObject/tools/btnEditHuongDan", typeof(EventMainControllers), "ButtonEditHuongDan"),
            ("EventUI/ListEditorGameObject/tools/btnTenDiem", typeof(EventMainControllers), "ButtonTenDiem"),
            ("EventUI/ListEditorGameObject/tools/btnCanDiem", typeof(EventMainControllers), "ButtonCanDiem"),
            ("EventUI/ListEditorGameObject/tools/btnDoiQua", typeof(EventMainControllers), "ButtonDoiQua"),
            ("EventUI/ListEditorGameObject/tools/btnTenBien", typeof(EventMainControllers), "ButtonTenBien"),
            ("EventUI/ListEditorGameObject/tools/btnAddReward", typeof(EventMainControllers), "ThemMoiJ"),
            ("EventUI/ListEditorGameObject/tools/btnShowX", typeof(EventMainControllers), "UpdateX"),
            ("EventUI/ListEditorGameObject/tools/btnExport", typeof(EventMainControllers), "CreateData"),
            ("EventUI/ListEditorGameObject/forms/formEditor/btnSaveItem", typeof(EventMainControllers), "UpdateEditorForm"),
            ("EventUI/ListEditorGameObject/forms/formEditor/closeItemForm", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/btnSearchItem", typeof(EventAdminListItem), "ButtonSearchItem"),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/list/prefabDemo", typeof(BoxItemShowPre), "Click"),
            ("EventUI/ListEditorGameObject/forms/gameObAdd/closeSearch", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/formSuaList/btnSaveReward", typeof(EventMainControllers), "SaveButtonItem"),
            ("EventUI/ListEditorGameObject/forms/formSuaList/btnDeleteReward", typeof(EventMainControllers), "XoaJ"),
            ("EventUI/ListEditorGameObject/forms/formSuaList/closeRewardForm", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorExport/closeExport", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorPanelTitle/closePanelTitle", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTitle/closeTitle", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorHuongdan/closeHuongDan", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorSodiemco/closeTenDiem", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorCanDiem/closeCanDiem", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorDoiQua/closeDoiQua", typeof(GameObject), "SetActive(false)"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTenBien/closeTenBien", typeof(GameObject), "SetActive(false)"),
            ("EventUI/rows/eventButtonDoiQua/btnThemMoi", typeof(EventButtonDoiQua), "ButtonThemMoi"),
            ("EventUI/rows/eventButtonDoiQua/btnEditor", typeof(EventButtonDoiQua), "ButtonClickEdit"),
            ("EventUI/rows/eventButtonDoiQua/boxItemShow", typeof(BoxItemShow), "ClickBtn"),
            ("EventUI/rows/EventDoiQuaFollowX/btnThemMoi", typeof(EventButtonDoiQua), "ButtonThemMoi"),
            ("EventUI/rows/EventDoiQuaFollowX/btnEditor", typeof(EventButtonDoiQua), "ButtonClickEdit"),
            ("EventUI/rows/EventDoiQuaFollowX/boxItemShow", typeof(BoxItemShow), "ClickBtn"),

            // clicks for the jobs: the guide's close, the skill preview's buttons, the beginner tip
            ("parent/gameObHuongdan/closeHd", typeof(MenuBoxChooseGame), "CloseButtonHuongDan"),
            ("preview/skillPreview/buttons/content/dataListButton/Button", typeof(ItemButtonClickController), "ClickBtn"),
            ("Tipt/nextTip", typeof(Tipt), "Next"),
            ("Tipt/preTip", typeof(Tipt), "Pre"),
            ("Tipt/closeTip", typeof(Tipt), "Close"),
        };

        // The sliders', toggles', dropdowns' and input fields' change handlers, as the scene wired them.
        private static readonly (string path, Type script, string method)[] ValueChanges =
        {
            ("settingUI/settingList/amthanh/MusicBackground", typeof(Script.Main.SettingUI.UI.AmThanh), "Change"),
            ("settingUI/settingList/amthanh/Music", typeof(Script.Main.SettingUI.UI.AmThanh), "Change"),
            ("settingUI/settingList/FPS/slider", typeof(Script.Main.SettingUI.UI.FPS), "ChangeElementSlier"),
            ("settingUI/settingList/camera/bar", typeof(Script.Main.SettingUI.UI.CameraSettingUI), "UpdateDateSize"),
            ("settingUI/settingList/camera/togCauhinhThap", typeof(Script.Main.SettingUI.UI.CameraSettingUI), "ChangeCauHinh"),
            ("settingUI/settingList/camera/toPing", typeof(Script.Main.SettingUI.UI.CameraSettingUI), "ChangePing"),
            ("settingUI/settingList/camera/toFPS", typeof(Script.Main.SettingUI.UI.CameraSettingUI), "ChangeFPS"),
            ("settingUI/settingList/setgame/percent", typeof(SettingUISetGame), "ChangePercent"),
            ("settingUI/settingList/setgame/notice", typeof(SettingUISetGame), "ChangeNotice"),
            ("settingUI/settingList/setgame/chat", typeof(SettingUISetGame), "ChangeChat"),
            ("settingUI/settingList/hideObject/nonMy", typeof(SettingHideObjectGraphics), "ChangeMy"),
            ("settingUI/settingList/hideObject/tocMy", typeof(SettingHideObjectGraphics), "ChangeMy"),
            ("settingUI/settingList/hideObject/vukhiMy", typeof(SettingHideObjectGraphics), "ChangeMy"),
            ("settingUI/settingList/hideObject/nonLocal", typeof(SettingHideObjectGraphics), "ChangeLocal"),
            ("settingUI/settingList/hideObject/tocLocal", typeof(SettingHideObjectGraphics), "ChangeLocal"),
            ("settingUI/settingList/hideObject/vukhiLocal", typeof(SettingHideObjectGraphics), "ChangeLocal"),
            ("settingUI/settingList/auto/autoMove", typeof(SettingAutoScript), "UpdateAutoMove"),
            ("settingUI/settingList/auto/autoPick", typeof(SettingAutoScript), "UpdateAutoPick"),
            ("settingUI/settingList/auto/pickTrang", typeof(SettingAutoScript), "PickTrang"),
            ("settingUI/settingList/auto/pickXanh", typeof(SettingAutoScript), "PickXanh"),
            ("settingUI/settingList/auto/pickTim", typeof(SettingAutoScript), "PickTim"),
            ("settingUI/settingList/auto/pickCam", typeof(SettingAutoScript), "PickCam"),
            ("boxLuckyUI/toggleAnimation", typeof(RuongLuckyScript), "UpdateAnimation"),

            // value changes for the jobs: event editor
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorPanelTitle/titlePanelEditor", typeof(EventMainControllers), "UpdateContentEditorPanel"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTitle/titleEditor", typeof(EventMainControllers), "UpdateRealTimeEdit"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorHuongdan/titleHuongDanEditor", typeof(EventMainControllers), "UpdateReadTimeHuongDanEdit"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorSodiemco/titleSodiemcoEditor", typeof(EventMainControllers), "UpdateButtonTenDiem"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorCanDiem/titleCanDiemEditor", typeof(EventMainControllers), "UpdateButtonCanDiem"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorDoiQua/titleDoiQuaEditor", typeof(EventMainControllers), "UpdateButtonDoiQua"),
            ("EventUI/ListEditorGameObject/forms/gameObjectEditorTenBien/titleTenBienEditor", typeof(EventMainControllers), "UpdateButtonTenBien"),
        };

        // The input fields' end-of-edit handlers, as the scene wired them.
        private static readonly (string path, Type script, string method)[] EndEdits =
        {
            ("settingUI/settingList/auto/inHp", typeof(SettingAutoScript), "UpdateHp"),
            ("settingUI/settingList/auto/inMp", typeof(SettingAutoScript), "UpdateMp"),
            ("settingUI/settingList/FPS/inputFps", typeof(Script.Main.SettingUI.UI.FPS), "ChangeElementInput"),
        };

        // The events that end an animator's state clips (the clips are not in the repo): object, state, clip length, method.
        private static readonly (string path, string state, float length, string method)[] ClipEnds =
        {
            ("parent/taixiu/diceAnimation", "disce", 2f, "StopAnimation"),
        };

        // The pointer entries of EventTriggers (the screen's drag area, the dice cup), as the scene wired them.
        private static readonly (string path, EventTriggerType id, Type script, string method)[] Triggers =
        {
            ("keoManHinh", EventTriggerType.PointerDown, typeof(KeoManHinh), "EventTriggerDown"),
            ("keoManHinh", EventTriggerType.Drag, typeof(KeoManHinh), "Drag"),
            ("keoManHinh", EventTriggerType.PointerUp, typeof(KeoManHinh), "Up"),
            ("parent/taixiu/draDia", EventTriggerType.PointerDown, typeof(Script.Main.MiniGame.TaiXiu.DRAG.DraDia), "OnPointerDown"),
            ("parent/taixiu/draDia", EventTriggerType.Drag, typeof(Script.Main.MiniGame.TaiXiu.DRAG.DraDia), "OnDrag"),
        };

        // Prefabs the game loads from Resources by path: the repo has none, so the blank ones are dressed with their
        // scripts. Their parts are their own, not shared with the scene.
        private static readonly (string path, string part, Type[] scripts)[] Prefabs =
        {
            ("res/clone/spriteSheet", "", new[] { typeof(BoxCollider2D), typeof(SheetPlayer), typeof(PlayerInfoClickShowButton) }),
            ("res/clone/spriteSheet", "body", new Type[0]),
            ("res/clone/spriteSheet", "body/quan", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/ao", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/tay", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/lung", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/dau", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/toc", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/non", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteAnimation", "", new[] { typeof(BoxCollider2D), typeof(PlayerAnimation) }),
            ("res/clone/spriteAnimation", "Body", new[] { typeof(SpriteRenderer) }),
            ("res/clone/caibong", "", new[] { typeof(SpriteRenderer), typeof(CaiBongController) }),
        };

        // Prefabs the game loads from asset bundles by asset name (effects, texts, boats), dressed the same way when
        // first loaded (Placeholder.Dress); they sit on an inactive shelf so that, as assets, their scripts do not wake.
        private static readonly (string name, Type[] scripts)[] BundlePrefabs =
        {
            ("hp", new[] { typeof(Script.Main.SkillScript.TextSkill.HpTextSkill) }),
            ("conghp", new[] { typeof(Script.Main.SkillScript.TextSkill.CongHpTextSkill) }),
            ("congexp", new[] { typeof(Script.Main.SkillScript.TextSkill.CongExpTextSkill) }),
            ("thuyenbuom", new[] { typeof(ThuyenPlayerSea) }),
            ("thuyenmove", new[] { typeof(SpriteRenderer), typeof(ThuyenDataMoveSea) }),
        };
        // The maps' bounds, the "size" box a map prefab holds for the map code to read (its art is missing): map name, size.
        private static readonly (string name, Vector2 size)[] MapSizes = { ("map01", new Vector2(40, 20)) };
        // Fields the prefabs left empty for the code to fill ("Script.field").
        private static readonly string[] LeftEmpty = { "PlayerBase.caiBong" };

        // What the scene put where a field names an abstract engine type.
        private static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
        {
            { typeof(Collider2D), typeof(BoxCollider2D) },
        };

        // Stand-ins of outside parts whose serialized fields the scene filled too.
        private static readonly Type[] Wired = { typeof(Joystick), typeof(CinemachineConfiner2D) };
        // Where the scene's object is named otherwise than the field that points at it ("Script.field").
        private static readonly Dictionary<string, string> SceneNames = new Dictionary<string, string>
        {
            { "ItemPreViewController.demoButton", "Button" },
            { "ItemPreViewController.demoLeft", "demo_left" },
            { "ItemPreViewController.demoCenter", "demo_center" },
            { "SkillPreViewController.demoButton", "Button" },
            { "SkillPreViewController.demoLeft", "demo_left" },
            { "SkillPreViewController.demoCenter", "demo_center" },
            { "KeoManHinh.virtualCamera", "camera" },
            { "InsertToCacheGameObject.FPS", "textFPS" },
            { "RuongLuckyScript.toggle", "toggleAnimation" },
            { "FPS.inputField", "inputFps" },
        };
        // Fields the scene pointed at a piece on the owner's own object ("Script.field").
        private static readonly string[] OnOwner = { "DiceAnimation.animator", "DraDia._rectTransform" };
        // Fields the scene pointed at an object of its own elsewhere, not under the field's owner ("Script.field").
        private static readonly string[] Elsewhere =
        {
            "InsertToCacheGameObject.textQuest", "InsertToCacheGameObject.pingPong", "InsertToCacheGameObject.FPS",
            "InsertToCacheGameObject.Other", "InsertToCacheGameObject.posminiMap",
            "MenuBoxChooseGame.gameObHuongdan", "MenuBoxChooseGame.textHd",
        };

        private const int MaxDepth = 4;
        private static readonly Dictionary<Type, Component> Shared = new Dictionary<Type, Component>();
        private static readonly List<(GameObject go, bool active)> Made = new List<(GameObject, bool)>();
        private static readonly Assembly GameAssembly = typeof(MainController).Assembly;

        /// <summary>Builds the scene, then turns its objects on so Awake and OnEnable run as the scene loads.</summary>
        public static void Build()
        {
            Shared.Clear();
            Made.Clear();
            var scripts = new List<Component>();
            var byPath = new Dictionary<string, GameObject>();
            foreach (var (path, tag, active, types) in Objects)
            {
                int cut = path.LastIndexOf('/');
                // Two groups of jobs may name the same object: it is made once and holds the scripts of both.
                if (!byPath.TryGetValue(path, out var go))
                {
                    go = new GameObject(path.Substring(cut + 1));
                    // Unity runs Awake, and OnEnable, as soon as a component is added to an active
                    // object, which a scene load does not do before every field is restored.
                    // Switching the new object off before any script is added keeps them from
                    // running during AddComponent and while Fill is still working. This matters
                    // because a new GameObject starts active.
                    go.SetActive(false);
                    if (cut >= 0) go.transform.SetParent(byPath[path.Substring(0, cut)].transform, false);
                    if (tag != null) go.tag = tag;
                    // In Unity, adding a RectTransform replaces the object's Transform. Here every
                    // object gets one, not only UI objects. That is why the casts to RectTransform
                    // in Build and Blank hold for anything this class made, including the camera
                    // and the map.
                    go.AddComponent<RectTransform>();
                    byPath[path] = go;
                    Made.Add((go, active));
                }
                foreach (var t in types.Where(t => go.GetComponent(t) == null))
                {
                    var c = go.AddComponent(t);
                    Shared.TryAdd(t, c);
                    scripts.Add(c);
                }
            }
            // Unity's ScrollRect does not look for its content. The scene saved that reference, so
            // here it is taken from a direct child named "content". Transform.Find returns null
            // when there is no such child, so a ScrollRect whose child is named otherwise (as with
            // "grid", whose child is "view") gets null content.
            foreach (var scroll in scripts.OfType<ScrollRect>()) scroll.content = (RectTransform)scroll.transform.Find("content");
            // The scene saved the confiner's bounding shape. Here it is the first
            // PolygonCollider2D found on the confiner's parent or under it, counting inactive
            // objects. For "Main Camera/confiner" that is the collider on its sibling "Main
            // Camera/cameraCollider".
            foreach (var c in scripts.OfType<CinemachineConfiner2D>()) c.m_BoundingShape2D = c.transform.parent.GetComponentInChildren<PolygonCollider2D>(true);
            foreach (var c in scripts) Fill(c, 0, false);
            var parts = new List<Component>();
            foreach (var (path, part, types) in Prefabs)
            {
                var prefab = Resources.Load<GameObject>(path);
                if (part == "")
                {
                    prefab.SetActive(false);
                    prefab.AddComponent<RectTransform>();
                }
                int cut = part.LastIndexOf('/');
                var holder = part == "" ? prefab.transform : Child(cut < 0 ? prefab.transform : prefab.transform.Find(part.Substring(0, cut)), part.Substring(cut + 1));
                parts.AddRange(types.Select(t => holder.gameObject.AddComponent(t)));
            }
            foreach (var c in parts) Fill(c, 0, true);
            var shelf = new GameObject("bundlePrefabs");
            shelf.SetActive(false);
            UnityEngine.Object.DontDestroyOnLoad(shelf);
            Placeholder.Dress = prefab =>
            {
                foreach (var (_, size) in MapSizes.Where(m => m.name == prefab.name))
                {
                    var box = new GameObject("size");
                    box.transform.SetParent(prefab.transform, false);
                    box.AddComponent<BoxCollider2D>().size = size;
                }
                if (BundlePrefabs.All(p => p.name != prefab.name)) return;
                // A bundle asset in Unity never wakes its scripts. Here the prefab is a live
                // object, so the inactive shelf is what keeps it asleep. Unity's Instantiate
                // copies the object's own active flag, not its parent's, and a copy made without a
                // parent is a root. That copy is therefore active and wakes at once.
                prefab.transform.SetParent(shelf.transform, false);
                foreach (var c in BundlePrefabs.First(p => p.name == prefab.name).scripts.Select(prefab.AddComponent).ToList()) Fill(c, 0, true);
            };
            // Saved with the scene, so copies of a template keep them: the control's own script, else its nearest parent's (a
            // row's button), else the scene's; a handler taking an object is given the control's. A GameObject's own method
            // (SetActive) is called on the object the control sits in (a form's close button). A handler written with a value
            // ("SetCuocButton(5)", "SetActive(false)") is given that constant, as the scene saved it.
            UnityEngine.Object Handler(string path, Type script) => script == typeof(GameObject) ? byPath[path].transform.parent.gameObject :
                byPath[path].GetComponentsInParent<Component>(true).FirstOrDefault(script.IsInstanceOfType) ?? Shared[script];
            foreach (var (path, script, method) in Clicks.Concat(ValueChanges))
            {
                var target = Handler(path, script);
                int open = method.IndexOf('(');
                if (open < 0) Event(byPath[path]).StandInAddPersistentCall(target, method, byPath[path]);
                else
                {
                    string name = method.Substring(0, open);
                    var type = target.GetType().GetMethod(name).GetParameters()[0].ParameterType;
                    object value = Convert.ChangeType(method.Substring(open + 1).TrimEnd(')'), type, System.Globalization.CultureInfo.InvariantCulture);
                    Event(byPath[path]).StandInAddPersistentCall(target, name, value);
                }
            }
            foreach (var (path, script, method) in EndEdits)
                byPath[path].GetComponent<TMP_InputField>().onEndEdit.StandInAddPersistentCall(Handler(path, script), method);
            foreach (var (path, state, length, method) in ClipEnds)
                byPath[path].GetComponent<Animator>().StandInAddClipEnd(state, length, method);
            foreach (var (path, id, script, method) in Triggers)
            {
                var entry = new EventTrigger.Entry { eventID = id };
                entry.callback.StandInAddPersistentCall(Handler(path, script), method);
                byPath[path].GetComponent<EventTrigger>().triggers.Add(entry);
            }
            // Setting a child's own flag while its root is still off wakes nothing, because Unity
            // runs Awake and OnEnable only for objects that are active in the hierarchy. So every
            // child's flag is set first. Turning the roots on afterwards wakes each whole tree at
            // once, as a scene load does with all fields already in place. A child whose flag is
            // false stays asleep until the game turns it on.
            foreach (var (go, active) in Made.ToList())
                if (go.transform.parent != null) go.SetActive(active);
            // Roots are switched on in the order they entry Made, so Awake and OnEnable run tree
            // by tree in that order. Roots that Root added during Fill come after all of Objects'
            // roots that were made before them. Unity does not promise such an order between
            // objects of a loaded scene.
            foreach (var (go, active) in Made.ToList())
                if (go.transform.parent == null) go.SetActive(active);
        }

        private static UnityEngine.Events.UnityEventBase Event(GameObject control) =>
            control.GetComponent<Button>()?.onClick ?? control.GetComponent<Slider>()?.onValueChanged ??
            control.GetComponent<Toggle>()?.onValueChanged ?? (UnityEngine.Events.UnityEventBase)control.GetComponent<TMP_Dropdown>()?.onValueChanged ??
            control.GetComponent<TMP_InputField>()?.onValueChanged;

        // Every serialized field still empty gets what the scene would have held: a shared script of the game's
        // own type, or a child object of its own, or a blank asset.
        private static void Fill(Component owner, int depth, bool own)
        {
            // Walking up the base types reaches fields declared by the game's base classes as
            // well. The walk stops at the first engine class, unless that class is listed in
            // Wired. Fields of other engine classes, such as Image, Button or Slider, keep
            // whatever their stubs start with. Unity, by contrast, would have restored those
            // fields from the scene.
            for (var type = owner.GetType(); type != null && (type.Assembly != typeof(GameObject).Assembly || Wired.Contains(type)); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (own && LeftEmpty.Contains(type.Name + "." + f.Name)) continue;
                    // Only a field that is still null gets filled. A value set in the field's
                    // declaration or by a constructor is therefore kept. Unity's deserialization
                    // writes the saved value over such an initializer.
                    if (f.GetValue(owner) == null) f.SetValue(owner, Blank(f.FieldType, f.Name, owner, depth, own));
                    // A list of the scene's objects, started empty by the code: the children of the object of its name.
                    else if (f.GetValue(owner) is List<GameObject> { Count: 0 } objects)
                        objects.AddRange(owner.GetComponentsInChildren<Transform>(true).Where(t => t.name == f.Name.TrimStart('_') && t != owner.transform)
                            .Take(1).SelectMany(t => t.Cast<Transform>()).Select(t => t.gameObject));
                }
            }
        }

        private static object Blank(Type type, string name, Component owner, int depth, bool own)
        {
            if (Concrete.TryGetValue(type, out var concrete)) type = concrete;
            if (OnOwner.Contains(owner.GetType().Name + "." + name)) return owner.GetComponent(type);
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Lists of art were filled in the scene: one blank picture or clip stands for them.
                var list = (IList)Activator.CreateInstance(type);
                var item = type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (item != null && typeof(UnityEngine.Object).IsAssignableFrom(item) && !typeof(Component).IsAssignableFrom(item) && item != typeof(GameObject))
                    list.Add(Blank(item, name, owner, depth, own));
                return list;
            }
            // A template field "demoX" may hold the child the scene named "X" (the name its panel keeps when clearing);
            // a field may also name the object the owner sits in (a menu that lists its siblings), or one elsewhere (Elsewhere).
            var sceneName = SceneNames.TryGetValue(owner.GetType().Name + "." + name, out var n) ? n : name.TrimStart('_');
            var named = owner.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => (t.name == sceneName || "demo" + t.name == name) && t != owner.transform) ??
                (owner.transform.parent != null && owner.transform.parent.name == sceneName && !typeof(Component).IsAssignableFrom(type) ? owner.transform.parent : null) ??
                (Elsewhere.Contains(owner.GetType().Name + "." + name) ? Made.Select(m => m.go.transform).First(t => t.name == sceneName) : null);
            if (type == typeof(GameObject)) return (named ?? Child(owner, name)).gameObject;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return named ?? Child(owner, name);
            if (named != null && typeof(Component).IsAssignableFrom(type)) return named.GetComponent(type) ?? named.gameObject.AddComponent(type);
            // A prefab's part points back at the prefab's own pieces.
            for (var up = owner.transform; own && up != null && typeof(Component).IsAssignableFrom(type); up = up.parent)
                if (up.GetComponent(type) != null) return up.GetComponent(type);
            if (typeof(Component).IsAssignableFrom(type))
            {
                // Once depth reaches MaxDepth, no further components are created. Depth grows by
                // one for each component that Blank creates and fills, so a chain of component
                // fields nested four levels deep is cut off with null there. An abstract component
                // type also gets null, unless Concrete names a type to use in its place.
                if (type.IsAbstract || depth >= MaxDepth) return null;
                if (!own && type.Assembly == GameAssembly && Shared.TryGetValue(type, out var shared)) return shared;
                // The game's own panels stand hidden on objects of their own until the game opens them; parts of a
                // panel are its children.
                var holder = type.Assembly == GameAssembly && !own ? Root(type.Name, false) : Child(owner, name);
                var c = holder.gameObject.AddComponent(type);
                if (type.Assembly == GameAssembly && !own) Shared[type] = c;
                if (c is CinemachineVirtualCamera) c.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
                if (c is ScrollRect scroll) scroll.content = (RectTransform)Child(c, "content");
                Fill(c, depth + 1, own);
                return c;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            // Unity's serializer never leaves a field of a [Serializable] plain class null; it
            // puts an instance there. Here that happens only for the game's own classes that have
            // a public parameterless constructor. Any other type not handled above, such as a
            // dictionary or an interface, is left null.
            if (type.IsClass && type.Assembly == GameAssembly && type.GetCustomAttribute<SerializableAttribute>() != null &&
                type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        private static Transform Child(Component owner, string name)
        {
            var t = Root(name.TrimStart('_'));
            // Root has just appended this object to Made, so the last entry is that one. Removing
            // it keeps Build's activation pass from touching the object, and the child then
            // follows its owner. SetActive(true) sets only the child's own flag. Awake runs only
            // once every parent above it is active, which Build's pass or the game's own SetActive
            // brings about.
            Made.RemoveAt(Made.Count - 1);
            t.SetParent(owner.transform, false);
            t.gameObject.SetActive(true);
            return t;
        }

        // Built inactive, so that no script wakes before the scene's fields are filled; Build turns it on.
        private static Transform Root(string name, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            Made.Add((go, active));
            return go.transform;
        }
    }
}
