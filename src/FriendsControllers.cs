/*
 * Manages the friend list. Friend data lives in _listFriends, and while the panel is open a row
 * object for each friend is kept in _list in the same order. Server replies add friends through
 * UpdateFromSocket, and Open rebuilds all rows from the data. To view a player,
 * ViewInfomationPlayers opens an already loaded player, or requests one. FriendViewOnSocket then
 * creates that player hidden and calls ViewInfomationPlayers again, which now finds it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Script.Evtavel.JSON;
using TMPro;
using Script.Main.BoxUI;
public class FriendsControllers : BoxBase {
    public static FriendsControllers Instance;
    [SerializeField] private ScrollRect content;
    [SerializeField] private FriendsChildControllers demo;
    [SerializeField] private TMP_InputField textName;
    public void ViewInfomationPlayers(string id){
        if(CallUI.GetMy(id) != null){
            CallUI.OpenBox("players","use",id);
            return;
        }
        CallUI.Wait();
        Socket.Send("-1",new JArray(32,id));
    }
    public void FriendViewOnSocket(JArray t){
        UsersClass users = t[0].ToObject<UsersClass>();
        string id = users.id;
        // Only creates the player when no object for this id exists yet.
        if(!CallUI.GetMy(id)){
            // The player is placed at (-99999, 99999) and deactivated, so it can be looked up
            // without being seen.
            users.pos.x = -99999;
            users.pos.y = 99999;
            CallUI.CreatePlayer(users).gameObject.SetActive(false);
        }
        ViewInfomationPlayers(id);
        CallUI.CloseNotice();
    }
    List<FriendsClass> _listFriends = new List<FriendsClass>();
    public void DeleteFriends(string id){
        // The same index is used for both lists, so this relies on _list matching _listFriends in
        // order.
        int index = _listFriends.FindIndex(x => x.id == id);
        if(index != -1){
            _listFriends.RemoveAt(index);
            Destroy(_list[index].gameObject);
            _list.RemoveAt(index);
            // The delete request is sent only when the id was found locally.
            Socket.Send("-1",new JArray(31,2,id));
        }
    }
    private void Awake() {
        demo.gameObject.SetActive(false);
    }
    /// <summary>
    /// Clears only the data; existing rows stay until the next Open rebuilds them.
    /// </summary>
    public void DelTelGame(){
        _listFriends.Clear();
    }
    public override void Open(){
        FriendList();
    }
    private void Create(FriendsClass item){
        FriendsChildControllers lis = Instantiate(demo,content.content);
        lis.gameObject.SetActive(true);
        _list.Add(lis);
        lis.UpdateId(item.id);
        lis.UpdateSkin(item.skin);
        lis.UpdateName(item.name);
        lis.UpdateOnline(item.online);
    }
    public void Add(FriendsClass t){
        // An id of "0" is ignored.
        if(t.id == "0") return;
        _listFriends.Add(t);
        // Rows are created only while the panel is active; otherwise the friend appears on the
        // next Open.
        if(gameObject.activeSelf){
            Create(t);
        }
    }
    public void UpdateFromSocket(JArray t){
        FriendsClass json = t[0].ToObject<FriendsClass>();
        Add(json);
        CallUI.CloseNotice();
    }
    private void FriendList(){
        ResetList();
        foreach(FriendsClass item in _listFriends){
            Create(item);
        }
    }
    List<FriendsChildControllers> _list = new List<FriendsChildControllers>();
    private void ResetList(){
        foreach(FriendsChildControllers item in _list){
            Destroy(item.gameObject);
        }
        _list.Clear();
    }
    public void ButtonAdd(){
        // An empty name is ignored, and the input is cleared after sending.
        if(textName.text == "") return;
        CallUI.Wait();
        Socket.Send("-1",new JArray(31,1,textName.text));
        textName.text = "";
    }
}
/// <summary>
/// One friend's data as deserialized from a socket reply.
/// </summary>
public class FriendsClass {
    public string id;
    public string name;
    public Dictionary<string,string> skin = new Dictionary<string, string>();
    public bool online = false;
}
public class FriendsChildControllers : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI lastOnline;
    [SerializeField] private ShowSpriteUI sprite;
    private string _id;
    public void UpdateOnline(bool t){
        lastOnline.text = t ? Msg.Sub("fri_on") : Msg.Sub("fri_off");
    }
    public void UpdateName(string t){
        nameText.text = t;
    }
    public void UpdateSkin(System.Collections.Generic.Dictionary<string,string> t)
    {
        sprite.UpdateSkin(t); sprite.UpdateAction("dungyen");
    }
    public void UpdateId(string t){
        _id = t;
    }
    private void DeleteFriend(){
        FriendsControllers.Instance.DeleteFriends(_id);
    }
    /// <summary>
    /// Offers three actions on this friend: view info, open messages, and delete.
    /// </summary>
    public void Click(){
        List<System.Collections.ArrayList> list = new List<System.Collections.ArrayList>
        {
            new System.Collections.ArrayList
            {
                Msg.Sub("player_viewinfo_d"),
                new System.Action(()=>
                {
                    FriendsControllers.Instance.ViewInfomationPlayers(_id);
                })
            },
            new System.Collections.ArrayList
            {
                Msg.Sub("viewsms"),
                new System.Action(()=>
                {
                    CallUI.OpenBox("sms","viewsms",_id);
                })
            },
            new System.Collections.ArrayList
            {
                Msg.Sub("fri_del"),
                new System.Action(()=>
                {
                    DeleteFriend();
                })
            }
        };
       CallUI.OpenMenu(Msg.Sub("login_menu"),list);
    }
}
