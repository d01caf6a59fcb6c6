/*
 * Form for editing the clan notice. UpdateNotice checks the length and role, hides the form, sends
 * request 3 with the text on "-7" and clears the input.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using TMPro;
using Script.Evtavel;
public class EditClanNoticeControllers : MonoBehaviour
{
    [SerializeField] private TMP_InputField input;
    public void CloseUI(){
        gameObject.SetActive(false);
    }
    public void UpdateNotice(){
        // Texts of 200 characters or more are rejected; 199 passes.
        if(input.text.Length >= 200){
            CallUI.Notice(Msg.Sub("clan_notice_valid"));
            return;
        }
        if(Clan.GetRole() <= 0) {
            CallUI.Notice(Msg.Sub("clan_role"));
            return;
        }
        // The form closes before sending, and no CallUI.Wait is shown for this request.
        CloseUI();
        Socket.Send("-7",new JArray{3,input.text});
        input.text = "";
    }
}
