/*
 * Abstract base for skill game objects: a spawner hands each one a JSON record, and the shared
 * helpers move, face and test the caster and target characters, spawn child skills, report hits to
 * the server, play positional sound and tear the skill down. Tx0431948 reads the record, resolves
 * the caster by the "from" id and then calls the virtual Run that subclasses override. Characters
 * are always looked up by id through Player, and an empty id argument in most helpers means the
 * caster. Child skills made by Add inherit keyCode, type and collider, and Des cascades down the
 * tracked children. Des and Done end a skill by hiding it and handing it to SkillCaching.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main.Player;
using UnityEngine;

public abstract class SkillParent : SkillAnimation
{
    /// <summary>
    /// Children spawned by Add with addList true. Des and DeleteNow pass teardown down to them, and
    /// skip entries whose Unity object is already gone.
    /// </summary>
    private List<SkillParent> _childSkills = new List<SkillParent>();
    /// <summary>
    /// Read from "keyCode". A value of zero or less stops both MService and IO from sending
    /// anything, and Add copies it into child skills.
    /// </summary>
    private int _keyCode = 0;
    // cac loai bien public - private
    private string _uid = "";
    /// <summary>
    /// Target id, read from "to". When it is not empty, Status checks it.
    /// </summary>
    private string _to = "";
    /// <summary>
    /// Compared with "tancong" (no hitting yourself or zero-hp targets) and "hotro" (allowed
    /// against any player) in Allowed.
    /// </summary>
    private string _type = "";
    /// <summary>
    /// Key into Cache.Collider. An empty value turns off skill-against-skill collision in Collider.
    /// </summary>
    private string _collider = "";
    /// <summary>
    /// Only returned by GetRealTime. It stays false unless a subclass sets it.
    /// </summary>
    protected bool RealTime = false;
    /// <summary>
    /// FixedUpdate re-pans followed sounds only while this is true. Nothing in this class sets it.
    /// </summary>
    protected bool IsRun = false;
    /// <summary>
    /// Set by Add on a spawned child before its Run starts, so the child can use CallParent from
    /// inside Run.
    /// </summary>
    [System.NonSerialized] public SkillParent Parent;
    /// <summary>
    /// Id list kept free of duplicates by AddList.
    /// </summary>
    protected List<string> ListID = new List<string>();

    // cac bien protected
    [SerializeField] protected PlayerBase From;
    /// <summary>
    /// The last record accepted by Tx0431948. It is kept only when the caster was found.
    /// </summary>
    protected JObject Data = new JObject();
    protected sbyte Level;
    /// <summary>
    /// Sources started by the following overload of PlaySound. UpdateDistanceSound re-pans every
    /// one whose followed object still exists.
    /// </summary>
    private List<AudioScript> _audioScripts = new List<AudioScript>();

    // ten hanh dong cua nhan vat, dung chung cho cac ki nang
    protected static class Action
    {
        public const string DungYen = "dungyen";
        public const string ChuanBi = "a1";
        public const string TanCong2 = "a2";
        public const string TanCong4 = "a4";
        public const string TanCong5 = "a5";
    }

    // ten trang bi, bundle va tag dung chung cho cac ki nang
    protected static class Type
    {
        public const string Ao = "ao";
        public const string Quan = "quan";
        public const string TaQ = "taq";
        public const string ThuyenBuom = "thuyenbuom";
        public const string Player = "Player";
    }

    public bool GetRealTime()
    {
        return RealTime;
    }

    /// <summary>
    /// Tears the children down through their own Des, then removes this object through SkillCaching
    /// by game-object name. MoreDes is not run for this skill.
    /// </summary>
    public void DeleteNow()
    {
        foreach (SkillParent x in this._childSkills)
        {
            if (x)
            {
                x.Des(-1);
            }
        }
        SkillCaching.DeleteNow(this.gameObject.name);
    }

    public string GetCollider()
    {
        return _collider;
    }

    /// <summary>
    /// Adds u only if absent, so ListID acts as a set.
    /// </summary>
    protected void AddList(string u) {
        if (this.ListID.Contains(u)) {
            return;
        }
        this.ListID.Add(u);
    }

    protected bool HasList(string u) {
        return this.ListID.Contains(u);
    }

    /// <summary>
    /// Returns true only the first time an id is seen. For example, "a" gives true and then false,
    /// which lets a skill act once per target.
    /// </summary>
    protected bool CheckHasListAndAdd(string u) {
        if (this.HasList(u)) {
            return false;
        }
        this.AddList(u);
        return true;
    }

    // goi mot lan khi SkillCollider.Play tao ki nang moi
    public void Constructor(JObject t, bool run = true)
    {
        Tx0431948(t, run);
    }

    // load du lieu tu skillCaching
    public void Tx0431948(JObject t, bool run = true)
    {
        if (t["keyCode"] != null) {
            _keyCode = Cover.Int(t["keyCode"], 0);
        }
        if (t["type"] != null) {
            _type = Cover.String(t["type"]);
        }
        if (t["collider"] != null) {
            _collider = Cover.String(t["collider"]);
        }
        if (t["level"] != null) {
            Level = Cover.Sbyte(t["level"]);
        }
        _to = Cover.String(t["to"]);
        _uid = Cover.String(t["from"]);
        PlayerBase from = Player(_uid);
        if (from == null) {
            // truong hop nguoi tan cong khong ton tai
            SkillCaching.DeleteNow(this.gameObject.name);
            return;
        }
        From = from;
        string move = Cover.String(t["move"]);
        if (move != "" && move.Length >= 1) {
            // cap nhat vi tri neu dung skill di chuyen
            from.UpdateMove(move);
        }
        Data = t;
        if (run) {
            Run();
        }
    }

    // lay id tan cong
    protected string GetID() {
        return _uid;
    }

    // lay id nguoi bi tan cong
    protected string GetIDTo()
    {
        return this._to;
    }

    /// <summary>
    /// Every id-based helper goes through this lookup. The null checks after it treat null as an
    /// unknown or removed character.
    /// </summary>
    protected PlayerBase Player(string id)
    {
        return CallUI.GetPlayer(id);
    }

    public void RunParent()
    {
        this.Run();
    }

    /// <summary>
    /// Hook for the skill's behaviour. It is empty by default.
    /// </summary>
    protected virtual void Run() {}

    /// <summary>
    /// Copies the caster's x and y onto the skill and keeps the skill's own z. There is no check
    /// for a missing caster here.
    /// </summary>
    protected void CapNhatKyNangTheoNhanVat() {
        Vector3 pos = this.Player(this._uid).transform.position;
        Vector3 mpos = this.gameObject.transform.position;
        mpos.x = pos.x;
        mpos.y = pos.y;
        this.gameObject.transform.position = mpos;
    }

    // cap nhat vi tri skill theo x y
    public void CapNhatViTriKiNangTheoTrangBi(Pos t) {
        Vector3 mpos = this.gameObject.transform.position;
        mpos.x = t.x;
        mpos.y = t.y;
        this.gameObject.transform.position = mpos;
    }

    // cap nhat vi tri ki nang theo Vector2
    public void CapNhatViTriKiNangTheoVector2(Vector2 position)
    {
        Vector3 mpos = this.gameObject.transform.position;
        mpos.x = position.x;
        mpos.y = position.y;
        this.gameObject.transform.position = mpos;
    }

    // cap nhat vi tri ki nang theo Vector3
    public void CapNhatViTriKiNangTheoVector3(Vector3 t)
    {
        this.gameObject.transform.position = t;
    }

    // lay vi tri nhan vat
    protected Vector2 LayViTriNhanVat(string idGet = "") {
        if (idGet == "") {
            idGet = this._uid;
        }
        PlayerBase x = this.Player(idGet);
        if (x == null) {
            return new Vector2(0, 0);
        }
        return x.transform.position;
    }

    /// <summary>
    /// Moves only the transform; My.pos is not updated, unlike the Set/Add X/Y helpers further
    /// down.
    /// </summary>
    protected void CapNhatViTriNhanVat(Vector2 t, string idGet = "") {
        if (idGet == "") {
            idGet = this._uid;
        }
        PlayerBase x = this.Player(idGet);
        if (!x) {
            return;
        }
        Vector3 pos = x.transform.position;
        pos.x = t.x;
        pos.y = t.y;
        x.gameObject.transform.position = pos;
    }

    protected void CapNhatViTriNhanVat(Vector3 t, string idGet = "") {
        if (idGet == "") {
            idGet = this._uid;
        }
        PlayerBase x = this.Player(idGet);
        if (!x) {
            return;
        }
        Vector3 pos = x.transform.position;
        pos.x = t.x;
        pos.y = t.y;
        x.gameObject.transform.position = pos;
    }

    // lay vi tri nhan vat
    protected Vector3 LayViTriNhanVatVector3(string idGet = "") {
        if (idGet == "") {
            idGet = this._uid;
        }
        PlayerBase x = this.Player(idGet);
        if (x == null) {
            return new Vector3(0, 0, 0);
        }
        return x.transform.position;
    }

    // lay thong tin trang bi
    protected Pos LayViTriTrangBi(string itemName, string idGet = "")
    {
        if (idGet == "") {
            idGet = this._uid;
        }
        PlayerBase x = this.Player(idGet);
        if (x == null) {
            return new Pos();
        }
        return x.GetPos(itemName);
    }

    // lay thong tin trang bi
    protected Vector2 LayViTriTrangBiVector2(string itemName, string idGet = "") {
        // Drops the item's width and height and keeps only its x and y.
        Vector2 vector;
        vector = default(Vector2);
        Pos pos = LayViTriTrangBi(itemName, idGet);
        vector.x = pos.x;
        vector.y = pos.y;
        return vector;
    }

    // hien thi doi tuong neu dang ton tai
    protected void ShowSpriteRender() {
        if (!_spriteRenderer) {
            return;
        }
        _spriteRenderer.enabled = true;
    }

    // an doi tuong neu dang ton tai
    protected void HideSpriteRender()
    {
        if (!_spriteRenderer)
        {
            return;
        }
        _spriteRenderer.enabled = false;
    }

    private SpriteRenderer _spriteRenderer;
    private Rigidbody2D _rigidbody;
    [NonSerialized]
    public Animator State;

    /// <summary>
    /// The body is frozen and not simulated, so it stays inert until VaCham(true) turns simulation
    /// on. The renderer and body are cached here for the later helpers.
    /// </summary>
    private void Awake() {
        this._spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        this._rigidbody = this.gameObject.GetComponent<Rigidbody2D>();
        if (_rigidbody)
        {
            this._rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
            this._rigidbody.bodyType = RigidbodyType2D.Dynamic;
            this._rigidbody.simulated = false;
        }
        State = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// Falls back to a fresh lookup when Awake has not cached a renderer.
    /// </summary>
    protected SpriteRenderer GetSpriteRenderer() {
        if (this._spriteRenderer != null) {
            return this._spriteRenderer;
        }
        return this.gameObject.GetComponent<SpriteRenderer>();
    }

    // tra ve vi tri kich thuoc skill
    public Pos LayViTriVaKichThuocKyNang() {
        SpriteRenderer p1 = this._spriteRenderer != null ? this._spriteRenderer : this.gameObject.GetComponent<SpriteRenderer>();
        if (p1)
        {
            p1.ResetBounds();
        }
        Vector3 mpos = this.gameObject.transform.localScale;
        Pos pos = new Pos{
            x = this.gameObject.transform.position.x,
            y = this.gameObject.transform.position.y,
            width = p1.bounds.size.x,
            height = p1.bounds.size.y,
        };
        pos.width = pos.width * mpos.x;
        pos.height = pos.height * mpos.y;
        return pos;
    }

    // nhan vat dang su dung ki nang thi khong duoc di chuyen
    protected void CamDiChuyen(string uid = "") {
        if (uid == "") {
            uid = this._uid;
        }
        PlayerBase x = this.Player(uid);
        if (!x) {
            return;
        }
        this.Player(uid).camDiChuyen = true;
        x.UpdateMovePlayer("Left", false);
        x.UpdateMovePlayer("Right", false);
        x.UpdateMovePlayer("Up", false);
        x.UpdateMovePlayer("Down", false);
    }

    /// <summary>
    /// Clears the flag set by CamDiChuyen. It does not restore any direction input.
    /// </summary>
    protected void DuocDiChuyen(string uid = "")
    {
        if (uid == "")
        {
            uid = this._uid;
        }
        if (!this.Player(uid))
        {
            return;
        }
        this.Player(uid).camDiChuyen = false;
    }

    protected void SetAction(string nameAction, string uid = "")
    {
        if (uid == "")
        {
            uid = this._uid;
        }
        if (!this.Player(uid))
        {
            return;
        }
        this.Player(uid).UpdateAction(nameAction);
    }

    /// <summary>
    /// Public form of SetAction that always targets the caster.
    /// </summary>
    public void SetA(string nameAction) {
        this.SetAction(nameAction, this._uid);
    }

    /// <summary>
    /// The item's x is shifted by the offset congThem, mirrored by facing. A non-zero x adds
    /// width / x, e.g. width 2 and x 4 adds 0.5.
    /// </summary>
    public void SetAnimation(string nameob, float congThem = 0, float x = 0) {
        // No id is passed, so the item is read from the caster.
        Pos pos = LayViTriTrangBi(nameob);
        pos.x += this.CongThemX(congThem);
        if (x != 0) {
            pos.x += (pos.width / x);
        }
        this.CapNhatViTriKiNangTheoTrangBi(pos);
    }

    /// <summary>
    /// Waits for Function.SetTimeOut and always returns true. Sleep is the same wait under another
    /// name.
    /// </summary>
    protected async Task<bool> Delay(float time)
    {
        await Function.SetTimeOut(time);
        return true;
    }

    protected async Task<bool> Sleep(float time)
    {
        return await Delay(time);
    }

    /// <summary>
    /// Mirrors through the sprite's flipX. LatX mirrors through scale instead, and scale also
    /// affects children and the size from LayViTriVaKichThuocKyNang.
    /// </summary>
    protected void FlipX(bool right)
    {
        SpriteRenderer mSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        if (!mSpriteRenderer)
        {
            return;
        }
        mSpriteRenderer.flipX = right;
    }

    public void FlipX()
    {
        SpriteRenderer mSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        if (!mSpriteRenderer)
        {
            return;
        }
        mSpriteRenderer.flipX = !mSpriteRenderer.flipX;
    }

    /// <summary>
    /// A missing character counts as not facing right.
    /// </summary>
    protected bool NhanVatDangQuayPhai(string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        return from && from.ScaleRight();
    }

    /// <summary>
    /// Just the negation of facing right, so a missing character counts as facing left.
    /// </summary>
    protected bool NhanVatDangQuayTrai(bool from = true, string idGet = "")
    {
        if (this.NhanVatDangQuayPhai(idGet)) return false;
        return true;
    }

    /// <summary>
    /// With t at 0 the x scale is mirrored, so 1.5 becomes -1.5; any other t is written into
    /// scale.x as it is.
    /// </summary>
    public void LatX(float t = 0)
    {
        Vector3 scale = this.gameObject.transform.localScale;
        if (t == 0)
        {
            scale.x *= -1;
        } else
        {
            scale.x = t;
        }
        this.gameObject.transform.localScale = scale;
    }

    /// <summary>
    /// Z scale is fixed at 1.
    /// </summary>
    protected void CapNhatScale(float x, float y)
    {
        this.gameObject.transform.localScale = new Vector3(x, y, 1);
    }

    protected int Rand(int min, int max)
    {
        return Function.RandomInt(min, max);
    }

    protected float Rand(float min, float max)
    {
        return Function.RandomFloat(min, max);
    }

    protected Vector2 ChuyenDoiPosSangVector2(Pos t)
    {
        return new Vector2{
            x = t.x,
            y = t.y,
        };
    }

    /// <summary>
    /// Builds the record for a new skill and spawns it. The bundle defaults to the script name, and
    /// an empty toUID means the caster. The id is a random 15-character string unless nameId is
    /// given. keyCode, type and collider are inherited, and toName becomes "to". Parent is set
    /// before RunParent and the object is activated after it. The result is null if spawning fails.
    /// </summary>
    protected SkillParent Add(string toUID, string nameScript, string nameBundle = null, string nameId = null, bool addList = false, string toName = "")
    {
        if (nameBundle == null)
        {
            nameBundle = nameScript;
        }
        if (toUID == "")
        {
            toUID = this._uid;
        }
        JObject data = new JObject{
            { "script", nameScript },
            { "bundle", nameBundle },
        };
        string random = Function.RandomString(15);
        if (nameId != null)
        {
            random = nameId;
        }
        data["id"] = random;
        data["from"] = toUID;
        data["keyCode"] = this._keyCode;
        data["type"] = this._type;
        data["collider"] = this._collider;
        data["to"] = toName;
        SkillParent skill = SkillCollider.Play(data, false);
        if (!skill)
        {
            return null;
        }
        skill.Parent = this;
        skill.RunParent();
        skill.gameObject.SetActive(true);
        if (addList)
        {
            this._childSkills.Add(skill);
        }
        return skill;
    }

    // huy va gui lên server neu can
    protected void Done()
    {
        this.Des(-1);
        this.MService();
    }

    // huy
    public void Des(int time = -1) {
        this.MoreDes();
        this.gameObject.SetActive(false);
        SkillCaching.Add(gameObject, time >= 0 ? time : Function.RandomInt(4, 10));
        foreach (SkillParent x in this._childSkills)
        {
            if (x)
            {
                x.Des(-1);
            }
        }
    }

    /// <summary>
    /// Hook for per-skill cleanup, called at the start of every Des.
    /// </summary>
    protected virtual void MoreDes() {}

    /// <summary>
    /// Sends code 28 with the keyCode, but only when the local client (Cache.Id) is the caster and
    /// keyCode is positive.
    /// </summary>
    private void MService() {
        // kiem tra xem la client tao ra ki nang nay
        if (this._uid != Cache.Id) {
            return;
        }
        if (this._keyCode <= 0) {
            return;
        }
        Socket.Send("-4", new JArray{28, this._keyCode});
    }

    /// <summary>
    /// Sends code 29 with [keyCode, targetId, type] in two cases: a mob hitting the local player,
    /// with type "player", or a skill cast by the local client, with the target's own type. When
    /// both apply, the second case sets the type. For example, the local player hitting a mob sends
    /// "mob". Any other pairing sends nothing.
    /// </summary>
    protected void IO(string targetId)
    {
        // gui thong tin tan cong len server
        if (this._keyCode <= 0) {
            return;
        }
        PlayerBase myUID = Player(this._uid);
        if (!myUID) {
            return;
        }
        PlayerBase myTo = Player(targetId);
        if (myTo == null) {
            return;
        }
        bool ok = false;
        string type = "mob";
        if (myUID.My.type == "mob" && targetId == Cache.Id)
        {
            ok = true;
            type = "player";
        }
        if (this._uid == Cache.Id)
        {
            ok = true;
            type = myTo.My.type;
        }
        if (ok) 
        {
            Socket.Send("-4", new JArray{29, new JArray{this._keyCode, targetId, type}});
        }
    }

    protected bool CheckTag(Collider2D t, string tasScript) {
        return t.gameObject.CompareTag(tasScript);
    }

    protected Rigidbody2D GetRig()
    {
        return this._rigidbody;
    }

    /// <summary>
    /// Switches only the body's simulation; the freeze set in Awake stays in place.
    /// </summary>
    public void VaCham(bool simulated = true) {
        if (_rigidbody)
        {
            if (simulated)
            {
                this._rigidbody.simulated = true;
                return;
            }
            this._rigidbody.simulated = false;
        }
    }

    public void VaChamOk() {
        this.VaCham();
    }

    protected float LayScaleX() {
        return this.gameObject.transform.localScale.x;
    }

    /// <summary>
    /// The id is a fixed prefix plus the player id, so only one blood effect per player can be in
    /// SkillCaching at a time; further calls return early.
    /// </summary>
    protected void VangMau(string idPlayer) {
        string nameId = "1e4e3a3e4f" + idPlayer;
        if (SkillCaching.Has(nameId)) {
            return;
        }
        this.Add(idPlayer, "blood", nameBundle: "effect", nameId: nameId);
    }

    /// <summary>
    /// Checks run in this order. An unknown target gives false. A mob caster against a player with
    /// hp 1 or more gives true at once. Targets that are neither mob nor player give false.
    /// "tancong" cannot hit the caster itself or a target with hp 0 or less. Mob against mob gives
    /// false. A living mob gives true. "hotro" gives true. Player against player is left to
    /// MyAction.AllowAttack with both "co" values.
    /// </summary>
    protected bool Allowed(string targetId)
    {
        PlayerBase idParent = this.Player(targetId);
        if (idParent == null) {
            return false;
        }
        PlayerBase idThis = this.Player(this._uid);
        if (idThis.My.type == "mob" && idParent.My.type == "player" && idParent.My.info.chiso["hp"] >= 1) {
            return true;
        }
        if (idParent.My.type != "mob" && idParent.My.type != "player") {
            return false;
        }
        if (idParent.My.id == this._uid && this._type == "tancong") {
            // khong cho tan cong minh voi granh tancong
            return false;
        }
        int hp = Cover.Int(idParent.My.info.chiso["hp"], 0);
        if (hp <= 0 && this._type == "tancong") { // truong hop hp bang 0 thi check thoi
            return false;
        }
        if (idParent.My.type == "mob" && idThis.My.type == "mob") {
            return false;
        }
        if (idParent.My.type == "mob") {
            if (hp <= 0) {
                return false;
            }
            return true;
        }
        if (this._type == "hotro") {
            return true;
        }
        if (idParent.My.type == "player") {
            byte coforce = idThis.My.info.coban.co;
            byte myCo = idParent.My.info.coban.co;
            return MyAction.AllowAttack(coforce, myCo);
        }
        return false;
    }

    /// <summary>
    /// Pushes the character 0.5 against its move direction: "right" subtracts, and any other value
    /// adds. My.pos.x is synced to match.
    /// </summary>
    protected void UpdateColliders(string idGet = "") {
        if (idGet == "") {
            idGet = this._uid;
        }
        PlayerBase myUID = this.Player(idGet);
        Vector3 pos = myUID.gameObject.transform.position;
        float delayPos = 0.5f;
        if (myUID.My.action.move == "right") {
            pos.x -= delayPos;
        } else {
            pos.x += delayPos;
        }
        myUID.gameObject.transform.position = pos;
        myUID.My.pos.x = pos.x;
    }

    /// <summary>
    /// The sound follows this skill's own object.
    /// </summary>
    protected void PlaySoundThis(string nameSound, string bundles = "", bool loop = false)
    {
        this.PlaySound(nameSound, this.gameObject, loop, bundles);
    }

    /// <summary>
    /// Nothing plays without a local character, because distance is measured from Cache.My. The
    /// source is tracked and panned straight away, before the next FixedUpdate.
    /// </summary>
    protected void PlaySound(string nameSound, GameObject p, bool lop = false, string bundles = "")
    {
        if (!Cache.My)
        {
            return;
        }
        AudioSource source = Sound.Play(nameSound, p, this.gameObject, lop, bundles);
        if (source)
        {
            this._audioScripts.Add(new AudioScript{
                Followed = p,
                Source = source,
            });
            this.UpdateDistanceSound();
        }
    }

    /// <summary>
    /// Pan is the x offset divided by distance, which keeps it between -1 and 1. Volume is 1 -
    /// distance/15, multiplied by Setting.Music. For example, a distance of 6 with dx = -3 gives
    /// pan -0.5 and volume 0.6 × Music. At distance 0 the sound is centred at full volume.
    /// </summary>
    private void UpdateDistanceSound()
    {
        if (Cache.My == null)
        {
            return;
        }
        float maxDistance = 15;
        Vector2 myPos = Cache.My.gameObject.transform.position;
        foreach (AudioScript s in this._audioScripts)
        {
            if (s.Followed != null)
            {
                float pan = 0;
                float moreVolume = 1;
                float distance = Vector2.Distance(myPos, s.Followed.transform.position);
                if (distance > 0)
                {
                    pan = (s.Followed.transform.position.x - myPos.x) / distance;
                    moreVolume = 1 - (distance / maxDistance);
                }
                s.Source.panStereo = pan;
                s.Source.volume = moreVolume * Setting.Music;
            }
        }
    }

    /// <summary>
    /// One-shot sound. A default pos, which includes an explicit (0,0), is replaced by the skill's
    /// own position. Sounds farther than 15 units from the local character are not played. Pan and
    /// volume use the same formulas as UpdateDistanceSound, with no Music factor here.
    /// </summary>
    protected void PlaySound(string nameSound, Vector2 pos = default, string bundles = "")
    {
        if (!Cache.My)
        {
            return;
        }
        float pan = 0;
        float moreVolume = 1;
        if (pos == default)
        {
            pos = this.gameObject.transform.position;
        }
        Vector2 myPos = Cache.My.gameObject.transform.position;
        float distance = Vector2.Distance(myPos, pos);
        float maxDistance = 15;
        if (distance > maxDistance){
            return;
        }
        if (distance > 0)
        {
            pan = (pos.x - myPos.x) / distance;
            moreVolume = 1 - (distance / maxDistance);
        }
        Sound.Play(nameSound, pan, moreVolume, bundles);
    }

    /// <summary>
    /// Keeps followed sounds panned while the skill runs.
    /// </summary>
    protected virtual void FixedUpdate() {
        if (!IsRun) {
            return;
        }
        this.UpdateDistanceSound();
    }

    // cong them x vao nhan vat (chi dinh idGet de cong cho mob nua)
    protected void AddXChoNhanVat(float x, string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (!from)
        {
            return;
        }
        Vector3 pos = from.gameObject.transform.position;
        pos.x += x;
        from.gameObject.transform.position = pos;
        from.My.pos.x = pos.x;
    }

    protected void AddYChoNhanVat(float y, string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (!from)
        {
            return;
        }
        Vector3 pos = from.gameObject.transform.position;
        pos.y += y;
        from.gameObject.transform.position = pos;
        from.My.pos.y = pos.y;
    }

    /// <summary>
    /// Absolute version of AddXChoNhanVat; it also syncs My.pos.x.
    /// </summary>
    protected void SetXChoNhanVat(float x, string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (!from)
        {
            return;
        }
        Vector3 pos = from.gameObject.transform.position;
        pos.x = x;
        from.gameObject.transform.position = pos;
        from.My.pos.x = pos.x;
    }

    /// <summary>
    /// An empty idGet sets both the x and the facing of the caster.
    /// </summary>
    protected void SetXChoNhanVatVaHuong(float x, string huong = "", string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        this.SetXChoNhanVat(x, idGet);
        // An empty huong changes only the position.
        if (huong == "")
        {
            return;
        }
        PlayerBase from = this.Player(idGet);
        if (from)
        {
            from.UpdateMove(huong);
        }
    }

    // nam dat
    protected void NamDat(string idPlayer = "")
    {
        if (idPlayer == "")
        {
            idPlayer = this._uid;
        }
        PlayerBase from = this.Player(idPlayer);
        if (!from)
        {
            return;
        }
        from.NamDat();
    }

    protected void SetYChoNhanVat(float y, string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (!from)
        {
            return;
        }
        Vector3 pos = from.gameObject.transform.position;
        pos.y = y;
        from.gameObject.transform.position = pos;
        from.My.pos.y = pos.y;
    }

    /// <summary>
    /// False for a missing character or one with hp 0 or less. It defaults to the caster.
    /// </summary>
    protected bool ConSong(string id = "")
    {
        if (id == "")
        {
            id = this._uid;
        }
        PlayerBase from = this.Player(id);
        if (from == null)
        {
            return false;
        }
        if (Cover.Long(from.My.info.chiso["hp"]) <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// When the caster is dead, it is returned to idle and released for movement, and then the
    /// skill is destroyed.
    /// </summary>
    protected void Die()
    {
        if (!ConSong())
        {
            this.SetAction("dungyen");
            this.DuocDiChuyen();
            this.Des(-1);
        }
    }

    /// <summary>
    /// Acts only when t's collider key is a key in the table p. Then t is destroyed and its physics
    /// turned off. A non-empty mapped value names a script that is spawned from the "vacham"
    /// bundle, cast by this skill's caster, at t's position.
    /// </summary>
    private void HandleCollision(SkillParent t, Dictionary<string, string> p)
    {
        if (p.ContainsKey(t.GetCollider()))
        {
            string f = p[t.GetCollider()];
            t.Des(-1);
            t.VaCham(false);
            // tao them mot ki nang neu script su dung cung va cham
            if (f.Length >= 1)
            {
                SkillParent add = Add(this._uid, f, nameBundle: "vacham");
                if (add != null)
                {
                    add.gameObject.transform.position = t.gameObject.transform.position;
                }
            }
        }
    }

    /// <summary>
    /// This skill's collider picks its table from Cache.Collider. The other skill, found by name,
    /// must have a collider listed in that table, and its caster must pass Allowed. The other skill
    /// is then handled. This skill is handled too only when its collider equals the other's, so two
    /// "fire" skills whose table lists "fire" destroy each other.
    /// </summary>
    protected void Collider(string skillName)
    {
        if (this._collider == "") {
            return;
        }
        if (Cache.Collider.ContainsKey(this._collider))
        {
            Dictionary<string, string> p = Cache.Collider[this._collider];
            // tra ve SkillParent
            SkillParent chidOrigin = SkillCaching.GetSkill(skillName);
            if (chidOrigin == null) {
                return;
            }
            if (chidOrigin.GetCollider() == "") {
                return;
            }
            if (!p.ContainsKey(chidOrigin.GetCollider())) {
                return;
            }
            if (!this.Allowed(chidOrigin._uid)) {
                return;
            }
            this.HandleCollision(chidOrigin, p);
            if (p.ContainsKey(this.GetCollider()))
            {
                if (this.GetCollider() == chidOrigin.GetCollider())
                {
                    this.HandleCollision(this, p);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors an offset by the caster's facing. For example, 0.3 becomes -0.3 when the caster
    /// faces left.
    /// </summary>
    protected float CongThemX(float value)
    {
        if (this.NhanVatDangQuayPhai())
        {
            return value;
        }
        return value * -1;
    }

    /// <summary>
    /// Works on any Renderer component, not only the cached SpriteRenderer.
    /// </summary>
    protected void Show()
    {
        this.gameObject.GetComponent<Renderer>().enabled = true;
    }

    protected void Hide()
    {
        this.gameObject.GetComponent<Renderer>().enabled = false;
    }

    protected float MapMinX() {
        return Cache.MapSize.MinX;
    }

    protected float MapMaxX() {
        return Cache.MapSize.MaxX;
    }

    protected float MapMinY() {
        return Cache.MapSize.MinY;
    }

    protected float MapMaxY() {
        return Cache.MapSize.MaxY;
    }

    protected string GetName(Collision2D t) {
        return t.gameObject.name;
    }

    protected void RoiTuDo(string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (from == null)
        {
            return;
        }
        from.UpdateStateRoiTuDo();
    }

    // xoay
    public void QuayGoc(float z)
    {
        this.gameObject.transform.rotation = Quaternion.Euler(0, 0, z);
    }

    protected void QuayGocNhanVat(float z, string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (from == null)
        {
            return;
        }
        from.QuayGoc(z);
    }

    /// <summary>
    /// A missing character gives a task that is already complete with the result false.
    /// </summary>
    protected Task<bool> QuayGocNhanVatAnimation(float z, float time, string idGet = "")
    {
        if (idGet == "")
        {
            idGet = this._uid;
        }
        PlayerBase from = this.Player(idGet);
        if (from == null)
        {
            return Task.FromResult<bool>(false);
        }
        return from.QuayGocAnimation(z, time);
    }

    /// <summary>
    /// Kills the DOTween tweens on the given transform, or on this skill's transform when p is
    /// null.
    /// </summary>
    protected void StopTween(GameObject p = null)
    {
        if (p == null)
        {
            this.gameObject.transform.DOKill();
            return;
        }
        p.transform.DOKill();
    }

    /// <summary>
    /// True only for an existing mob or player whose hp is above 0.
    /// </summary>
    private bool GetStatusid(string idGet)
    {
        PlayerBase id = this.Player(idGet);
        if (id == null)
        {
            // co the bi xoa khoi server
            return false;
        }
        if (id.My.type != "mob" && id.My.type != "player")
        {
            return false;
        }
        if (Cover.Long(id.My.info.chiso["hp"]) <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Message hooks for children, reached through CallParent. They are empty by default.
    /// </summary>
    public virtual void Call(int p)
    {

    }

    public virtual void Call(string p)
    {

    }

    /// <summary>
    /// Does nothing once the parent is gone or was never set.
    /// </summary>
    public void CallParent(int t)
    {
        if (this.Parent)
        {
            this.Parent.Call(t);
        }
    }

    public void CallParent(string t)
    {
        if (this.Parent)
        {
            this.Parent.Call(t);
        }
    }

    /// <summary>
    /// An empty caster or target id counts as valid. If either party fails, the skill is destroyed
    /// and each party that still exists is released. A party not on the ground is set to fall; one
    /// on the ground goes idle. A false result tells the caller to stop the skill's work.
    /// </summary>
    protected bool Status()
    {
        bool p = true;
        bool f = true;
        // check id tan cong
        if (this._uid != "")
        {
            p = this.GetStatusid(this._uid);
        }
        // check id muc tieu tan cong
        if (this._to != "")
        {
            f = this.GetStatusid(this._to);
        }
        // npp trong hai check  == false -> thu hoi ki nang
        if (!p || !f)
        {
            this.Des();
            if (this._uid != "")
            {
                PlayerBase va = this.Player(this._uid);
                if (va != null)
                {
                    va.camDiChuyen = false;
                    if (!va.CheckChamDatz())
                    {
                        this.RoiTuDo(this._uid);
                    } else {
                        va.UpdateAction("dungyen");
                    }
                }
            }
            if (this._to != "")
            {
                PlayerBase va = this.Player(this._to);
                if (va != null)
                {
                    va.camDiChuyen = false;
                    if (!va.CheckChamDatz())
                    {
                        this.RoiTuDo(this._to);
                    } else {
                        va.UpdateAction("dungyen");
                    }
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Destroys the object outright, without SkillCaching.
    /// </summary>
    private void Remove()
    {
        Destroy(this.gameObject);
    }

    // lay nguoi choi cua mob
    protected string MobGetPlayer(bool random = false)
    {
        string player = "";
        if (random)
        {
            List<string> players = MobGetPlayers(1, true);
            if (players.Count >= 1)
            {
                player = players[0];
            }
        } else
        {
            List<string> find = this.MobGetPlayers();
            float dis = 99999;
            foreach (string s in find)
            {
                PlayerBase this_id = this.Player(s);
                if (this_id && this_id.My.info.chiso["hp"] >= 1 && this_id.My.type == "player")
                {
                    var distance = Vector2.Distance(this_id.gameObject.transform.position, this.From.gameObject.transform.position);
                    if (distance < dis)
                    {
                        dis = distance;
                        player = s;
                    }
                }
            }
        }
        return player;
    }

    /// <summary>
    /// Collects living players and returns them all when limit is 0. In random mode ids are drawn
    /// one by one at random until none are left. Otherwise the count taken is limit when Count - 1
    /// &gt;= limit, else Count. For example, 5 ids with limit 2 gives 2, and 3 ids with limit 3
    /// gives 3.
    /// </summary>
    protected List<string> MobGetPlayers(byte limit = 0, bool random = false)
    {
        List<string> ids = new List<string>();
        foreach (KeyValuePair<string, PlayerBase> pair in CacheGameObject.Players)
        {
            if (pair.Value)
            {
                PlayerBase target = pair.Value;
                if (target.My.type == "player" && target.My.info.chiso["hp"] >= 1)
                {
                    ids.Add(target.My.id);
                }
            }
        }
        if (limit != 0)
        {
            List<string> idlist = new List<string>();
            if (random)
            {
                while (ids.Count > 0)
                {
                    int m = this.Rand(0, ids.Count - 1);
                    idlist.Add(ids[m]);
                    ids.RemoveAt(m);
                }
            } else
            {
                byte size = 0;
                while (size < (ids.Count - 1 >= limit ? limit : ids.Count))
                {
                    idlist.Add(ids[size]);
                    size++;
                }
            }
            return idlist;
        }
        return ids;
    }

    /// <summary>
    /// Same selection as MobGetPlayer, but over targets that pass Allowed and the direction filter.
    /// </summary>
    protected string PlayerGetPlayer(string move = "0", bool random = false)
    {
        string player = "";
        if (random)
        {
            List<string> players = PlayerGetPlayers(move, 1, true);
            if (players.Count >= 1)
            {
                player = players[0];
            }
        } else
        {
            List<string> find = this.PlayerGetPlayers(move);
            float dis = 99999;
            foreach (string s in find)
            {
                PlayerBase this_id = this.Player(s);
                if (this_id && this_id.My.info.chiso["hp"] >= 1)
                {
                    var distance = Vector2.Distance(this_id.gameObject.transform.position, this.From.gameObject.transform.position);
                    if (distance < dis)
                    {
                        dis = distance;
                        player = s;
                    }
                }
            }
        }
        return player;
    }

    /// <summary>
    /// Keeps targets that pass Allowed, are a player or mob with hp 1 or more, and lie on the
    /// chosen side. "left" drops anything right of From, "right" drops anything left of it, and
    /// other values keep both sides. Limit and random behave as in MobGetPlayers.
    /// </summary>
    protected List<string> PlayerGetPlayers(string move = "0", byte limit = 0, bool random = false)
    {
        List<string> ids = new List<string>();
        foreach (KeyValuePair<string, PlayerBase> pair in CacheGameObject.Players)
        {
            if (pair.Value)
            {
                PlayerBase target = pair.Value;
                if (this.Allowed(target.My.id)) {
                    if (target.My.type == "player" || target.My.type == "mob")
                    {
                        if (move == "left")
                        {
                            if (target.gameObject.transform.position.x > From.gameObject.transform.position.x)
                            {
                                continue;
                            }
                        } else if (move == "right") {
                            if (target.gameObject.transform.position.x < From.gameObject.transform.position.x)
                            {
                                continue;
                            }
                        }
                        if (target.My.info.chiso["hp"] >= 1)
                        {
                            ids.Add(target.My.id);
                        }
                    }
                }
            }
        }
        if (limit != 0)
        {
            List<string> idlist = new List<string>();
            if (random)
            {
                while (ids.Count > 0)
                {
                    int m = this.Rand(0, ids.Count - 1);
                    idlist.Add(ids[m]);
                    ids.RemoveAt(m);
                }
            } else
            {
                byte size = 0;
                while (size < (ids.Count - 1 >= limit ? limit : ids.Count))
                {
                    idlist.Add(ids[size]);
                    size++;
                }
            }
            return idlist;
        }
        return ids;
    }

    protected void DongDat(float value, float time = 0.1f)
    {
        // Shake.Play takes the duration first and the strength second.
        Shake.Play(time, value);
    }

    /// <summary>
    /// True means movement is blocked. Facing "right" within 2 units of MaxX, or "left" within 2 of
    /// MinX, is blocked at once; for example, x 18.5 against MaxX 20 moving right gives 20.5 ≥ 20.
    /// If a MapBlock exists and is not touched, it returns false. Otherwise it checks the ListCamDi
    /// colliders on the side of motion: the right side only for "right", the left side for any
    /// other move.
    /// </summary>
    protected bool CheckMapX(string u = "")
    {
        PlayerBase h = this.Player(u.Length >= 1 ? u : this.GetID());
        bool g = false;
        if (h.My.action.move == "right")
        {
            if (Cache.MapSize.MaxX <= h.gameObject.transform.position.x + 2)
            {
                return true;
            }
            g = true;
        } else if (h.My.action.move == "left" && Cache.MapSize.MinX >= h.gameObject.transform.position.x - 2)
        {
            return true;
        }
        Vector3 position = h.gameObject.transform.position;
        if (CacheGameObject.MapBlock && !CacheGameObject.MapBlock.IsTouching(h.myCollider))
        {
            return false;
        }
        for (int i = 0; i < CacheGameObject.ListCamDi.Count; i++)
        {
            Vector3 a = CacheGameObject.ListCamDi[i].transform.position;
            if (!g && a.x > position.x)
            {
                continue;
            }
            if (g && a.x < position.x)
            {
                continue;
            }
            if (CacheGameObject.ListCamDi[i].IsTouching(h.myCollider))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// On the ground, it returns the caster's y minus half the height of the "quan" item. In the
    /// air, it scans ListDat colliders within size.x horizontally and not above the caster. Each
    /// accepted one raises the bar to its y + 0.5, so later picks must be higher. It returns the
    /// last pick's y, or 0 when nothing qualifies; for example, caster x 5 and size.x 1 scans x
    /// from 4 to 6.
    /// </summary>
    protected float GetYDat()
    {
        Vector3 myPos = From.gameObject.transform.position;
        Vector2 size = this.From.GetSizeOnly();
        if (this.From.CheckChamDatz())
        {
            return myPos.y - (float)this.LayViTriTrangBi("quan").height / 2;
        }
        float num = 999;
        bool m = false;
        Vector2 find;
        find = default;
        float mpy = -100000;
        foreach (Collider2D c in CacheGameObject.ListDat)
        {
            Vector3 target = c.transform.position;
            if (target.x >= myPos.x - size.x && target.x <= myPos.x + size.x)
            {
                float dis = Vector2.Distance(myPos, target);
                if (num > dis)
                {
                    if (target.y > mpy && target.y <= myPos.y)
                    {
                        mpy = target.y + 0.5f;
                        find = new Vector2(target.x, target.y);
                        m = true;
                    }
                }
            }
        }
        if (m)
        {
            return find.y;
        }
        return 0;
    }
}
