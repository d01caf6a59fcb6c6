/*
 * Drives the RenLuyen training screen. It shows one row per Cache.RenLuyen entry with the player's
 * current value for that stat, plus buttons that spend 1, 10, 100 or 1000 points on the selected
 * row. RenLuyenBoxMenu owns the rows and buttons, tracks which ones are selected, and is reached
 * through its static Instance; buttons read row data through Instance.GetList, so rows must exist
 * before buttons refresh. A press checks cost and cap locally and sends a RenLuyenAdd message. The
 * reply arrives in UpdateFromSocket, which replaces the player info and refreshes the view.
 */
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main.BoxUI;
using Script.Main.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade button that holds the selected row index and its point count. It shows cost and
/// gain, hides itself when the player cannot afford the cost, and sends the request when clicked.
/// </summary>
public class RenLuyenChildButtonUpController : MonoBehaviour
{
    [SerializeField] private GameObject active;
    [SerializeField] private TextMeshProUGUI title;
    sbyte _index = -1;
    /// <summary>
    /// Set once in RenLuyenBoxMenu.Awake to 1, 10, 100 or 1000.
    /// </summary>
    short _point = 1;
    public void UpdatePoint(short point)
    {
        _point = point;
    }

    /// <summary>
    /// Called from UpdateFoot whenever the row changes or data refreshes, so the title and
    /// visibility always match the selected row.
    /// </summary>
    public void UpdateIndex(sbyte index)
    {
        _index = index;
        UpdateTitle();
    }

    long DiemRenLuyenCo()
    {
        return MyAction.DiemRenLuyen();
    }
    
    long DiemRenLuyenCan()
    {
        return GetData().KetQua(_point).Can;
    }

    long ChiSoHienTai()
    {
        return GetData().GetValueSet();
    }

    long ChiSoCongToiDa()
    {
        return GetData().GetUpMax();
    }
    
    /// <summary>
    /// Stops at the first failed check and shows a notice for it: cost or gain not positive, too
    /// few points, or a result above the cap. Example: value 95, gain 10 and cap 100 give 105 &gt;
    /// 100, so rl_up_max is shown and nothing is sent. The view changes only when the server reply
    /// reaches UpdateFromSocket.
    /// </summary>
    public void BtnClick()
    {
        var data = GetData().KetQua(_point);
        if (data.Can <= 0)
        {
            K("rl_up_err");
            return; 
        }

        if (data.Nhan <= 0)
        {
            K("rl_up_err");
            return;
        }

        if (data.Can > DiemRenLuyenCo())
        {
            K("rl_up_lowXP");
            return; // ko du XP
        }

        if (ChiSoHienTai() + data.Nhan > ChiSoCongToiDa())
        {
            K("rl_up_max");
            return; // dat chi so toi da;
        }
        

        Socket.Send("-1", new JArray
        {
           (int) ClientSendToServer.RenLuyenAdd,
           _index,
           _point
        });
        
    }

    void K(string k)
    {
        CallUI.Notice(Msg.Sub(k), active: true);
    }

    /// <summary>
    /// Needs Instance set and the rows already built.
    /// </summary>
    RenLuyenChildController GetData()
    {
        return RenLuyenBoxMenu.Instance.GetList(_index);
    }

    void UpdateTitle()
    {
        var msg = Msg.Sub("rl_button_up");
        var data = GetData().KetQua(_point);
        msg = Msg.ChangeText(msg, "value_1", Cover.FormatShortNumber2(data.Can));
        msg = Msg.ChangeText(msg, "value_2", Cover.FormatShortNumber(data.Nhan));
        title.text = msg; 
        
        
        
        // The visibility set here is what UpdateFoot counts and what keyboard navigation tests
        // through activeSelf.
        if (Cache.My)
        {
            if (MyAction.DiemRenLuyen() < data.Can)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        
        
        
        
    }

    public void Active(bool t)
    {
        active.SetActive(t);
    }
}

/// <summary>
/// One row in the list. Its _index selects a Cache.RenLuyen entry whose element 0 is a stat key,
/// element 1 a sprite key and element 2 the cap.
/// </summary>
public class RenLuyenChildController : MonoBehaviour
{
    [SerializeField] private GameObject active;
    [SerializeField] private TextMeshProUGUI title1;
    [SerializeField] private TextMeshProUGUI title2;
    [SerializeField] private Image avatar;

