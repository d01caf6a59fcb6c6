/*
 * Finds scene objects and stores them, or their components, in static fields so other code can
 * reach controllers without searching the scene again. InsertAll runs the lookups in a fixed
 * order. First, each Update method finds a named object through CallUI and stores its component,
 * leaving the field as it was when the object is not found. Next, two hidden template objects are
 * created from Resources and the tagged layer objects and the map's CullingMap are fetched. Last,
 * the input controller is stored and an InsertToCacheGameObject component is asked to Insert.
 * Because the fields are static, they keep the last stored value until InsertAll runs again.
 */
using Script.Evtavel.caching;
using Script.Evtavel;
using Script.Main.BoxUI.NangCap;
using Script.Main.BoxUI.Preview;
using Script.Main.BoxUI;
using Script.Main.InputUI;
using Script.Main.Loading;
using Script.Main.MapGame;
using Script.Main.Player;
using Script.Main.Screen;
using Script.Main.SettingUI;
using Script.Main;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Tilemaps;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CacheGameObject: MonoBehaviour
{
    public static Dictionary<string, PlayerBase> Players = new Dictionary<string, PlayerBase>();
    public static LoadingUI LoadingUI = null;
    public static NoticeBar NoticeBar = null;
    public static NoticeUI NoticeUI = null;
    public static MapGameController MapGameController = null;
    public static BoxUiController BoxUiController = null;
    public static ItemPreViewController ItemPreViewController = null;
    public static BoxPreViewItemController Preview = null;
    public static SkillPreViewController SkillPreViewController = null;
    public static MenuBoxUI MenuBoxUI = null;
    public static CameraBackground CameraBackground = null;
    public static SettingController SettingController = null;
    public static List<Collider2D> ListCamDi = new List<Collider2D>();
    public static List<Collider2D> ListDat = new List<Collider2D>();
    public static TilemapCollider2D MapBlock = null;
    public static TilemapCollider2D MapDat = null;
    public static TilemapCollider2D MapBlockUp = null;
    public static GameObject SpriteSheet = null;
    public static GameObject SpriteAnimation = null;
    public static GameObject LopNhanVat = null;
    public static GameObject LopChuaKiNang = null;
    public static InputUIController InputUIController = null;
    public static CullingMap CullingMap = null;
    public static NangCapControllers NangCapControllers = null;
    public static GhepVatPham GhepVatPham = null;
    public static GameObject DemoItem = null;
    public static TextMeshProUGUI PingPong = null;
    public static TextMeshProUGUI Question = null;
    public static TextMeshProUGUI FPS = null;
    public static TextMeshProUGUI Other = null;
    public static TextMeshProUGUI PosMiniMap = null;

    /// <summary>
    /// InsertToCacheGameObject runs after every field above it has been assigned. Each call
    /// instantiates a fresh pair of template objects and overwrites the two references.
    /// </summary>
    public static void InsertAll()
    {
        UpdateLoadingUI();
        UpdateNoticeBar();
        UpdateNotice();
        UpdateMapGameController();
        UpdateBoxGameController();
        UpdateCreatePreviewSkill();
        UpdateCreatePreviewViewSkill();
        UpdateMenuBoxUI();
        UpdateCameraBackground();
        UpdateSettingController();

        CreateSpriteAnimationAndSheet();
        CreateByListObjectInGame();
        WhereInputForm();
        InsertToCacheGameObject();
        CallAndFindBoxMenuFromTag();
    }

    static void CallAndFindBoxMenuFromTag()
    {
       
    }

    /// <summary>
    /// Calls Insert only when an object named InsertToCache exists and carries an
    /// InsertToCacheGameObject. Otherwise it does nothing.
    /// </summary>
    static void InsertToCacheGameObject()
    {
        var insertObject = FindObjectByName("InsertToCache");
        if (insertObject)
        {
            var cache = insertObject.GetComponent<InsertToCacheGameObject>();
            if (cache)
            {
                cache.Insert();
            }
        }
    }

    /// <summary>
    /// Unlike the name lookups, these assume the tagged objects exist. If CallUI.FindObjectByTag
    /// returns null for "map", the GetComponent call throws.
    /// </summary>
    static void CreateByListObjectInGame()
    {
        LopNhanVat = FindObjectByTag("lopnhanvat");
        LopChuaKiNang = FindObjectByTag("lopskill");
        CullingMap = FindObjectByTag("map").GetComponent<CullingMap>();
    }

    static void WhereInputForm()
    {
        GameObject input = FindObjectByName("inputUI");
        if (input)
        {
            var inputc = input.GetComponent<InputUIController>();
            if (inputc)
            {
                InputUIController = inputc;
            }
        }
    }

    /// <summary>
    /// Instantiates both template prefabs, deactivates them and hides them in the Hierarchy window.
    /// A missing prefab path gives Instantiate a null and throws.
    /// </summary>
    static void CreateSpriteAnimationAndSheet()
    {
        SpriteSheet = Instantiate(Resources.Load<GameObject>("res/clone/spriteSheet"));
        SpriteAnimation = Instantiate(Resources.Load<GameObject>("res/clone/spriteAnimation"));
        SpriteSheet.SetActive(false);
        SpriteAnimation.SetActive(false);
        DontShow(SpriteSheet);
        DontShow(SpriteAnimation);
    }

    static void UpdateSettingController()
    {
        GameObject val = FindObjectByName("settingUI");
        if (val)
        {
            SettingController = val.GetComponent<SettingController>();
        }
    }

    /// <summary>
    /// HideInHierarchy only hides the object from the editor's Hierarchy window, not from the
    /// scene.
    /// </summary>
    public static void DontShow(GameObject t)
    {
        t.hideFlags = HideFlags.HideInHierarchy;
    }

    /// <summary>
    /// Assigning None clears every hide flag, not only HideInHierarchy.
    /// </summary>
    public static void Show(GameObject t)
    {
        t.hideFlags = HideFlags.None;
    }

    static void UpdateCameraBackground()
    {
        GameObject backgroundGame = FindObjectByName("background_game");
        if (backgroundGame)
        {
            CameraBackground = backgroundGame.GetComponent<CameraBackground>();
        }
    }

    static void UpdateMenuBoxUI()
    {
        GameObject menu = FindObjectByName("menuUI");
        if (menu)
        {
            MenuBoxUI = menu.GetComponent<MenuBoxUI>();
        }
    }

    /// <summary>
    /// Both preview lookups assign Preview from the same object, and the skillPreview child must
    /// exist. transform.Find returns null for a missing child, and reading .gameObject on it then
    /// throws.
    /// </summary>
    static void UpdateCreatePreviewViewSkill()
    {
        GameObject val = FindObjectByName("preview");
        if (val)
        {
            Preview = val.GetComponent<BoxPreViewItemController>();
            GameObject itemPreview = val.transform.Find("skillPreview").gameObject;
            if (itemPreview)
            {
                SkillPreViewController = itemPreview.GetComponent<SkillPreViewController>();
            }
        }
    }

    /// <summary>
    /// Stores the item preview controller from the ItemPreview child under the shared preview
    /// object. The child must exist, as in UpdateCreatePreviewViewSkill.
    /// </summary>
    static void UpdateCreatePreviewSkill()
    {
        GameObject val = FindObjectByName("preview");
        if (val)
        {
            Preview = val.GetComponent<BoxPreViewItemController>();
            GameObject itemPreview = val.transform.Find("ItemPreview").gameObject;
            if (itemPreview)
            {
                ItemPreViewController = itemPreview.GetComponent<ItemPreViewController>();
            }
        }
    }

    static void UpdateBoxGameController()
    {
        GameObject BoxUI = FindObjectByName("BoxUI");
        if (BoxUI)
        {
            BoxUiController = BoxUI.GetComponent<BoxUiController>();
        }
    }

    static void UpdateMapGameController()
    {
        GameObject game = FindObjectByName("Game");
        if (game)
        {
            MapGameController = game.GetComponent<MapGameController>();
        }
    }

    static void UpdateNotice()
    {
        GameObject ui = FindObjectByName("noticeUI");
        if (ui)
        {
            NoticeUI = ui.GetComponent<NoticeUI>();
        }
    }

    /// <summary>
    /// Assigns only when the LoadingUI component is present, so an earlier value survives a failed
    /// lookup.
    /// </summary>
    static void UpdateLoadingUI()
    {
        GameObject input = CallUI.FindObjectByName("LoadingUI");
        if (input)
        {
            var inputc = input.GetComponent<LoadingUI>();
            if (inputc)
            {
                LoadingUI = inputc;
            }
        }
    }

    static void UpdateNoticeBar()
    {
        GameObject input = CallUI.FindObjectByName("NoticeRun");
        if (input)
        {
            NoticeBar = input.GetComponent<NoticeBar>();
        }
    }

    /// <summary>
    /// Both wrappers forward to CallUI, so every lookup in this class goes through one place.
    /// </summary>
    static GameObject? FindObjectByName(string namePath)
    {
        return CallUI.FindObjectByName(namePath);
    }

    static GameObject? FindObjectByTag(string namePath)
    {
        return CallUI.FindObjectByTag(namePath);
    }

}
