/*
 * Builds a layered character preview in the UI from seven sprite parts. UpdateSkin hides every
 * part. Load then gathers the image files the skin needs and awaits loading of any not yet held.
 * SetSkin stores the skin and shows the parts again. UpdateAction gives each part its image set
 * for the named action, offset by the quan part's position so all layers line up. Meanwhile,
 * Update makes the body bob up and down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel.JSON;
using Script.Evtavel;
using UnityEngine;
using UnityEngine.UI;

public class ShowSpriteUI : MonoBehaviour
{
    // components
    [SerializeField] private GameObject body;
    [SerializeField] private GameObject foot;
    [SerializeField] private SpriteMemberUI ao;
    [SerializeField] private SpriteMemberUI quan;
    [SerializeField] private SpriteMemberUI dau;
    [SerializeField] private SpriteMemberUI toc;
    [SerializeField] private SpriteMemberUI lung;
    [SerializeField] private SpriteMemberUI tay;
    [SerializeField] private SpriteMemberUI non;
    
    // components
    [SerializeField] private RectTransform rectBody;
    [SerializeField] private RectTransform rectFoot;


    // skin
    Dictionary<string, string> _skin = new Dictionary<string, string>();

    float _time = 0;
    bool _up = false;

    /// <summary>
    /// Every part, quan included, gets the quan Image. SpriteMemberUI lifts each frame by half of
    /// that Image's height.
    /// </summary>
    private void Awake()
    {
        ao.UpdateImagesQuan(quan.GetImages());
        quan.UpdateImagesQuan(quan.GetImages());
        dau.UpdateImagesQuan(quan.GetImages());
        toc.UpdateImagesQuan(quan.GetImages());
        lung.UpdateImagesQuan(quan.GetImages());
        tay.UpdateImagesQuan(quan.GetImages());
        non.UpdateImagesQuan(quan.GetImages());
    }

    void UpdateOk(bool t)
    {
        ao.UpdateOk(t);
        quan.UpdateOk(t);
        dau.UpdateOk(t);
        toc.UpdateOk(t);
        lung.UpdateOk(t);
        tay.UpdateOk(t);
        non.UpdateOk(t);
    }

    /// <summary>
    /// The parts stay hidden from here until the asynchronous load finishes and SetSkin shows them.
    /// </summary>
    public void UpdateSkin(Dictionary<string, string> objData)
    {
        UpdateOk(false);
        Load(objData);
    }

    /// <summary>
    /// Writes into the caller's dictionary. A missing id key is added as empty. With an id, each
    /// listed image's type key is set to its name, so SetSkin stores the expanded skin.
    /// </summary>
    async void Load(Dictionary<string, string> objData)
    {
        if (!objData.ContainsKey("id"))
        {
            objData["id"] = "";
        }

        List<string> listName = new List<string>();
        if (objData["id"] != null && Cover.String(objData["id"]).Length >= 1)
        {
            List<ImagesClass> obs = ActionFile.GetListId(objData["id"]);
            foreach (ImagesClass data in obs)
            {
                var type = data.Type;
                var name = data.Name;
                objData[type] = name;
                var g = Cache.GetImagesAction(name);
                foreach (var file in g)
                {
                    int check = listName.IndexOf(file);
                    if (check == -1)
                    {
                        listName.Add(file);
                    }
                }
            }
        }
        else
        {
            foreach (KeyValuePair<string, string> a in objData)
            {
              
                if (a.Key != "id")
                {
                    var g = Cache.GetImagesAction(a.Value);
                    foreach (var file in g)
                    {
                        int check = listName.IndexOf(file);
                        if (check == -1)
                        {
                            listName.Add(file);
                        }
                    }
                }
            }
        }

        
        // Only files not already held are requested, and listName keeps each file once, so a file
        // shared by several parts is loaded once.
        var ListTask = new List<Task<Sprite>>();
        foreach (var c1 in listName)
        {
            if (!Script.Evtavel.Evtavel.HasSprite(c1))
            {
                ListTask.Add(Script.Evtavel.Evtavel.GetSprite(c1));
            }
        }

        await Task.WhenAll(ListTask);
        SetSkin(objData);
    }

    void SetSkin(Dictionary<string, string> t)
    {
        _skin = t;
        UpdateOk(true);
    }

    float ParseFloat(object obj)
    {
        return float.Parse(obj.ToString());
    }

    public void UpdateAction(string nameAction)
    {
        // The quan part's action data sets the offset for all layers, and data[1] holds its x and
        // y position. Every part key used below must be in _skin, or the dictionary lookup throws.
        List<ArrayList> data = Cache.GetImagesActionName(_skin["quan"], nameAction);
        if (data.Count > 0)
        {
            ArrayList position = data[1];
            var x = ParseFloat(position[0]);
            var y = ParseFloat(position[1]);
            
            // The offsets are negated, so each layer shifts by minus the quan position. For
            // example, quan at (0.2, -0.1) gives (-0.2, 0.1).
            var xAp = x == 0 ? 0 : x * -1;
            var yAp = y == 0 ? 0 : y * -1;
            
            ao.UpdateSprite(nameAction, _skin["ao"], xAp, yAp);
            quan.UpdateSprite(nameAction, _skin["quan"], xAp, yAp);
            dau.UpdateSprite(nameAction, _skin["dau"], xAp, yAp);
            toc.UpdateSprite(nameAction, _skin["toc"], xAp, yAp);
            lung.UpdateSprite(nameAction, _skin["lung"], xAp, yAp);
            tay.UpdateSprite(nameAction, _skin["tay"], xAp, yAp);
            non.UpdateSprite(nameAction, _skin["non"], xAp, yAp);
        }
    }

    /// <summary>
    /// Each time more than 0.3 s has built up, the body moves 5 units down, then 5 up on the next
    /// step, so it bobs around its starting height.
    /// </summary>
    private void Update()
    {
        _time += Time.deltaTime;
        if (_time <= 0.3f)
        {
            return;
        }

        _time = 0;
        Vector3 vt = body.transform.localPosition;
        vt.y = _up ? vt.y + 5 : vt.y - 5;
        body.transform.localPosition = vt;
        _up = !_up;
    }
}