    sbyte _index = -1;

    public void UpdateIndex(sbyte index)
    {
        _index = index;
    }



    public void Active(bool t)
    {
        active.SetActive(t);
    }

    public void ClickBtn()
    {
        RenLuyenBoxMenu.Instance.ClickParent(_index);
    }

    /// <summary>
    /// Callers do not wait for the load. The image stays hidden until the sprite arrives, and stays
    /// hidden if the load returns nothing.
    /// </summary>
    public async void UpdateAvatar()
    {
        avatar.gameObject.SetActive(false);
        var t = await Evtavel.GetSprite(Cache.RenLuyen[_index][1].ToObject<string>());
        if (!t)
        {
            return;
        }
        avatar.sprite = t;
        avatar.gameObject.SetActive(true);
    }

    public string GetNameObject()
    {
        return Cache.RenLuyen[_index][0].ToObject<string>();
    }

    public long GetUpMax()
    {
        return Cover.Long(Cache.RenLuyen[_index][2]);
    }

    /// <summary>
    /// Reads the player's renluyen object by stat key; returns 0 when there is no player or the key
    /// is missing.
    /// </summary>
    public long GetValueSet()
    {
        if (!Cache.My)
        {
            return 0;
        }
        if (Cache.My.My.info.renluyen[GetNameObject()] == null)
        {
            return 0;
        }
        return Cache.My.My.info.renluyen[GetNameObject()].ToObject<long>();
    }

    /// <summary>
    /// Cost and gain for spending point points at the current value, computed by
    /// RenLuyenClass.KetQua.
    /// </summary>
    public RenLuyenClass KetQua(short point = 1)
    {
        var sublevel = GetValueSet();
        return RenLuyenClass.KetQua(_index, sublevel, point);
    }

    public string GetFullNameObject()
    {
        return Cover.String(Cache.GetThuocTinh(GetNameObject())["name"]);
    }

    /// <summary>
    /// The second label shows cost and gain for the default of one point.
    /// </summary>
    public void UpdateInfo()
    {
        if (!Cache.My)
        {
            return;
        }
        
        
        // obj
        var sublevel = GetValueSet();
        var chiSoConfig = Cache.GetThuocTinh(GetNameObject());
        var msg = Msg.Sub("rl_tile1");
        msg = Msg.ChangeText(msg, "value_1", Cover.String(chiSoConfig["name"]));
        msg = Msg.ChangeText(msg, "value_2", Cover.NumberFormat(sublevel));
        title1.text = msg;

        // level _index
        var msg2 = Msg.Sub("rl_tite2");
        var avatarInfo = RenLuyenClass.KetQua(_index, sublevel);
        msg2 = Msg.ChangeText(msg2, "value_1", Cover.NumberFormat(avatarInfo.Can));
        msg2 = Msg.ChangeText(msg2, "value_2", Cover.NumberFormat(avatarInfo.Nhan));
        title2.text = msg2;
    }
}

public class RenLuyenBoxMenu : BoxBase
{
    [SerializeField] private ScrollRect croll;

    [SerializeField] private RenLuyenChildController prefab;

    [SerializeField] private List<RenLuyenChildController> list = new List<RenLuyenChildController>();

    /// <summary>
    /// Holds the four cloned buttons in the order 1, 10, 100, 1000; left and right keys index this
    /// list.
    /// </summary>
    [SerializeField] private List<RenLuyenChildButtonUpController> listButton = new List<RenLuyenChildButtonUpController>();

    
    
    
    public static RenLuyenBoxMenu Instance;

    [SerializeField] private RenLuyenChildButtonUpController prefabButton;
    
    /// <summary>
    /// Set on the first Open. Until then no rows exist, and socket resets do not build them.
    /// </summary>
    private bool _isRun;

    [SerializeField] private TextMeshProUGUI tileTang;
    
    /// <summary>
    /// Instance is set before anything can call GetList. One button is cloned per point count and
    /// the template is destroyed. The row template is only hidden, because CreateObjectWhenStart
    /// clones it later.
    /// </summary>
    private void Awake()
    {
        prefab.gameObject.SetActive(false);
        Instance = this;

        var arr = new short[] { 1, 10, 100, 1000 };
        
        // khoi tao button
        foreach (var point in arr)
        {
            var clone = Instantiate(prefabButton, prefabButton.transform.parent);
            clone.gameObject.SetActive(true);
            clone.UpdatePoint(point);
            listButton.Add(clone);
        }
     
        
        Destroy(prefabButton.gameObject);
        
    }

