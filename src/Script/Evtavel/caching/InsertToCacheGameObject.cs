/*
 * A scene component that copies inspector-assigned references into static slots so other code can
 * reach them without a scene search. Insert writes each serialized field either into the matching
 * type's static Instance or Static member or into a CacheGameObject field. It hides the Other
 * text, then destroys its own GameObject and finally calls Setting.UpdateEvent. Insert is public
 * and is not called here, so the caller decides when these slots get filled. Any code that reads
 * them must run after that call.
 */
using Script.Main.BoxUI.hanhtrang;
using Script.Main.BoxUI.NangCap;
using Script.Main.BoxUI.Shop;
using TMPro;
using UnityEngine;

namespace Script.Evtavel.caching
{
    /// <summary>
    /// Each serialized field must be wired in the inspector; an unassigned one is copied into its
    /// slot as an empty reference.
    /// </summary>
    public class InsertToCacheGameObject : MonoBehaviour
    {
        [SerializeField] private PanelLoadImages panelLoadImages;
        [SerializeField] private MenuAutoAttackController menuAutoAttackController;
        [SerializeField] private RightUIGroup rightUIGroup;
        [SerializeField] private NangCapControllers nangCapControllers;
        [SerializeField] private GhepVatPham ghepVatPham;
        [SerializeField] private SmsListControllers smsListControllers;
        [SerializeField] private SmsReadMessageControllers smsReadMessageControllers;
        [SerializeField] private ChatWorldControllers chatWorldControllers;
        [SerializeField] private NoticeBottom noticeBottom;
        [SerializeField] private FriendsControllers friendsControllers;
        [SerializeField] private ClanCreateBox clanCreateBox;
        [SerializeField] private ClanListClanControllers clanListClanControllers;
        [SerializeField] private GameObject demoItem;
        [SerializeField] private ClanIndexPanelControllers clanIndexPanelControllers;
        [SerializeField] private ClanIndexMenbersPanelControllers clanIndexMenbersPanelControllers;
        [SerializeField] private ClanIndexMenberXinControllers clanIndexMenberXinControllers;
        [SerializeField] private SmsShowNewData smsShowNewData;
        [SerializeField] private LearnSkillControllers learnSkillControllers;
        [SerializeField] private SettingUIZone settingUiZone;
        [SerializeField] private GroupPlayers groupPlayers;
        [SerializeField] private ShopShopControllers shopShopControllers;
        [SerializeField] private BagShopController bagShopController;
        [SerializeField] private BagController bagController;
        [SerializeField] private NoticeZone noticeZone;
        [SerializeField] private RuongLuckyScript ruongLuckyScript;
        [SerializeField] private TextMeshProUGUI pingPong;
        [SerializeField] private TextMeshProUGUI textQuest;
        [SerializeField] private PvpInputUI pvpInputUi;
        [SerializeField] private NapTheInput napTheInput;
        [SerializeField] private GiftCodeAdminControllers giftCodeAdminControllers;
        [SerializeField] private EventMainControllers eventMainControllers;
        [SerializeField] private TaiXiuGameControllers _taiXiuGameControllers;
        [SerializeField] private LuckyWheelScriptControllers luckyWheelScriptControllers;
        [SerializeField] private TextMeshProUGUI FPS;
        [SerializeField] private TextMeshProUGUI Other;
        [SerializeField] private TextMeshProUGUI posminiMap;

        public void Insert()
        {
            CacheGameObject.PosMiniMap = posminiMap;
            CacheGameObject.FPS = FPS;
            CacheGameObject.Other = Other;
            // Depends on Other being assigned, and runs before any controller slot is filled, so
            // an unassigned Other stops Insert here with the rest left unset.
            CacheGameObject.Other.gameObject.SetActive(false);

            // Controllers and panels are published under either an Instance or a Static member,
            // each chosen by its own type.
            PanelLoadImages.Static = panelLoadImages;
            MenuAutoAttackController.Instance = menuAutoAttackController;
            RightUIGroup.Static = rightUIGroup;
            LuckyWheelScriptControllers.Static = luckyWheelScriptControllers;
            TaiXiuGameControllers.Static = _taiXiuGameControllers;
            EventMainControllers.Static = eventMainControllers;
            GiftCodeAdminControllers.Static = giftCodeAdminControllers;
            NapTheInput.Instance = napTheInput;
            PvpInputUI.Static = pvpInputUi;
            CacheGameObject.Question = textQuest;
            CacheGameObject.PingPong = pingPong;
            NoticeZone.Instance = noticeZone;
            BagController.Instance = bagController;
            BagShopController.Instance = bagShopController;
            ShopShopControllers.Instance = shopShopControllers;
            LearnSkillControllers.Instance = learnSkillControllers;
            // A plain GameObject, unlike the other cached entries, which are components or text
            // fields.
            CacheGameObject.DemoItem = demoItem;
            CacheGameObject.NangCapControllers = nangCapControllers;
            CacheGameObject.GhepVatPham = ghepVatPham;
            SmsListControllers.Instance = smsListControllers;
            SmsReadMessageControllers.Instance = smsReadMessageControllers;
            ChatWorldControllers.Instance = chatWorldControllers;
            NoticeBottom.Instance = noticeBottom;
            FriendsControllers.Instance = friendsControllers;
            ClanCreateBox.Instance = clanCreateBox;
            ClanListClanControllers.Instance = clanListClanControllers;
            ClanIndexPanelControllers.Instance = clanIndexPanelControllers;
            ClanIndexMenbersPanelControllers.Instance = clanIndexMenbersPanelControllers;
            ClanIndexMenberXinControllers.Instance = clanIndexMenberXinControllers;
            SmsShowNewData.Static = smsShowNewData;
            SettingUIZone.Static = settingUiZone;
            GroupPlayers.Instance = groupPlayers;
            RuongLuckyScript.Instance = ruongLuckyScript;

            // Unity defers Destroy to the end of the frame, so the call below still runs. Destroy
            // also takes children with it, so the published references stay usable only if their
            // targets are not children of this object.
            Destroy(gameObject);
            // Comes last, after every slot above is filled, so whatever it triggers can read them.
            Setting.UpdateEvent();
        }
    }
}
