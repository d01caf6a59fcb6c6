/*
 * Runs a prize wheel with six reward slots placed around a rotating image. UpdateListSocket stores
 * the wheel definitions, and OpenBox builds one button per wheel and selects one. ClickBtn fills
 * the slots with previews of the rewards. ButtonWheel checks the player's spin item count against
 * _quay and sends a request. CallSocket then starts the spin animation and replaces the cached
 * inventory and currency. _index, the selected wheel, is shared by ClickBtn, GetSoLuong and the
 * request payload.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using UnityEngine;

public class LuckyWheelScriptControllers : MonoBehaviour
{
    /// <summary>
    /// The slots are filled in Awake from the children of imagesLucky, in child order.
    /// </summary>
    [SerializeField] private Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow[] boxItemShowList = new Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow[6];
    [SerializeField] private GameObject imagesLucky;

    [SerializeField] private GameObject btnWheel;
    [SerializeField] private LuckWheelPanelChild luckWheelPanelChild;
    private List<LuckWheelPanelChild> _listLuckWheelPanelChild = new List<LuckWheelPanelChild>();
    private int _index = -1;
    public static LuckyWheelScriptControllers Static;
    private List<LuckyWheelDefine> _listLuckyWheelDefines = new List<LuckyWheelDefine>();

    void Awake()
    {
        luckWheelPanelChild.gameObject.SetActive(false);
        var indexLoop = 0;
        foreach (Transform i in imagesLucky.transform)
        {
            boxItemShowList[indexLoop] = i.GetComponent<Script.Main.BoxUI.hanhtrang.BagItem.BoxItemShow>();
            indexLoop++;
        }
    }

    void ResetZ()
    {
        imagesLucky.transform.rotation = Quaternion.Euler(0, 0, 0);
        foreach (var i in boxItemShowList)
        {
            var index = 0;
            i.transform.rotation = Quaternion.Euler(0, 0, index);
        }
    }

    void WhileNow(int re = 0)
    {
        // Worked example: re=2 becomes -2, so z = -120 plus a value from Function.RandomInt(-10,
        // 10), say 5, giving -115. With 3 turns, b = 1080 - 115 = 965, and the wheel rotates to
        // -965 degrees over 1 to 5 seconds. Each step of 60 degrees is one of the six slots.
        re *= -1;
        float z = re * 60 + Function.RandomInt(-10, 10);
        float b = 360 * Function.RandomInt(2, 10) + z;
        imagesLucky.transform.DORotate(new Vector3(0, 0f, -b), Function.RandomFloat(1f, 5f), RotateMode.FastBeyond360)
            .SetEase(Ease.OutExpo)
            .OnUpdate(() =>
            {
                // Each slot's world rotation is set back to zero on every tween frame, so the
                // items stay upright while their parent spins.
                foreach (var box in boxItemShowList)
                {
                    var game = (MonoBehaviour)box;
                    var value = game.transform.localEulerAngles.z;
                    value = 0f;
                    game.transform.rotation = Quaternion.Euler(0, 0, value);
                }
            })
            .OnComplete(() => { btnWheel.SetActive(true); });
    }

    public void CloseT()
    {
        gameObject.SetActive(false);
        foreach (var button in _listLuckWheelPanelChild)
        {
            Destroy(button.gameObject);
        }

        _listLuckWheelPanelChild.Clear();
    }

    public void UpdateListSocket(List<LuckyWheelDefine> list)
    {
        _listLuckyWheelDefines.Clear();
        _listLuckyWheelDefines = list;
    }

    public LuckyWheelDefine GetData(int k)
    {
        return _listLuckyWheelDefines[k];
    }

    public void OpenBox(string idItem = "")
    {
        // Calling CloseT first destroys the old buttons, so reopening never duplicates them.
        CloseT();
        gameObject.SetActive(true);
        _index = -1;
        foreach (var item in _listLuckyWheelDefines)
        {
            var button = Instantiate(luckWheelPanelChild, luckWheelPanelChild.transform.parent);
            button.gameObject.SetActive(true);
            button.UpdateName(item.name);
            button.UpdateIndex(_listLuckWheelPanelChild.Count);
            _listLuckWheelPanelChild.Add(button);
            // Only the first wheel whose item matches idItem is selected; if nothing matches a
            // non-empty idItem, no wheel is selected.
            if (idItem == item.item && _index == -1)
            {
                _index = _listLuckWheelPanelChild.Count - 1;
                ClickBtn(_index);
            }
        }

        UpdateQuantity();
        // An empty idItem falls back to the first wheel once all the buttons exist.
        if (_listLuckyWheelDefines.Count > 0 && idItem == "")
        {
            ClickBtn(0);
        }
    }

    void UpdateQuantity()
    {
        foreach (var t in _listLuckWheelPanelChild)
        {
            t.UpdateSoLuong();
        }
    }

    public void ClickBtn(int index)
    {
        if (_index >= 0 && _index < _listLuckWheelPanelChild.Count)
        {
            _listLuckWheelPanelChild[_index].Active(false);
        }

        _index = index;
        _listLuckWheelPanelChild[_index].Active(true);
        var def = GetData(_index);
        int count = -1;
        foreach (var item in def.list)
        {
            // count keeps each entry aligned with its slot, and it advances even when the item
            // lookup fails and leaves that slot unchanged.
            count++;
            string key = item[0].ToString();
            // For "trangbi" items this number is a count of days, so 7 gives an hsd of now + 7 ×
            // 86400000 = now + 604800000 ms, and 0 or less gives an hsd of 0. For other items it
            // is the quantity, and timeEnd becomes -1, which skips UpdateHSD.
            int soNgay = int.Parse(item[1].ToString());
            // bỏ vào xem trước
            JObject itemClone = Cache.GetItem(key);
            if (itemClone != null)
            {
                JObject clone = new JObject();
                clone.Add("id", key);
                clone.Add("item", key);
                long timeEnd = (Function.DateNow() + (soNgay * 86400000L));
                if (Cover.String(itemClone["type"]) == "trangbi")
                {
                    if (soNgay <= 0)
                    {
                        clone.Add("hsd", 0);
                    }
                    else
                    {
                        clone.Add("hsd", timeEnd);
                    }

                    clone.Add("phamchat", itemClone["phamchat"]);
                }
                else
                {
                    clone.Add("soluong", soNgay);
                    timeEnd = -1;
                }

                
                boxItemShowList[count].View(clone);

                if (timeEnd != -1)
                {
                    boxItemShowList[count].UpdateHSD();
                }
            }
        }

        // The wheel and the slots are returned to zero rotation so that the next spin starts from
        // a known angle.
        ResetZ();
        btnWheel.SetActive(true);
    }

    /// <summary>
    /// The spin count is 1 or 10, toggled by Click10Lan, and it is both checked against the owned
    /// items and sent with the request.
    /// </summary>
    private byte _quay = 1;

    public void Click10Lan()
    {
        if (_quay == 1)
        {
            _quay = 10;
        }
        else
        {
            _quay = 1;
        }
    }

    public int GetSoLuong()
    {
        if (Cache.My == null)
        {
            return 0;
        }

        var def = Static.GetData(_index);
        string idItem = def.item;

        // The count comes from the first inventory entry whose item matches the wheel's item and
        // whose active value is "hanhtrang".
        var clone = Cache.My.My.ruong.data.Find(e =>
            Cover.String(e["item"]) == idItem && Cover.String(e["active"]) == "hanhtrang");
        if (clone != null)
        {
            return Cover.Int(clone["soluong"], 0);
        }

        return 0;
    }

    public void CallSocket(JArray t)
    {
        if (Cache.My == null) return;
        // The first integer of t[0] is the slot offset that WhileNow turns into the stopping
        // angle; t[2] and t[3] replace the cached inventory and currency.
        List<int> key = t[0].ToObject<List<int>>();
        WhileNow(key[0]);
        Cache.My.My.ruong = t[2].ToObject<UsersRuongClass>();
        Cache.My.My.tien = t[3].ToObject<UsersTienClas>();
        UpdateQuantity();
        CallUI.CloseNotice();
    }

    public void ButtonWheel()
    {
        // When too few items are owned, the notice fills "{0}" with the item's translated name, or
        // with the raw id if the item is unknown, and "{1}" with the spin count.
        if (GetSoLuong() < _quay)
        {
            string tr = Msg.Sub("GetSoLuong");
            // get idItem
            string idItem = Static.GetData(_index).item;
            JObject itemClonbe = Cache.GetItem(idItem);
            if (itemClonbe == null)
            {
                tr = tr.Replace("{0}", idItem);
            }
            else
            {
                tr = tr.Replace("{0}", Msg.Sub(Cover.String(itemClonbe["name"])));
            }

            tr = tr.Replace("{1}", _quay.ToString());
            CallUI.Notice(tr, true);
            return;
        }

        CallUI.Wait();
        btnWheel.SetActive(false);
        // The payload is 1, the spin count and the selected wheel index.
        Socket.Send(
            "-31",
            new JArray
            {
                1,
                _quay,
                _index
            }
        );
    }
}