    public void UpdateWhenResetSocket()
    {
        if (!_isRun)
        {
            return;
        }
        
        CreateObjectWhenStart();
    }

    /// <summary>
    /// Each row gets its index before UpdateAvatar and UpdateInfo, since both read Cache.RenLuyen
    /// through it.
    /// </summary>
    void CreateObjectWhenStart()
    {
        foreach (var tm in list)
        {
            Destroy(tm.gameObject);
        }
        
        list.Clear();

        
        
        sbyte index = 0;
        foreach (var avatarInfoJson in Cache.RenLuyen)
        {
            var clone = Instantiate(prefab, croll.content);
            clone.gameObject.SetActive(true);

            var x = index;
            clone.UpdateIndex(x);
            
            clone.UpdateAvatar();
            clone.UpdateInfo();
            
            list.Add(clone);
            index++;
        }
    }

    public void UpdateAll()
    {
        foreach (var tm in list)
        {
            tm.UpdateInfo();
        }
    }

    /// <summary>
    /// Any player's info is replaced and its speed updated. Only for the local player's id do the
    /// rows and buttons refresh and the notice close.
    /// </summary>
    public void UpdateFromSocket(JArray t)
    {
        
        /*
         * t[0] info
         * t[1] id
         */
        
        var id = t[1].ToObject<string>();
        var data = t[0].ToObject<UsersInfoClass>();
        var player = CallUI.GetMy(id);
        if (player == null)
        {
            return;
        }

        player.My.info = data;
        player.UpdateSpeed();

        if (id != Cache.Id)
        {
            return;
        }
        
        UpdateAll();
        UpdateFoot();
        CallUI.CloseNotice();
    }

    /// <summary>
    /// The first open builds the rows and later opens only refresh them. Either way row 0 is
    /// selected, which needs at least one entry.
    /// </summary>
    public override void Open()
    {
        if (!_isRun)
        {
            _isRun = true;
            CreateObjectWhenStart();
        }
        else
        {
            UpdateAll();
        }

        ClickParent(0);


    }
    
    /// <summary>
    /// A value of -1 means nothing is selected. Enter does nothing until left or right picks a
    /// button.
    /// </summary>
    sbyte _index = -1;
    sbyte _indexButton = -1;
    public void ClickParent(sbyte t)
    {
        if (_index != -1)
        {
            list[_index].Active(false);
        }

        _index = t;
        list[_index].Active(true);
        UpdateFoot();
        // tu dong thay thanh cuon
        View.Move(list[_index].gameObject, croll);
    }
    
    void ClickParentButton(sbyte t)
    {
        if (_indexButton != -1)
        {
            listButton[_indexButton].Active(false);
        }

        _indexButton = t;
        listButton[_indexButton].Active(true);
    }

    /// <summary>
    /// If points were spent and the selected button is now hidden, the selection falls back to
    /// button 0.
    /// </summary>
    void CheckButtonIsHide()
    {
        if (listButton.Count == 0)
        {
            return;
        }

        if (_indexButton < 0)
        {
            return;
        }

        if (_indexButton >= listButton.Count)
        {
            return;
        }
        
        if (!listButton[_indexButton].gameObject.activeSelf)
        {
            ClickParentButton(0);
        }
    }

    void EnterButtonController()
    {
        print("click enter");
        CheckButtonIsHide();
       if (_indexButton == -1)
       {
           return;
       }
       if (_index == -1)
       {
           return;
       }
       if (_indexButton >= listButton.Count)
       {
           return;
       }

       if (!listButton[_indexButton].gameObject.activeSelf)
       {
           return;
       }
       listButton[_indexButton].BtnClick();
        
    }

