/*
 * Builds a context menu for this player when its collider is clicked, but only if
 * Cache.CheckKeyDown("move") passes. Each entry is an ArrayList that pairs a Msg.Sub label with an
 * Action run on selection. Three entries are always added. Clan entries depend on both players'
 * clan state. Two more entries appear only when the clicked id differs from Cache.Id. The finished
 * list goes to CallUI.OpenMenu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
namespace Script.Main.Player
{
    public class PlayerInfoClickShowButton : MonoBehaviour
    {
        [SerializeField] private PlayerBase My;

        void OnMouseDown()
        {
            // Unity calls OnMouseDown for clicks on this object's collider; a failed check returns
            // before any menu is built.
            if (!Cache.CheckKeyDown("move"))
            {
                return;
            }

            // Each entry is a two-item ArrayList: index 0 is the label text and index 1 is the
            // Action invoked when it is chosen.
            var menus = new List<ArrayList>();

            menus.Add(new ArrayList() { Msg.Sub("player_viewinfo_d"), new Action(() =>
            {
               FriendsControllers.Instance.ViewInfomationPlayers(My.My.id);
            }) });

            menus.Add(new ArrayList() { Msg.Sub("viewsms"), new Action(() =>
            {
                CallUI.OpenBox("sms", "viewsms", My.My.id);
            }) });

            menus.Add(new ArrayList() { Msg.Sub("pvp_thachdau"), new Action(() =>
            {
                CallUI.OpenInput("pvp", My.My.name);
            }) });

            // menusData refers to the same list as menus, so the conditional entries below are
            // appended after the three fixed ones.
            var menusData = menus;

            var clan = My.My.info.clan.id;
            var myClan = Clan.HaveClan();


            // The invite entry needs three things: the target has no clan (id 0 or below), the
            // local player has one, and Clan.GetRole("") is at least 1.
            if (clan <= 0 && myClan && (Clan.GetRole("") >= 1 && true))
            {
                menusData.Add(new ArrayList() { Msg.Sub("clan_profile_invated"), new Action(() =>
                {
                    Clan.MoiClan(My.My.id);
                }) });
            }

            // The join-request entry is the reverse case: the target has a clan id of 1 or more
            // and the local player has none.
            if (clan >= 1 && !myClan)
            {
                menusData.Add(new ArrayList() { Msg.Sub("clan_xin"), new Action(() =>
                {
                    Clan.XinVaoClan(My.My.info.clan.id);
                }) });
            }



            if (My.My.id != Cache.Id)
            {
                menusData.Add(new ArrayList() { Msg.Sub("gr_moi_bt"), new Action(() =>
                {
                    GroupPlayers.Instance.Call3(My.My.id);
                }) });

                menusData.Add(new ArrayList() { Msg.Sub("fr_add"), new Action(() =>
               {
                   CallUI.Wait();
                   // CallUI.Wait() runs before the request is sent as the array [31, 1, name] on
                   // the "-1" channel.
                   Socket.Send("-1", new JArray(new object[] { 31, 1, My.My.name }));
               })
                });

            }



            // The title uses My.name, while the challenge entry above uses My.My.name.
            CallUI.OpenMenu(Msg.Sub("player_viewinfo") + My.name, menusData);
        }
    }
}
