/*
 * Plays one layer of a character as a frame animation on a UI Image. UpdateSprite picks the image
 * set and action and builds the frame list from sprites already loaded. If the layer is not ready
 * yet, it only records the request, and Update replays it. Update advances one frame every 0.1 s,
 * placing and sizing the image from each frame's data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteMemberUI : MonoBehaviour
{
    [NonSerialized] public string ActionName = "";
    [NonSerialized] public string ActionImagesName = "";
    [SerializeField] private Image images;
    [SerializeField] private RectTransform rectTransform;

    // list hình*
    [NonSerialized] private List<ArrayList> _actionList = new List<ArrayList>();

    [NonSerialized] public byte ActionId = 0; // id frame
    [NonSerialized] private float _actionTime = 0; // thời gian chuyển frame

    // update quần
    Image _quan;

    // update pos
    float _yUp = 0;
    float _xUp = 0;

    bool _isOk = false;
    bool _updated = false;

    public void UpdateImagesQuan(Image quan)
    {
        _quan = quan;
    }

    public Image GetImages()
    {
        return images;
    }

    /// <summary>
    /// Shows or hides the image. Either call marks the layer ready, after which Update replays a
    /// pending UpdateSprite.
    /// </summary>
    public void UpdateOk(bool t)
    {
        _isOk = true;
        images.enabled = t;
    }

    // update animation
    public void UpdateSprite(string stringActionName, string stringActionImagesName, float x, float y)
    {
        // update sửa đổi
        _yUp = y;
        _xUp = x;

        ActionName = stringActionName;
        ActionImagesName = stringActionImagesName;

        // Before the layer is ready, the names and offsets are kept, and _updated makes Update
        // call this method again on a later tick.
        if (!_isOk)
        {
            _updated = true;
            return;
        }

        ActionId = 0;
        _actionList = new List<ArrayList>();

        List<ArrayList> data = Cache.GetImagesActionName(ActionImagesName, ActionName);
        // With no data the method returns before clearing _updated, so a pending request keeps
        // being retried every tick.
        if (data.Count <= 0)
        {
            return;
        }

        // lấy data
        ArrayList fileName = data[0];
        ArrayList position = data[1];
        ArrayList size = data[2];
        // data[0] lists the frame file names. Sprites not yet loaded are skipped, and every frame
        // shares the same position and size lists.
        foreach (string dt in fileName)
        {
            Sprite s = Script.Evtavel.Evtavel.NonGetSprite(dt);
            if (s == null)
            {
                continue;
            }

            ArrayList da = new ArrayList();
            da.Add(s);
            da.Add(position);
            da.Add(size);
            _actionList.Add(da);
        }

        _updated = false;

     
    }

    // updatess liên tục
    void UpdateFrame()
    {
        if (_actionList.Count <= 0)
        {
            return;
        }

        // Wraps the frame index so the animation loops.
        if (ActionId >= _actionList.Count)
        {
            ActionId = 0;
        }

        ArrayList d = _actionList[ActionId];
        Sprite sprite = d[0] as Sprite;
        ArrayList dataPosition = d[1] as ArrayList;
        ArrayList dataSize = d[2] as ArrayList;

        images.sprite = sprite;

        // Position is (frame offset + layer offset) times 100, with y raised by half the quan
        // height. For example, offset (0.1, 0.2), layer offset (-0.1, 0) and height 80 give (0,
        // 60).
        float x = (Cover.ToFloat(dataPosition[0]) + _xUp) * 100;
        float y = (Cover.ToFloat(dataPosition[1]) + _yUp) * 100 + _quan.rectTransform.sizeDelta.y / 2;
        rectTransform.anchoredPosition = new Vector2(x, y);

        float o = Cover.ToFloat(dataSize[0]);
        float p = Cover.ToFloat(dataSize[1]);
        rectTransform.sizeDelta = new Vector2(sprite.rect.width * o, sprite.rect.height * p);

        ActionId++;
    }

   

    private void Update()
    {
        _actionTime += Time.deltaTime;
        if (_actionTime < 0.1f)
        {
            return;
        }

        _actionTime = 0;

        if (_updated)
        {
            UpdateSprite(ActionName, ActionImagesName, _xUp, _yUp);
        }

        UpdateFrame();
    }

    private void Awake()
    {
        // Replaces any serialized rectTransform with this object's own.
        rectTransform = gameObject.GetComponent<RectTransform>();
    }
}