    void UpdateKeyUsingForMove()
    {
        if (Key.Down("enter"))
        {
            EnterButtonController();
        }
        
        // Up and down pressed in the same frame cancel out. The index wraps: with 5 rows, up from
        // row 0 gives -1 and selects row 4, and down from row 4 selects row 0.
        if (Key.Down("up") || Key.Down("down"))
        {
            // move table
            sbyte index = _index;

            if (Key.Down("up"))
            {
                index--;
            }

            if (Key.Down("down"))
            {
                index++;
            }

            if (index < 0)
            {
                index = (sbyte) (list.Count - 1);
            }
            
            if (index >= list.Count)
            {
                index = 0;
            }

            ClickParent(index);
        }

        if (Key.Down("left") || Key.Down("right"))
        {
            // move button
            sbyte indexButton = _indexButton;
            if (Key.Down("left"))
            {
                indexButton--;
            }
            if (Key.Down("right"))
            {
                indexButton++;
            }

            // Buttons wrap the same way: from -1, left gives -2 and selects button 3. A hidden
            // target selects button 0 instead.
            if (indexButton < 0)
            {
                indexButton = (sbyte) (listButton.Count - 1);
            }
            
            if (indexButton >= listButton.Count)
            {
                indexButton = 0;
            }


            if (!listButton[indexButton].gameObject.activeSelf)
            {
                ClickParentButton(0);
                return;
            }
            ClickParentButton(indexButton);
        }
    }
    
    /// <summary>
    /// The first Update tweens from these start values whenever the fetched total differs from
    /// them.
    /// </summary>
    long _renluyenAll = -234;
    long _renluyen = -2222;
    bool _runRenluyen;
    bool _runRenluyenAll;
    
    

    public RenLuyenChildController GetList(sbyte index)
    {
        return list[index];
    }

    /// <summary>
    /// Each button is refreshed first, which sets its visibility, and only then are the hidden ones
    /// counted. When all four are hidden, rl_upnow_thieu replaces rl_upnow.
    /// </summary>
    void UpdateFoot()
    {
        
        byte countNotUsing = 0;
        foreach (var tm in listButton)
        {
            tm.UpdateIndex(_index);
            if (!tm.gameObject.activeSelf)
            {
                countNotUsing++;
            }
        }

        if (countNotUsing == listButton.Count)
        {
            // khong dung duoc
            var msg = Msg.Sub("rl_upnow_thieu");
            msg = Msg.ChangeText(msg, "value_1", list[_index].GetFullNameObject());
            tileTang.text = msg;
        }
        else
        {
            var msg = Msg.Sub("rl_upnow");
            msg = Msg.ChangeText(msg, "value_1", list[_index].GetFullNameObject());
            tileTang.text = msg;
        }

        CheckButtonIsHide();
        
    }

    [SerializeField] private TextMeshProUGUI renluyen;
    [SerializeField] private TextMeshProUGUI renluyenAll;
    
    /// <summary>
    /// Each total tweens over 0.5 seconds and its label is written on every step. The flag blocks a
    /// second tween while one runs, so a change made during that time is picked up after
    /// OnComplete.
    /// </summary>
    void UpdateRenLuyen()
    {
        
        // renluyen
        var newValueRenLuyen = MyAction.DiemRenLuyen();
        if (!_runRenluyen && _renluyen != newValueRenLuyen)
        {
            _runRenluyen = true;
            DOTween.To(() => _renluyen, x => _renluyen = x, newValueRenLuyen, 0.5f).OnUpdate(() =>
            {
                renluyen.text = Cover.NumberFormat(_renluyen);
            }).OnComplete(() =>
            {
                _runRenluyen = false;
                _renluyen = newValueRenLuyen;
            });
        }

        
        
        // renluyen2
        var newValueRenLuyenAll = MyAction.DiemRenLuyenAll();
        if (!_runRenluyenAll && _renluyenAll != newValueRenLuyenAll)
        {
            _runRenluyenAll = true;
            DOTween.To(() => _renluyenAll, x => _renluyenAll = x, newValueRenLuyenAll, 0.5f).OnUpdate(() =>
            {
                renluyenAll.text = Cover.NumberFormat(_renluyenAll);
            }).OnComplete(() =>
            {
                _runRenluyenAll = false;
                _renluyenAll = newValueRenLuyenAll;
            });
        }
    }
    /// <summary>
    /// Runs only while a player exists. It animates the totals before handling keys.
    /// </summary>
    private void Update()
    {
        if (!Cache.My)
        {
            return;
        }

        UpdateRenLuyen();

        UpdateKeyUsingForMove();


    }
}
