/*
 * Holds a mini game picker panel and the base class its games derive from. Awake registers each
 * child with a MiniGameDefine under its object name. A click looks up the clicked object's name,
 * opens the matching game and hides the picker. Games reach the shared guide panel through the
 * static instance, and MiniGameDefine.CloseGame closes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MenuBoxChooseGame : MonoBehaviour
{
    public static MenuBoxChooseGame Static;
    private System.Collections.Generic.Dictionary<string, MiniGameDefine> _listMiniGame = new Dictionary<string, MiniGameDefine>();
    [SerializeField] private GameObject parent;
    [SerializeField] TMPro.TextMeshProUGUI textHd;
    [SerializeField] private GameObject gameObHuongdan;

    public void CloseAllMenu()
    {
        foreach (Transform tf in parent.transform)
        {
            tf.gameObject.SetActive(false);
        }
    }
    public void ButtonHuongDan(string nameob)
    {
        gameObHuongdan.SetActive(true);
        textHd.text = Msg.Sub(nameob);
    }
    public void CloseButtonHuongDan()
    {
        gameObHuongdan.SetActive(false);
        textHd.text = "";
    }

    private void Awake()
    {
        Static = this;
        foreach (Transform tf in parent.transform)
        {
            // The opener box is skipped. Child names must be unique, since Dictionary.Add throws
            // on a repeated key.
            if (tf.name == "boxOpengame") continue;
            MiniGameDefine mini = tf.GetComponent<MiniGameDefine>();
            if (mini != null)
                _listMiniGame.Add(mini.name, mini);
        }

    }
    public void ClickGameObject()
    {
        // The clicked button must have the same name as a registered game child; an unknown name
        // only closes the picker.
        string nameOb = EventSystem.current.currentSelectedGameObject.name;
        if (_listMiniGame.ContainsKey(nameOb))
        {
            _listMiniGame[nameOb].OpenGame();
        }
        CloseButton();
    }
    public void CloseButton()
    {
        gameObject.SetActive(false);
    }
    public void OpenButton()
    {
        gameObject.SetActive(true);
    }
}

//Các minigame đều kế thừa từ Define Minigame
public class MiniGameDefine : MonoBehaviour
{
    public virtual void OpenGame()
    {
        gameObject.SetActive(true);
    }
    public virtual void CloseGame()
    {
        gameObject.SetActive(false);
        // Unity's object test also treats a destroyed picker as absent.
        if (MenuBoxChooseGame.Static)
            MenuBoxChooseGame.Static.CloseButtonHuongDan();
    }
}
