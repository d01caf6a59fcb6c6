/*
 * Keeps a boat under the owning character while the map is a sea map. Run loads the clan icon,
 * offsets every part's sorting order from the layer of the character's Quan, sets RealTime and
 * calls Runnn once. After that, Update calls Runnn every frame. Runnn deletes the boat when the
 * map is not sea or the owner is gone, mirrors the boat to the character's facing, makes it bob,
 * and drops a "thuyenmove" trail after each unit of horizontal travel.
 */
using System;
using System.Collections.Generic;
using Script.Evtavel;
using UnityEngine;
using Object = UnityEngine.Object;

public class ThuyenPlayerSea : SkillParent
{
    [SerializeField] private SpriteRenderer spriteRendererBody;
    [SerializeField] private SpriteRenderer spriteRendererBodyChe;
    [SerializeField] private SpriteRenderer spriteRendererCanhBuom;
    [SerializeField] private SpriteRenderer spriteRendererCotBuom;
    [SerializeField] private SpriteRenderer spriteRendererSongBien;
    private float _time;
    private bool _up;
    private float _xOld;
    private float _xMove;
    [SerializeField] private Animator body;
    [SerializeField] private Animator cotBuom;
    [SerializeField] private Animator canhBuom;
    [SerializeField] private Animator songBien;
    [SerializeField] private SpriteRenderer iconClan;

    protected override void Run()
    {
        SetUp();
        UpdateCamera();
        RealTime = true;
        // Calling Runnn here places the boat before the first Update.
        Runnn();
    }

    private void UpdateCamera()
    {
        var layer = From.GetLayerByName(Type.Quan);
        // The body goes 5 below the layer, and the sail and icon go 50 above it: with a layer of
        // 100 they add 95, 150 and 150 to their own orders.
        spriteRendererBody.sortingOrder += layer - 5;
        spriteRendererBodyChe.sortingOrder += layer;
        spriteRendererCanhBuom.sortingOrder += layer + 50;
        spriteRendererCotBuom.sortingOrder += layer;
        iconClan.sortingOrder += layer + 50;
        spriteRendererSongBien.sortingOrder += layer;
    }

    private async void SetUp()
    {
        var my = From.My; 
        // Only an index inside IconCost shows the icon; a negative or too-large index hides it.
        if (my.info.clan.icon >= 0 && my.info.clan.icon < Clan.IconCost.Count)
        {
            var iconId = Clan.IconCost[my.info.clan.icon];
            var icon = iconId.icon;

            var animationScript = iconClan.gameObject.GetComponent<AnimationScript>();
            if (animationScript) Destroy(animationScript);

            switch (iconId.sheet)
            {
                case <= 1:
                    iconClan.sprite = await Evtavel.GetSprite(icon);
                    break;
                default:
                {
                    var play = iconClan.gameObject.AddComponent<AnimationScript>();
                    var nameClip = icon + "_clanUI";

                    if (DrawUI.CheckClip(nameClip))
                    {
                        play.AddClip(nameClip);
                        play.Play(nameClip);
                    }
                    else
                    {
                        List<Sprite> list =
                            DrawUI.CreateListSpriteY(await Evtavel.GetTexture(icon), iconId.sheet);

                        float toc = list.Count * (0.05f / 2);

                        play.CreateClip(nameClip, list, toc);
                        play.Play(nameClip);
                    }
                    break;
                }
            }

            iconClan.gameObject.SetActive(true);
        }
        else
        {
            iconClan.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        Runnn();
    }

    private void Runnn()
    {
        // An IndexMap of -1 skips the sea check entirely.
        if (Cache.IndexMap != -1)
        {
            if (!Cache.Map[Cache.IndexMap].sea)
            {
                DeleteNow();
                return;
            }
        }
        
        if (!From)
        {
            DeleteNow();
            return;
        }

        _time += Time.deltaTime;

        var p = LayViTriTrangBi(Type.Quan);
        if (NhanVatDangQuayPhai())
        {
            CapNhatScale(1f, 1f);
        }
        else
        {
            CapNhatScale(-1f, 1f);
        }

        // While standing on ground, the boat follows the character's y, and the bob offset is
        // added only on frames where the 0.05 second timer fires.
        if (From.My.action.action == Action.DungYen && From.CheckChamDatz())
        {
            if (_time >= 0.05f)
            {
                _time = 0;
                p.y += (_up) ? 0.02f : -0.02f;
                _up = !_up;
            }

            transform.position = new Vector3(p.x, p.y);
        }
        else
        {
            // Otherwise the boat keeps its own y and alternates ±0.02 around it, while x still
            // follows the character.
            var yy = transform.position.y;
            if (_time >= 0.05f)
            {
                _time = 0;
                yy += (_up) ? 0.02f : -0.02f;
                _up = !_up;
            }

            transform.position = new Vector3(p.x, yy);
        }

        // Absolute distance is summed, so moving back and forth also counts. _xOld starts at 0, so
        // the first call counts the full distance from x = 0.
        _xMove += Math.Abs(p.x - _xOld);
        _xOld = p.x;
        if (_xMove >= 1f)
        {
            var po = transform.position;
            _xMove = 0;
            // Trail pieces go 0.5 below the boat and are flipped when the character faces right.
            var skillParent = Add(From.My.id, "thuyenmove", Type.ThuyenBuom);
            po.y -= 0.5f;
            skillParent.CapNhatViTriKiNangTheoVector3(po);
            if (NhanVatDangQuayPhai())
            {
                skillParent.FlipX();
            }
        }
    }
}
