/*
 * Attaches a skill effect to one entry of the From character's eff list and keeps it on an
 * equipment slot every frame. DefaultPosition checks the level in Data against that list and
 * records the entry's first element. Update then re-checks that record every frame. The effect is
 * removed as soon as the entry changes, falls out of range, or From is gone or inactive.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class DefaultByEffect : SkillParent
{
    [SerializeField] private bool imagesLeft = true;
    [SerializeField] private string typeObject = "ao";
    [SerializeField] private float xAdd;
    [SerializeField] private float XChia;
    [SerializeField] private float yAdd;
    [SerializeField] private float YChia = 0;
    [SerializeField] private bool hideWhenMove;

    private string _id = "";
    private short _index = -1;

    /// <summary>
    /// Set only after every check in DefaultPosition passes; until then Update does nothing.
    /// </summary>
    private bool _run;
    private sbyte _move = -1;

    protected override void Run()
    {
        DefaultPosition();
        RealTime = true;
    }


    private async void DefaultPosition()
    {
        if (Data == null)
        {
            Stop();
            return;
        }

        if (Data["level"] == null)
        {
            Stop();
            return;
        }

        _index = short.Parse(Data["level"] + "");
        if (_index < 0)
        {
            Stop();
            return;
        }

        if (From == null)
        {
            Stop();
            return;
        }

        if (From.My == null)
        {
            Stop();
            return;
        }

        if (From.My.eff == null)
        {
            Stop();
            return;
        }

        if (From.My.eff.Count <= 0)
        {
            Stop();
            return;
        }

        // With 3 entries and level 3, Count - 1 is 2, which is below 3, so the effect stops; level
        // 2 passes.
        if (From.My.eff.Count - 1 < _index)
        {
            Stop();
            return;
        }

        string id = From.My.eff[_index][0] + "";
        _id = id;
        _run = true;
    }


    /// <summary>
    /// Every failed check ends here: the object is deactivated first, then DeleteNow is called.
    /// </summary>
    private void Stop()
    {
        gameObject.SetActive(false);
        DeleteNow();
    }

    /// <summary>
    /// Fails when From is gone or inactive, when the list has shrunk below the index, or when the
    /// entry's first element no longer equals the recorded id.
    /// </summary>
    private bool Check()
    {
        if (!From)
        {
            return false;
        }

        if (From.My.eff.Count - 1 < _index)
        {
            return false;
        }

        if (From.My.eff[_index][0] + "" != _id)
        {
            return false;
        }

        if (!From.gameObject.activeSelf)
        {
            return false;
        }

        return true;
    }

    private void Update()
    {
        if (!_run)
        {
            return;
        }

        if (!Check())
        {
            Stop();
            return;
        }


        // While From's action is move, the sprite is hidden and the position update is skipped for
        // that frame.
        if (hideWhenMove)
        {
            if (From.My.action.action == "move")
            {
                HideSpriteRender();
                return;
            }

            ShowSpriteRender();
        }

        UpdateSprite();
    }

    private void UpdateSprite()
    {
        var cordAo = LayViTriTrangBi(typeObject);
        cordAo.x += CongThemX(xAdd);
        cordAo.y += yAdd;
        if (XChia >= 1)
        {
            cordAo.x += cordAo.width / XChia;
        }

        // Same divisor rule as XChia: values below 1 skip the step, and height 3 with YChia 3 adds
        // 1 to y.
        if (YChia >= 1)
        {
            cordAo.y += cordAo.height / YChia;
        }

        CapNhatViTriKiNangTheoTrangBi(cordAo);
    }
}
