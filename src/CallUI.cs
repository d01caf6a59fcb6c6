using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script;
using Script.Main;
using Script.Main.BoxUI;
using Script.Main.BoxUI.Preview;
using Script.Main.Player;
using Script.Main.SettingUI;
using Script.Evtavel.JSON;
using UnityEngine;

public static class CallUI
{
    public static void Debug(string text)
    {
        UnityEngine.Debug.Log(text);
    }

    public static bool UI(string name)
    {
        return Cache.UI.ContainsKey(name) && Cache.UI[name];
    }

    public static void UI(string name, bool status = false)
    {
        if (Cache.UI.ContainsKey(name))
        {
            Cache.UI[name] = status;
            return;
        }
        Cache.UI.Add(name, status);
    }

    public static GameObject[] FindAllObjectByTag(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);

    }


    public static GameObject FindObjectByTag(string tag)
    {
        GameObject objTag = GameObject.FindWithTag(tag);
        if (objTag == null)
        {
            objTag = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(obj => obj.CompareTag(tag));
        }
        return objTag;

    }

    public static GameObject FindObjectByName(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            Transform[] allTransforms = Resources.FindObjectsOfTypeAll<Transform>()
                .Where(obj => obj.hideFlags == HideFlags.None).ToArray();

            for (int i = 0; i < allTransforms.Length; i++)
            {
                if (allTransforms[i].name == name)
                {
                    obj = allTransforms[i].gameObject;
                    break;
                }
            }
        }
        
        return obj;
    }

    public static bool IsActive(string gameID)
    {
        GameObject t = FindObjectByName(gameID);
        return t && t.activeSelf;
    }


    public static void Send(string name, string data)
    {
        Socket.Send(name, data);
    }

    public static void UpdateTextLoading(string text)
    {
        if (CacheGameObject.LoadingUI)
        {
            CacheGameObject.LoadingUI.gameObject.SetActive(true);
            CacheGameObject.LoadingUI.UpdateText(text);
            CallUI.UI("LoadingUI",true);
        }
    }

    public static void UpdateBarLoading(float value)
    {
        if (CacheGameObject.LoadingUI)
        {
            CacheGameObject.LoadingUI.gameObject.SetActive(true);
            CacheGameObject.LoadingUI.UpdateBar(value);
            CallUI.UI("LoadingUI", true);
            
        }
    }

    public static void OffLoading(bool isOff = true)
    {
        if (CacheGameObject.LoadingUI)
        {
            CacheGameObject.LoadingUI.gameObject.SetActive(!isOff);
            CallUI.UI("LoadingUI", false);
        }
    }

    public static void ActiveUI(string name, bool active = true)
    {
        GameObject obj = FindObjectByName(name);

        if (obj)
        {
            obj.SetActive(active);
            UI(name, active);
        }
    }

    public static void NoticeBar(string text)
    {
        if (CacheGameObject.NoticeBar)
        {
            CacheGameObject.NoticeBar.Run(text);
        }
    }

    public static void Notice(string msg, bool active = true)
    {
        if (CacheGameObject.NoticeUI)
        {
            CallUI.UI("noticeUI", true);
            CacheGameObject.NoticeUI.UpdateText(msg, active);
        }
    }

    public static void Notice(string msg, Action button1Data, string namebtn1,  Action button2data,
        string namebtn2 = "")
    {
        if (CacheGameObject.NoticeUI)
        {
            CallUI.UI("noticeUI", true);
            CacheGameObject.NoticeUI.UpdateText(msg, button1Data, namebtn1, button2data, namebtn2);
        }
    }
    
    public static void Notice(string msg, Action button1Data, string namebtn1 = null,  Action button2data = null)
    {
        if (CacheGameObject.NoticeUI)
        {
            CallUI.UI("noticeUI", true);
            CacheGameObject.NoticeUI.UpdateText(msg, button1Data, namebtn1, button2data, null);
        }
    }

    public static void CloseNotice()
    {
        if (CacheGameObject.NoticeUI)
        {
            CallUI.UI("noticeUI",false);
            CacheGameObject.NoticeUI.gameObject.SetActive(false);
        }
    }
    public static void Wait()
    {
        CallUI.Notice(Msg.Sub("await"),false);
    }

    [CanBeNull]
    public static PlayerBase GetPlayer([CanBeNull] string id = null)
    {
        if (id == null)
        {
            id = Cache.Id;
        }

        if (id == null)
        {
            return null;
        }

        if (id == Cache.Id)
        {
            return Cache.My;
        }

        if (CacheGameObject.Players.ContainsKey(id))
        {
            return CacheGameObject.Players[id];
        }

        return null;
    }

    public static bool CheckHavePlayer(string id)
    {
        return CacheGameObject.Players.ContainsKey(id);
    }

    public static void DelPlayer(string id)
    {
        PlayerBase s = GetPlayer(id);
        if (s)
        {
            UnityEngine.Object.Destroy(s.gameObject);
        }

        if (CacheGameObject.Players.ContainsKey(id))
        {
            CacheGameObject.Players.Remove(id);
        }
    }

    [CanBeNull]
    public static PlayerBase GetMy([CanBeNull] string id = null)
    {
        return GetPlayer(id);
    }

    public static PlayerBase CreatePlayer(UsersClass my)
    {
        PlayerBase t = GetPlayer(my.id);
        if (t == null)
        {
            if (my.id != Cache.Id)
            {
                Cache.PlayerID += 10;
                my.PlayerID = Cache.PlayerID;
            }

            string nameFind = "player_" + my.id;
            if (my.type == "player" || my.type == "mob")
            {
                nameFind = my.id;
            }

            GameObject copyToDelete = Find.ByName(CacheGameObject.LopNhanVat, nameFind);
            if (copyToDelete)
            {
                UnityEngine.Object.Destroy(copyToDelete.gameObject);
            }

            if (GroupPlayers.Instance.HaveInGroup(my.id))
            {
                GroupPlayers.Instance.UpdateShowBar(my.id, true);
            }

            GameObject objCreate;
            if (my.img == "only")
            {
                objCreate = CacheGameObject.SpriteAnimation;
            }
            else
            {
                objCreate = CacheGameObject.SpriteSheet;
            }

            GameObject copy = UnityEngine.Object.Instantiate(objCreate);
            CacheGameObject.Show(copy);

            t = copy.GetComponent<PlayerBase>();
            copy.gameObject.SetActive(true);
            t.name = nameFind;
            t.transform.SetParent(CacheGameObject.LopNhanVat.transform);
            CacheGameObject.Players[my.id] = t;
            t.UpdateMy(my);
            if (my.type == "player")
            {
                t.AddSocketMove();
            }
        }
        else
        {
            t.UpdateMy(my);
        }

        return t;
    }

    public static void Goto(string id, [CanBeNull] string zone = null, float? x = null, float? y = null)
    {
        const string detail = "-2";
        ArrayList obj = new ArrayList();
        obj.Add(1);
        object[] outData = { id, zone, x, y };
        obj.Add(outData);
        string messageToSend = JsonConvert.SerializeObject(obj);
        Send(detail, messageToSend);
    }

    public static void LoadMap(string name, MapClass dataMap = null, JObject listData = null)
    {
        if (!CacheGameObject.MapGameController)
        {
            return;
        }

        CacheGameObject.MapGameController.LoadMap(name, dataMap, listData);
    }


    public static void CreateClip(string nameClip, List<Sprite> sprites, float speed = 0.1f, bool loop = true)
    {
        AnimationClipScript.Create(nameClip, sprites, speed, loop);
    }

    public static void OpenBox(string name, string tab, string dataString = "")
    {
        if (CacheGameObject.BoxUiController)
        {
            CallUI.UI("boxUI",true);
            CacheGameObject.BoxUiController.OpenMenu(name, tab, dataString);
        }
    }

    public static void CloseBox()
    {
        if (CacheGameObject.BoxUiController)
        {
            CacheGameObject.BoxUiController.Close();
        }
    }

    public static ItemPreViewController OpenPreviewItem()
    {
        if (CacheGameObject.ItemPreViewController)
        {
            CacheGameObject.Preview.gameObject.SetActive(true);
            CallUI.UI("preview", true);
            CacheGameObject.ItemPreViewController.gameObject.SetActive(true);
            return CacheGameObject.ItemPreViewController;
        }

        return null;
    }

    public static SkillPreViewController OpenPreviewSkill()
    {
        if (CacheGameObject.SkillPreViewController)
        {
            CallUI.UI("preview", true);
            CacheGameObject.Preview.gameObject.SetActive(true);
            CacheGameObject.SkillPreViewController.gameObject.SetActive(true);
            return CacheGameObject.SkillPreViewController;
        }

        return null;
    }

    public static void ClosePreView()
    {
        if (CacheGameObject.Preview)
        {
            CacheGameObject.Preview.Close();
        }
    }
    
    

    public static void OpenMenu(string name, List<ArrayList> data = null)
    {
        if (CacheGameObject.MenuBoxUI)
        {
            CacheGameObject.MenuBoxUI.Open(name,data);
        }
    }
    public static void CloseMenu()
    {
        if (CacheGameObject.MenuBoxUI)
        {
            CacheGameObject.MenuBoxUI.Close();
        }
    }

    public static CameraBackground GetBackGround()
    {
        if (CacheGameObject.CameraBackground)
        {
            return CacheGameObject.CameraBackground;
        }

        return null;
    }

    public static void DeleteChild(GameObject data)
    {
        foreach (Transform child in data.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static void ResetObjectPlayer()
    {
        foreach (KeyValuePair<string, PlayerBase> p in CacheGameObject.Players)
        {
            if (p.Value == null)
            {
                continue;
            }

            UnityEngine.Object.Destroy(p.Value.gameObject);
        }

        CacheGameObject.Players.Clear();
        SkillCaching.DeleteAllFromCache();

        PlayerBase p1 = Cache.My;

        if (p1 != null)
        {
            p1.ResetDie();
            p1.KietSuc();
        }
    }

    public static void DangKyTaiKhoan()
    {
        GameObject objCallUI = FindObjectByName("RegUI");
        if (objCallUI)
        {
            objCallUI.GetComponent<Script.Main.Guest.DangKyTaiKhoan>().Open();
        }
    }

    public static void Setting(string nameUI)
    {
        if (CacheGameObject.SettingController)
        {
            CacheGameObject.SettingController.Open(nameUI);
        }
    }


    public static void Setting(string nameUI, JArray t)
    {
        if (CacheGameObject.SettingController)
        {
            CacheGameObject.SettingController.Open(nameUI, t);
        }
    }

    public static void CloseSetting()
    {
        if (CacheGameObject.SettingController)
        {
            CacheGameObject.SettingController.Close();
        }
    }

    public static bool IsMobile()
    {
#if UNITY_EDITOR
        return false;
#endif
        if (Application.isMobilePlatform)
        {
            return true;
        }

        return false;
    }

    public static void OpenInput(string nameInput, object data)
    {
        CacheGameObject.InputUIController.Open(nameInput, data);
    }

    public static void OpenInput(string nameInput)
    {
        CacheGameObject.InputUIController.Open(nameInput);
    }

    public static void CloseInput()
    {
        CacheGameObject.InputUIController.Close();
    }
}
