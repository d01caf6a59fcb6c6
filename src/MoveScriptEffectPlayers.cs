/*
 * Draws a one-frame snapshot of the owner's jump pose at the Data x, y position, using seven
 * sprite renderers, one per equipment slot. PlayJumpEffect reads the "nhay" offset of the owner's
 * "quan" skin, negates it, and passes it to UpdateScript for each slot. UpdateScript sets that
 * renderer's sprite, position and scale from the cache entry, then fades it out; the fade callback
 * deletes the object.
 */
using System.Collections;
using Script.Evtavel;
using UnityEngine;

public class MoveScriptEffectPlayers : SkillParent
{

    [SerializeField] private SpriteRenderer lung;
    [SerializeField] private SpriteRenderer ao;
    [SerializeField] private SpriteRenderer dau;
    [SerializeField] private SpriteRenderer toc;
    [SerializeField] private SpriteRenderer non;
    [SerializeField] private SpriteRenderer tay;
    [SerializeField] private SpriteRenderer quan;

    protected override void Run()
    {
        Pos data = new Pos();
        data.x = Cover.Float(Data["x"]);
        data.y = Cover.Float(Data["y"]);
        CapNhatViTriKiNangTheoTrangBi(data);
       
        PlayJumpEffect();
        // Flipped with LatX(-1) when NhanVatDangQuayPhai is true.
        if (NhanVatDangQuayPhai())
        {
            LatX(-1);
        }
          
    }

    private float ParseFloat(object obj)
    {
        return float.Parse(obj.ToString());
    }

    private void UpdateScript(SpriteRenderer t, string action, string skin, float x, float y)
    {


        // As indexed below, entry 0 lists sprite names, entry 1 holds x and y offsets, and the
        // first item of entry 2 is a scale.
        var ds = Cache.GetImagesActionName(skin, action);
        if (ds.Count <= 0) return;

        if (ds.Count <= 0) return;

        var s = ds[1];
        var v = ds[2];


        foreach (string name in ds[0])
        {


            // Only the first sprite name is used. A missing sprite deletes the object, and a found
            // one is applied before the loop breaks.
            var sp = Evtavel.NonGetSprite(name);
            if (sp == null)
            {
                DeleteNow();
                break;
            }

            ArrayList all = new ArrayList();
            all.Add(sp);
            all.Add(s);
            all.Add(v);

            x = ParseFloat(s[0]) + x;
            // Offsets are measured from the negated quan offset. For example, a quan offset of 0.2
            // and a slot offset of 0.5 give x = 0.3. y is also raised by half the quan renderer's
            // height.
            y = ParseFloat(s[1]) + y + quan.bounds.size.y / 2;

            float scale = ParseFloat(v[0]);
            t.transform.localPosition = new Vector3(x, y, 0);

            t.transform.localScale = new Vector3(scale, scale, 0);
            t.sprite = sp;
            break;
        }

        Move.AwaitFade(t, 0, .5f, DG.Tweening.Ease.Linear, () =>
        {
            if (gameObject)
            {
                DeleteNow();
            }
        });



    }

    private async void PlayJumpEffect()
    {
        var @class = From.My;
        var action = "nhay";
        var ds = Cache.GetImagesActionName(@class.skin["quan"], action);
        if (ds.Count > 0)
        {


            ArrayList vitri = ds[1];
            float x = ParseFloat(vitri[0]);
            float y = ParseFloat(vitri[1]);

            // Negating the quan offset lets each slot's own offset be measured from it; a zero
            // offset stays zero.
            float xz = x == 0 ? 0 : x * -1;
            float yz = y == 0 ? 0 : y * -1;

            UpdateScript(lung, action, @class.skin["lung"], xz, yz);
            UpdateScript(ao, action, @class.skin["ao"], xz, yz);
            UpdateScript(dau, action, @class.skin["dau"], xz, yz);
            UpdateScript(toc, action, @class.skin["toc"], xz, yz);
            UpdateScript(non, action, @class.skin["non"], xz, yz);
            UpdateScript(tay, action, @class.skin["tay"], xz, yz);
            UpdateScript(quan, action, @class.skin["quan"], xz, yz);

        }

    }

    /// <summary>
    /// True only when the owner, its My data and its skin map all exist and the skin has key ob.
    /// </summary>
    private bool CheckAction(string ob)
    {
        if (!From) return false;

        if (From.My == null) return false;

        if (From.My.skin == null) return false;

        if (From.My.skin.ContainsKey(ob))
        {
            return true;
        }
        return false;
    }
}
