/*
 * Base behaviour for skill effect objects. Play takes a JObject holding from and to ids and token
 * keys, resolves the two characters, turns From toward To, rewinds the animator and hands control
 * to the overridable Run. Helpers then read equipment slot positions from those characters, move,
 * flip and scale the effect, and change the characters' facing, movement lock and action. AddSkill
 * spawns further skills as sibling objects and records tracked ones in ListSkill with this skill
 * as their parent. Finish sends pending tokens, then returns those skills and this object to
 * SkillCaching, so From and To must be cleared before a reused object plays again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main;
using Script.Main.InputGameEvent;
using Player = Script.Main.Player;
using UnityEngine;


public abstract class SkillBase : MonoBehaviour
{
    /// <summary>
    /// Each entry holds the name passed to AddSkill and the spawned object, in that order;
    /// DeleteSkill and Finish rely on that layout.
    /// </summary>
    protected List<ArrayList> ListSkill = new List<ArrayList>();
    /// <summary>
    /// Keys taken from the play data's TokenList; Token sends the oldest one, and TokenAll sends
    /// the rest when the skill finishes.
    /// </summary>
    protected List<string> TokenList = new List<string>();

    /// <summary>
    /// Set by AddSkill on skills it spawns; Send, SendData and SendDataAndFinish forward to it.
    /// </summary>
    [NonSerialized] public SkillBase parent;

    [NonSerialized] public string Data = "";


    //anim
    public Animator State;


    //person
    protected Player.PlayerBase From;
    protected Player.PlayerBase To;
    protected JObject Element;

    /// <summary>
    /// Captured in Awake so Play can rewind the animator to its starting state each time a pooled
    /// object is reused.
    /// </summary>
    private AnimatorStateInfo _initialState;

    private void Awake()
    {
        State = gameObject.GetComponent<Animator>();
        // Without an Animator, State stays null and Play skips the rewind.
        if (State)
        {
            _initialState = State.GetCurrentAnimatorStateInfo(0);
        }
    }

    /// <summary>
    /// Hàm chuyển đổi đối tượng thành JString
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    protected string JsonEncode(object obj)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
    }


    public JObject GetElement()
    {
        return Element;
    }
    
    /// <summary>
    /// Play resolves From and To only when they are unset, so a reused object keeps its old
    /// characters unless this runs first.
    /// </summary>
    public void ResetFromPolingSKill()
    {
        From = null;
        To = null;
    }
    
    protected SkillBase AddSkill(string nameOb, [CanBeNull] string bundle = null, string from = null, string to = null,
        bool add = true)
    {
        var prefab = Skill.LoadSkill(nameOb, bundle == null ? nameOb : bundle);
        var newOb = Instantiate(prefab);
        // The new skill becomes a sibling of this one under the same parent, and it keeps a random
        // name until Play has run.
        newOb.transform.parent = gameObject.transform.parent;
        newOb.name = Function.RandomString(15);
        newOb.transform.position = new Vector3(0, 0, 1);
        var s = newOb.GetComponent<SkillBase>();
        var data = new JObject();
        if (from != null)
        {
            data["from"] = from;
        }

        if (to != null)
        {
            data["to"] = to;
        }

        // Characters are copied only when the requested id matches the one this skill already
        // holds; otherwise Play looks them up by id.
        if (from != null && From && from == From.My.id)
        {
            s.From = From;
        }

        if (to != null && to == To.My.id)
        {
            s.To = To;
        }

        //tu doi phay
        if (from == null && to == null)
        {
            // With neither id given, the new skill inherits both characters and their ids.
            s.From = From;
            s.To = To;
            if (From)
            {
                data["from"] = From.My.id;
            }

            if (To)
            {
                data["to"] = To.My.id;
            }
        }


        s.parent = this;
        s.Play(data);
        // Renamed after Play; a null bundle adds nothing to the string, so nameOb x gives x__
        // followed by six random characters.
        s.name = nameOb + "_" + bundle + "_" + Function.RandomString(6);
        // With add false the skill is not tracked, so neither DeleteSkill nor Finish will pool it.
        if (add)
            ListSkill.Add(new ArrayList
            {
                nameOb,
                newOb
            });
        return s;
    }


    protected void DeleteSkill(string nameOb)
    {
        // Only the first entry with that name is pooled and removed.
        var skill = ListSkill.Find(x => (string)x[0] == nameOb);
        if (skill != null)
        {
            var gameOb = (GameObject)skill[1];
            if (gameOb)
            {
                gameOb.SetActive(false);
                SkillCaching.Add(gameOb, Function.RandomInt(1, 4));
            }
            ListSkill.Remove(skill);
        }
    }


    public virtual void Play(JObject data)
    {
        gameObject.SetActive(true);
        if (State)
        {
            State.Play(_initialState.fullPathHash, 0, 0f);
        }

        // If the data has no TokenList, the current list is kept.
        if (data["TokenList"] != null)
        {
            TokenList = data["TokenList"].ToObject<List<string>>();
        }

        Element = data;
        // An id that cannot be resolved destroys the object and stops before Run, so Run only
        // starts once every id given in the data has a character.
        if (Element["from"] != null && !From)
        {
            From = CallUI.GetMy(Element["from"].ToObject<string>());
            if (From == null)
            {
                Destroy(gameObject);
                return;
            }
        }

        if (Element["to"] != null && !To)
        {
            To = CallUI.GetMy(Element["to"].ToObject<string>());
            if (To == null)
            {
                Destroy(gameObject);
                return;
            }
        }

        // Turns From to face To: left when To is further left, right when To is further right, and
        // unchanged when the x values are equal.
        if (From && To)
        {
            var pos = From.gameObject.transform.position;
            var pos1 = To.gameObject.transform.position;
            if (pos.x > pos1.x)
            {
                From.UpdateMove("left");
            }
            else if (pos.x < pos1.x)
            {
                From.UpdateMove("right");
            }
        }

        var vtri = GetPos();
        // Keeps the object's own x and y and forces z to 33.
        vtri.z = 33;
        gameObject.transform.position = vtri;
        Run();
    }


    public virtual void SetFrom()
    {
        if (From)
        {
            var posPlayer = From.gameObject.transform.position;
            var pos = gameObject.transform.position;
            pos.x = posPlayer.x;
            pos.y = posPlayer.y;
            gameObject.transform.position = pos;
        }
    }

    public virtual void SetTo()
    {
        if (To)
        {
            var posPlayer = To.gameObject.transform.position;
            var pos = gameObject.transform.position;
            pos.x = posPlayer.x;
            pos.y = posPlayer.y;
            gameObject.transform.position = pos;
        }
    }

    /// <summary>
    /// Default placement puts the skill at From's ao slot, or at a new Pos's coordinates when From
    /// is missing.
    /// </summary>
    protected virtual void Run()
    {
        var cord = PosFrom("ao");
        SetX(cord.x);
        SetY(cord.y);
    }

    /// <summary>
    /// Pools each tracked child that still exists, clears the list, sends all pending tokens, then
    /// deactivates and pools this object.
    /// </summary>
    public virtual void Finish()
    {
        foreach (ArrayList skillName in ListSkill)
        {
            var obj = (GameObject)skillName[1];
            if (!obj)
            {
                continue;
            }

            obj.SetActive(false);
            SkillCaching.Add(obj, Function.RandomInt(1, 4));
        }

        ListSkill.Clear();

        TokenAll();
        if (gameObject)
        {
            gameObject.SetActive(false);
            SkillCaching.Add(gameObject, Function.RandomInt(4, 10));
        }
    }

    /// <summary>
    /// Sends and removes the oldest token, and drops an empty or null key without sending it.
    /// Element must be set, because sending reads the from id.
    /// </summary>
    public virtual void Token()
    {
        if (Element == null)
        {
            return;
        }

        if (TokenList.Count <= 0)
        {
            return;
        }

        var keyCode = TokenList[0];
        TokenList.RemoveAt(0);
        if (keyCode == null || keyCode.Length < 1)
        {
            return;
        }

        _sendToken(keyCode);
    }

    private void TokenAll()
    {
        if (TokenList.Count <= 0)
        {
            return;
        }

        foreach (var token in TokenList)
        {
            if (token == null || token.Length < 1)
            {
                continue;
            }

            _sendToken(token);
        }

        TokenList.Clear();
    }


    private void _sendToken(string keyCode)
    {
        // Only the copy whose from id equals Cache.Id sends, so the same skill played for other
        // characters sends nothing.
        if (FromID() != Cache.Id)
        {
            return;
        }

        var data = new JArray
        {
            3,
            keyCode ?? ""
        };
        Socket.Send("-4", data);
    }


    /// <summary>
    /// Cập nhật vị trí kĩ năng theo vị trí trang bị. Type nên để ở dạng chung chung dùng chung toàn bộ game.
    /// </summary>
    /// <param name="t">Tham số nên đồng bộ lựa chọn ở dạng chung.</param>
    public void CapNhatViTriKiNangTheoTrangBi(Pos t)
    {
        // Z is kept, so the depth set by Play survives repositioning.
        var vitriKiNang = gameObject.transform.position;
        vitriKiNang.x = t.x;
        vitriKiNang.y = t.y;
        gameObject.transform.position = vitriKiNang;
    }

    /// <summary>
    /// Cập nhật vị trí kĩ năng theo tham số Vector2
    /// </summary>
    /// <param name="t">Vector2</param>
    public void CapNhatViTriKiNangTheoVector2(Vector2 t)
    {
        var vitriKiNang = gameObject.transform.position;
        vitriKiNang.x = t.x;
        vitriKiNang.y = t.y;
        gameObject.transform.position = vitriKiNang;
    }

    /// <summary>
    /// Cập nhật vị trí kĩ năng theo tham số Vector3
    /// </summary>
    /// <param name="t">Vector3</param>
    public void CapNhatViTriKiNangTheoVector3(Vector3 t)
    {
        gameObject.transform.position = t;
    }

    public void SetX(float x)
    {
        var vitri = gameObject.transform.position;
        vitri.x = x;
        gameObject.transform.position = vitri;
    }

    public void SetY(float y)
    {
        var vitri = gameObject.transform.position;
        vitri.y = y;
        gameObject.transform.position = vitri;
    }

    public void SetXY(float x, float y)
    {
        var vitri = gameObject.transform.position;
        vitri.x = x;
        vitri.y = y;
        gameObject.transform.position = vitri;
    }

    public Vector3 GetPos(GameObject obj = null)
    {
        if (!obj)
        {
            obj = gameObject;
        }

        return obj.transform.position;
    }

    protected Vector2 LayViTri(GameObject obj)
    {
        var re = (Vector2)GetPos(obj);
        return re;
    }


    /// <summary>
    /// When from is true but From is missing, this falls back to To; with neither character it
    /// returns a zero vector.
    /// </summary>
    protected Vector2 LayViTri(bool from = true)
    {
        var rs = new Vector2();
        if (from && From)
        {
            rs = From.gameObject.transform.position;
        }
        else if (To)
        {
            rs = To.gameObject.transform.position;
        }

        return rs;
    }

    /// <summary>
    /// Same fallback as LayViTri: From, then To, then a zero vector.
    /// </summary>
    protected Vector2 LayViTriNhanVat(bool from = true)
    {
        if (from && From)
        {
            var vitri = From.gameObject.transform.position;
            return new Vector2(vitri.x, vitri.y);
        }

        if (To)
        {
            var vitri = To.gameObject.transform.position;
            return new Vector2(vitri.x, vitri.y);
        }

        return new Vector2();
    }

    protected Vector3 LayViTriNhanVatVector3(bool from = true)
    {
        if (from && From)
        {
            return From.gameObject.transform.position;
        }

        if (To)
        {
            return To.gameObject.transform.position;
        }

        return new Vector3();
    }

    protected Pos PosFrom(string obj)
    {
        if (!From)
        {
            return new Pos();
        }

        return From.GetPos(obj);
    }

    protected Pos PosTo(string obj)
    {
        if (!To)
        {
            return new Pos();
        }

        return To.GetPos(obj);
    }

    /// <summary>
    /// Lay thông tin vị trí trang bị
    /// </summary>
    /// <param name="doituong">loai trang bi</param>
    /// <param name="status">true: from / false: to</param>
    /// <returns></returns>
    public Pos LayViTriTrangBi(string doituong, bool status = true)
    {
        return status ? PosFrom(doituong) : PosTo(doituong);
    }

    public Vector2 LayViTriTrangBiVector2(string doituong, bool status = true)
    {
        Vector2 rs = new Vector2();

        var cord = LayViTriTrangBi(doituong, status);

        rs.x = cord.x;
        rs.y = cord.y;
        return rs;
    }

    public void AddX(float x)
    {
        var pos = GetPos();
        pos.x += x;
        SetX(pos.x);
    }

    public void AddY(float y)
    {
        var pos = GetPos();
        pos.y += y;
        SetY(pos.y);
    }

    /// <summary>
    /// Width and height come from the SpriteRenderer's world-space bounds, so scale and rotation
    /// are already included; a missing SpriteRenderer throws.
    /// </summary>
    protected Pos GetSize()
    {
        var scale = gameObject.transform.localScale;
        var bounds = gameObject.GetComponent<SpriteRenderer>().bounds.size;
        var re = new Pos
        {
            x = GetPos().x,
            y = GetPos().y,
            width = bounds.x,
            height = bounds.y,
        };
        return re;
    }

    /// <summary>
    /// Lấy vị trí trang bị
    /// </summary>
    /// <returns>Trả về type là pos, chứa thông tin vị trí </returns>
    public Pos LayVitriGameObject()
    {
        return GetSize();
    }


    public Pos LayViTriKiNang()
    {
        return GetSize();
    }

    public void CamDiChuyen()
    {
        if (From)
        {
            From.camDiChuyen = true;
        }
    }

    public void CamDiChuyenTo()
    {
        if (To)
        {
            To.camDiChuyen = true;
        }
    }

    public void DuocDiChuyen()
    {
        if (From)
        {
            From.camDiChuyen = false;
        }
    }

    public void DuocDiChuyenTo()
    {
        if (To)
        {
            To.camDiChuyen = false;
        }
    }

    public void Action(string stringName)
    {
        if (From)
        {
            From.UpdateAction(stringName);
        }
    }

    public void ActionTo(string stringName)
    {
        if (To)
        {
            To.UpdateAction(stringName);
        }
    }


    public void Show()
    {
        gameObject.GetComponent<Renderer>().enabled = true;
    }

    public void Hide()
    {
        gameObject.GetComponent<Renderer>().enabled = false;
    }


    /// <summary>
    /// Delay and Sleep both await Function.SetTimeOut and always return true.
    /// </summary>
    public async Task<bool> Delay(float time)
    {
        await Function.SetTimeOut(time);
        return true;
    }

    public async Task<bool> Sleep(float time)
    {
        return await Delay(time);
    }

    /// <summary>
    /// Sets flipX rather than toggling it, so calling it twice leaves the sprite flipped; pass
    /// false to clear it.
    /// </summary>
    public void FlipX(bool right = true)
    {
        gameObject.GetComponent<SpriteRenderer>().flipX = right;
    }

    /// <summary>
    /// Nhan vat dang quay phai không?
    /// </summary>
    /// <param name="from">Nhan vat Bên trái hay Bên phải? true: bên trái</param>
    /// <returns>true: đúng</returns>
    public bool NhanVatDangQuayPhai(bool from = true)
    {
        // If from is true but From is missing, the else branch checks To instead. Any move value
        // other than right, or no character at all, gives false.
        if (from && From)
        {
            if (From.My.action.move == "right")
            {
                return true;
            }
        }
        else
        {
            if (To)
            {
                if (To.My.action.move == "right")
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Nhân vật dang quay tráo
    /// </summary>
    /// <param name="from">Nhan vat Bên trái hay Bên phải? true: bên trái</param>
    /// <returns>true: dang quay trai</returns>
    public bool NhanVatDangQuayTrai(bool from = true)
    {
        // Any state other than facing right, including no character at all, counts as facing left.
        if (!NhanVatDangQuayPhai(from))
        {
            return true;
        }

        return false;
    }

    public bool FromRight()
    {
        if (From)
        {
            if (From.My.action.move == "right")
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Lật ngang kĩ năng này
    /// </summary>
    public void LatX()
    {
        var x = gameObject.transform.localScale;
        // Multiplies by -1, so each call toggles the mirror, unlike FlipX.
        x.x *= -1;
        gameObject.transform.localScale = x;
    }

    /// <summary>
    /// Lật dọc kĩ năng này
    /// </summary>
    public void LatY()
    {
        var y = gameObject.transform.localScale;
        y.y *= -1;
        gameObject.transform.localScale = y;
    }

    /// <summary>
    /// cap nhat kích thước theo tỉ lệ x của kĩ năng này
    /// </summary>
    /// <param name="x">tỉ lệ thay đổi</param>
    public void CapNhatScaleX(float x)
    {
        // Sets the scale outright, which also drops any mirror applied by LatX.
        var re = gameObject.transform.localScale;
        re.x = x;
        gameObject.transform.localScale = re;
    }

    /// <summary>
    /// cap nhat kích thước theo tỉ lệ y của kĩ năng này
    /// </summary>
    /// <param name="y">tỉ lệ thay đổi</param>
    public void CapNhatScaleY(float y)
    {
        var re = gameObject.transform.localScale;
        re.y = y;
        gameObject.transform.localScale = re;
    }

    /// <summary>
    /// lay ti le x cua ki nang nay
    /// </summary>
    /// <returns>tỉ lệ x</returns>
    public float LayScaleX()
    {
        return gameObject.transform.localScale.x;
    }

    /// <summary>
    /// lay ti le y cua ki nang nay
    /// </summary>
    /// <returns>tỉ lệ y</returns>
    public float LayScaleY()
    {
        return gameObject.transform.localScale.y;
    }

    /// <summary>
    /// NHan vat To Quáy Phai
    /// </summary>
    /// <returns></returns>
    public bool ToRight()
    {
        if (To)
        {
            if (To.My.action.move == "right")
            {
                return true;
            }

            return false;
        }

        return false;
    }


    public void SetScale(float x, float y)
    {
        gameObject.transform.localScale = new Vector3(x, y, 1);
    }

    protected GameObject Clone(GameObject obj, float x = 0.1f, float y = 0.1f)
    {
        var clone = Instantiate(obj);
        // The world position is set before parenting, and assigning transform.parent keeps the
        // world position, so the clone stays at (x, y, 133).
        clone.transform.position = new Vector3(x, y, 133);
        clone.transform.parent = gameObject.transform;
        clone.name = obj.name + Function.RandomString(3);
        clone.SetActive(true);
        return clone;
    }

    protected string FromID()
    {
        // Element must already be set by Play; this reads the id given in the play data, not the
        // resolved character.
        if (Element["from"] != null)
        {
            return Element["from"].ToObject<string>();
        }

        return null;
    }

    protected string ToID()
    {
        if (Element["to"] != null)
        {
            return Element["to"].ToObject<string>();
        }

        return null;
    }

    protected void PlaySound(string nameSound, Vector2 pos = default)
    {
        if (!Cache.My)
        {
            return;
        }

        float pan = 0f;
        float volume = 1f;
        // A default pos of (0, 0) means the skill's own position, so a sound placed exactly at the
        // origin plays from the skill instead.
        if (pos == default)
        {
            pos = gameObject.transform.position;
        }

        Vector2 trcm = Cache.My.gameObject.transform.position;
        float distance = Vector2.Distance(trcm, pos);
        float max = 15;
        // Beyond 15 units from the local character the sound is skipped.
        if (distance > max)
        {
            return;
        }

        // Pan is the x share of the direction and volume falls off linearly: 3 units right and 4
        // up gives distance 5, pan 0.6 and volume 1 - 5/15, about 0.67. At distance 0, pan stays 0
        // and volume stays 1.
        if (distance > 0)
        {
            pan = (pos.x - trcm.x) / distance;
            volume = 1f - (distance / max);
        }

        Sound.Play(nameSound, pan, volume);
    }

    protected int Rand(int min, int max)
    {
        return Function.RandomInt(min, max);
    }

    protected float Rand(float min, float max)
    {
        return Function.RandomFloat(min, max);
    }

    /// <summary>
    /// Send, SendData and SendDataAndFinish pass a string to the parent's NhanData, which does
    /// nothing unless overridden; without a parent nothing is sent.
    /// </summary>
    public void Send(string tj)
    {
        if (parent)
        {
            parent.NhanData(tj);
        }
    }

    public void SendData()
    {
        if (parent)
        {
            parent.NhanData(Data);
        }
    }

    public void SendDataAndFinish()
    {
        if (parent)
        {
            parent.NhanData(Data);
        }

        // Finish runs even when there is no parent.
        Finish();
    }

    protected virtual void NhanData(string tj)
    {
    }

    protected void RoiTuDo(bool status = true)
    {
        // true acts on From and false acts on To. For the local character (id equal to Cache.Id)
        // only the input flag is set; for any other character its state is updated and the roi
        // action is played.
        if (status)
        {
            if (From && FromID() == Cache.Id)
            {
                InputGameEventKey.SetRoiTuDo = true;
                return;
            }

            if (From)
            {
                From.UpdateStateRoiTuDo();
                Action("roi");
            }
        }
        else
        {
            if (To && ToID() == Cache.Id)
            {
                InputGameEventKey.SetRoiTuDo = false;
                return;
            }

            if (To)
            {
                ActionTo("roi");
                To.UpdateStateRoiTuDo();
            }
        }
    }


    public void QuayGoc(float goc)
    {
        // Rotates about z by goc degrees on top of the current rotation, so repeated calls add up.
        gameObject.transform.Rotate(0, 0, goc);
    }

    public void QuayGocNhanVat(float goc, bool from = true)
    {
        if (from && From)
        {
            From.QuayGoc(goc);
            return;
        }

        if (To)
        {
            To.QuayGoc(goc);
        }
    }

    public async void Fade(float t = 1)
    {
        // Finish runs only after the fade to 0 over t has completed.
        await Move.AwaitFade(gameObject, 0, t);
        Finish();
    }

    /// <summary>
    /// Takes a Vector2 and moves From, or moves To when from is false or From is missing.
    /// </summary>
    public async void CapNhatViTriNhanVatTheoVector3(Vector2 a, bool from = true)
    {
        if (from && From)
        {
            From.SetX(a.x);
            From.SetY(a.y);
        }
        else if (To)
        {
            To.SetX(a.x);
            To.SetY(a.y);
        }
    }

    public void A(string t)
    {
        Action(t);
    }

    public Vector2 LayKichThuocKiNang()
    {
        // Uses bounds, so the size is in world units after scaling.
        var spr = gameObject.GetComponent<SpriteRenderer>();
        return new Vector2(spr.bounds.size.x, spr.bounds.size.y);
    }

    public void MauBan(byte type, string id)
    {
        // The VangMau type picks mau_ban and any other type picks mau_ban2; the spawned skill
        // comes from the vangmau bundle for the given id and is not tracked in ListSkill.
        var skill = "";
        if (type == (byte)LormeDorEvent.PlayerEventAction.VangMau)
        {
            skill = "mau_ban";
        }
        else
        {
            skill = "mau_ban2";
        }

        AddSkill(skill, "vangmau", id, null, false);
    }

    public void MauChem(byte type, string id)
    {
        // Same choice as MauBan, using mau_chem and mau_chem2.
        var skill = "";
        if (type == (byte)LormeDorEvent.PlayerEventAction.VangMau)
        {
            skill = "mau_chem";
        }
        else
        {
            skill = "mau_chem2";
        }

        AddSkill(skill, "vangmau", id, null, false);
    }

    public Vector2 ChuyenDoiPosSangVector2(Pos t)
    {
        Vector2 x = new Vector2()
        {
            x = t.x,
            y = t.y
        };
        return x;
    }

    /// <summary>
    /// Returns distance over speed using only x and y, so points 10 apart at speed 5 give 2. A
    /// speed of 0 gives infinity, or NaN when the points coincide.
    /// </summary>
    protected float Speed(Vector3 a, Vector3 b, float speed)
    {
        return Vector2.Distance(a, b) / speed;
    }

    protected float Speed(Vector2 a, Vector2 b, float speed)
    {
        return Vector2.Distance(a, b) / speed;
    }

    protected float Speed(GameObject a, GameObject b, float speed)
    {
        return Vector2.Distance(a.transform.position, b.transform.position) / speed;
    }
}
