/*
 * Shows a boat built from animated parts. Start may randomize the body, mast and sail ids and a
 * clan icon, aligns each child renderer's sorting with the root renderer and caches three
 * Animators. UpdateAvatar shows the icon as either a static sprite or an animated clip. Every
 * frame, Update pushes the part ids into the Animators, and every 0.2 seconds it nudges the boat
 * up or down.
 */
using System.Collections.Generic;
using Script.Evtavel;
using UnityEngine;

public class ThuyenMoveShow : SkillParent
{
    /// <summary>
    /// These ids are written into the Animators' "id" parameter every frame, so changing them at
    /// runtime changes the parts that are shown.
    /// </summary>
    [SerializeField] private byte ThuyenBody = 1;
    [SerializeField] private byte CotBuom = 1;
    [SerializeField] private byte CanhBuom = 1;
    [SerializeField] private string Icon = "";
    [SerializeField] private bool random = false;
    private Animator body;
    private Animator cotBuom;
    private Animator canhBuom;
    private bool _up = false;
    private float _time;

    protected override void Run()
    {
        SetUp();
    }

    private async void SetUp()
    {
    }

    void Start()
    {
        // Stays 0 unless a random icon is picked, which sends UpdateAvatar down its static sprite
        // branch.
        ushort sheet = 0;
        if (random)
        {
            ThuyenBody = (byte)Rand(1, 5);
            CotBuom = (byte)Rand(1, 5);
            CanhBuom = (byte)Rand(1, 5);
            // An icon is picked only when the cost list is non-empty and Rand(1, 100) returns at
            // most 50.
            if (Clan.IconCost.Count > 0 && Rand(1, 100) <= 50)
            {
                var index = (short)Rand(0, Clan.IconCost.Count);
                Icon = Clan.IconCost[index].icon;
                sheet = Clan.IconCost[index].sheet;
            }
        }

        var sp = gameObject.GetComponent<SpriteRenderer>();
        var s1 = sp.sortingLayerID;
        var s2 = sp.sortingOrder;
        var body_che = Find.ByName(gameObject, "body_che").GetComponent<SpriteRenderer>();
        {
            body_che.sortingLayerID = s1;
            // Each child keeps its own order as an offset on top of the root's order: a root order
            // of 10 and a child order of 3 give 13.
            body_che.sortingOrder += s2;
        }
        var laco = Find.ByName(gameObject, "laco").GetComponent<SpriteRenderer>();
        {
            laco.sortingLayerID = s1;
            laco.sortingOrder += s2;
        }
        var cotbuom = Find.ByName(gameObject, "cotbuom").GetComponent<SpriteRenderer>();
        {
            cotbuom.sortingLayerID = s1;
            cotbuom.sortingOrder += s2;
        }
        var song = Find.ByName(gameObject, "song").GetComponent<SpriteRenderer>();
        {
            song.sortingLayerID = s1;
            song.sortingOrder += s2;
        }
        var icon = Find.ByName(gameObject, "iconClan").GetComponent<SpriteRenderer>();
        {
            icon.sortingLayerID = s1;
            icon.sortingOrder += s2;
        }

        body = gameObject.GetComponent<Animator>();
        cotBuom = Find.ByName(gameObject, "cotbuom").GetComponent<Animator>();
        canhBuom = Find.ByName(gameObject, "laco").GetComponent<Animator>();

        // With no icon, the icon object is hidden and UpdateAvatar is never called.
        if (Icon == "")
        {
            icon.gameObject.SetActive(false);
            return;
        }

        UpdateAvatar(icon.gameObject, sheet);
    }

    private async void UpdateAvatar(GameObject t, ushort sheet)
    {
        if (Icon == "")
        {
            return;
        }

        var spriteRendererIcon = t.GetComponent<SpriteRenderer>();
        var animationScript = spriteRendererIcon.gameObject.GetComponent<AnimationScript>();
        // Any existing AnimationScript is removed before either branch sets the icon.
        if (animationScript) Destroy(animationScript);

        switch (sheet)
        {
            // Sheet values of 0 or 1 load one sprite; larger values build a frame animation.
            case <= 1:
                spriteRendererIcon.sprite = await Evtavel.GetSprite(Icon);
                break;
            default:
            {
                var play = spriteRendererIcon.gameObject.AddComponent<AnimationScript>();
                var nameClip = Icon + "_clanUI";

                if (DrawUI.CheckClip(nameClip))
                {
                    play.AddClip(nameClip);
                    play.Play(nameClip);
                }
                else
                {
                    var texture = await Evtavel.GetTexture(Icon);
                    List<Sprite> list = DrawUI.CreateListSpriteY(texture, sheet);
                    // Clip speed grows with frame count: 8 frames give 8 × 0.025 = 0.2.
                    float toc = list.Count * (0.05f / 2);

                    play.CreateClip(nameClip, list, toc);
                    play.Play(nameClip);
                }

                break;
            }
        }
    }

    private void UpdateViTri()
    {
        var viTri = gameObject.transform.position;
        // Because _up flips after each move, the boat alternates +0.05 and -0.05 and stays between
        // two heights.
        viTri.y += (_up) ? 0.05f : -0.05f;
        gameObject.transform.position = viTri;
        _up = !_up;
    }

    private void Update()
    {
        body.SetInteger(Animator.StringToHash("id"), ThuyenBody);
        cotBuom.SetInteger(Animator.StringToHash("id"), CotBuom);
        canhBuom.SetInteger(Animator.StringToHash("id"), CanhBuom);

        _time += Time.deltaTime;
        if (_time >= 0.2f)
        {
            // Resetting to 0 drops any leftover time, so steps happen at least 0.2 seconds apart.
            _time = 0;
            UpdateViTri();
        }
    }
}
