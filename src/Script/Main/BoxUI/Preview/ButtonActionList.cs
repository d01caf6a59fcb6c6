/*
 * Maps a preview context key to the buttons an item preview offers, where each button is a
 * two-element ArrayList holding a label and an Action. Most labels come from Msg.Sub, while the
 * adminEVENT entries use literal text. Each Action reads the static _data only when it is invoked,
 * not when the table is built, so _data must already hold the current item (its "id", or "i", "j"
 * and "k" for the event editor) before a button fires. The whole table is built once per instance
 * in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Script.MethodEvent;
using Script.MethodEvent.Bag;
using Script.MethodEvent.Shop;
using Script.Main.BoxUI.NangCap;

namespace Script.Main.BoxUI.Preview
{
    public class ButtonActionList : MonoBehaviour
    {
        /// <summary>
        /// Static, so one item record is shared by every instance and by every lambda below;
        /// whichever code assigns it changes what all buttons act on.
        /// </summary>
        protected static JObject _data;
        /// <summary>
        /// Key is the preview context; each value is a list of entries in list order, with index 0
        /// the label and index 1 the Action, both stored as object and needing casts when read.
        /// </summary>
        protected Dictionary<string, List<ArrayList>> listButton;

        /// <summary>
        /// Runs as a plain C# constructor, so the table exists before any Unity callback such as
        /// Awake.
        /// </summary>
        public ButtonActionList()
        {
            
            listButton = new Dictionary<string, List<ArrayList>>
            {
                {
                    "bag_equip", new List<ArrayList>
                    {
                        new ArrayList
                        {
                           // Uses the same SocketItem.UsedItem call as the first bag button, under
                           // a different label.
                           Msg.Sub("item_out"),
                           new Action(() => { SocketItem.UsedItem(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "kho_hanhtrang", new List<ArrayList>
                    {
                        new ArrayList
                        {
                           Msg.Sub("kho_catvao"),
                           new Action(() => {
                               // Sends message 36 with the payload [id, 1]; kho_khodo sends the
                               // same shape with 2 in place of 1, and that is the only difference
                               // between the two entries besides the label.
                               Socket.Send("-1", new JArray(){36, new JArray(){Cover.String(_data["id"]), 1}});
                           }),
                        },
                    }
                },
                {
                    "kigui_buy", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // kigui_buy and kigui_mua are identical, with the same label and the
                            // same CallBuy action.
                            Msg.Sub("sell_now_buy"),
                            new Action(() => { KiGuiKiGui.Instance.CallBuy(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "kigui_goxuong", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // kigui_goxuong and kigui_nhantien both target KiGuiKiGuiMy.Instance,
                            // with the same id but different methods.
                            Msg.Sub("sell_revice_out"),
                            new Action(() => { KiGuiKiGuiMy.Instance.CallGoXuong(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "kigui_nhantien", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            Msg.Sub("sell_revice_money"),
                            new Action(() => { KiGuiKiGuiMy.Instance.NhanTien(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "kigui_bag", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // Hands the item id to KiGuiRuongDo.CallData rather than sending a
                            // message here.
                            Msg.Sub("sell_now_Submit"),
                            new Action(() => { KiGuiRuongDo.Instance.CallData(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "kigui_mua", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            Msg.Sub("sell_now_buy"),
                            new Action(() => { KiGuiKiGui.Instance.CallBuy(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "kho_khodo", new List<ArrayList>
                    {
                        new ArrayList
                        {
                           Msg.Sub("kho_layra"),
                           new Action(() => {
                               // Same message 36 as kho_hanhtrang, with 2 as the second payload
                               // element instead of 1.
                               Socket.Send("-1", new JArray(){36, new JArray(){Cover.String(_data["id"]), 2}});
                           }),
                        },
                    }
                },
                {
                    "bag", new List<ArrayList>
                    {
                        new ArrayList
                        {
                           // Three buttons in this order: UsedItem, GanPhimTatChoVatPham and
                           // RemoveItem, each given the same id string read from _data.
                           Msg.Sub("item_use"),
                           new Action(() => { SocketItem.UsedItem(Cover.String(_data["id"])); })
                        },
                        new ArrayList
                        {
                           Msg.Sub("item_set"),
                           new Action(() => { GanPhimTat.GanPhimTatChoVatPham(Cover.String(_data["id"])); })
                        },
                        new ArrayList
                        {
                           Msg.Sub("item_delete_button"),
                           new Action(() => { SocketItem.RemoveItem(Cover.String(_data["id"])); })
                        },
                    }
                },
                //Event
                {
                    "adminEVENT", new List<ArrayList>
                    {
                        new ArrayList
                        {
                           "Xoa VP nay",
                           new Action(() => { EventMainControllers.Static.DeleteJ(Cover.Int(_data["i"], 0),Cover.Int(_data["j"], 0), Cover.Int(_data["k"], 0)); })
                        },
                        new ArrayList
                        {
                           "Edit",
                           new Action(() => {
                               // Reads i, j and k through Cover.Int with 0 as its second argument;
                               // for example _data {i:2, j:1, k:4} makes Edit call EditIJK(2, 1,
                               // 4), and the add button passes only i and j, calling
                               // ThemMoiItem(2, 1).
                               EventMainControllers.Static.EditIJK(Cover.Int(_data["i"], 0),Cover.Int(_data["j"], 0), Cover.Int(_data["k"], 0));
                           }) },
                        new ArrayList
                        {
                            "Them moi",
                            new Action(() => { EventMainControllers.Static.ThemMoiItem(Cover.Int(_data["i"], 0),Cover.Int(_data["j"], 0));})
                        },
                    }
                },
                {
                    "ghep", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // Goes through the CacheGameObject.GhepVatPham reference; the same
                            // InsertItemOrRemove call serves this single button.
                            Msg.Sub("ghep_button"),
                            new Action(() => { CacheGameObject.GhepVatPham.InsertItemOrRemove(Cover.String(_data["id"])); }),
                        },
                    }
                },
                {
                    "nangcap", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // nangcap calls CheckItemRevice, while nangcap_bora calls RemoveItem
                            // on the same controller.
                            Msg.Sub("select"),
                            new Action(() => { CacheGameObject.NangCapControllers.CheckItemRevice(Cover.String(_data["id"])); }),
                        },
                    }
                },
                {
                    "duclo", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            Msg.Sub("select"),
                            new Action(() =>
                            {
                                // When no DucLoControllers instance exists, the action does
                                // nothing rather than throwing.
                                if (DucLoControllers.Instance != null)
                                {
                                    DucLoControllers.Instance.CheckItemRevice(Cover.String(_data["id"]));
                                }
                            })
                        },
                    }
                },
                {
                    "duclo_bora", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            Msg.Sub("select_out"),
                            new Action(() =>
                            {
                                // Calls the same CheckItemRevice as duclo; only the label differs
                                // between the two entries.
                                if (DucLoControllers.Instance != null)
                                {
                                    DucLoControllers.Instance.CheckItemRevice(Cover.String(_data["id"])); }
                                })
                        },
                    }
                },
                {
                    "nangcap_bora", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // Unlike duclo_bora and khamda_bora, this one calls a separate
                            // RemoveItem method.
                            Msg.Sub("select_out"),
                            new Action(() => { CacheGameObject.NangCapControllers.RemoveItem(Cover.String(_data["id"])); })
                        },
                    }
                },
                {
                    "khamda", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            Msg.Sub("select"),
                            new Action(() =>
                            {
                                // Same null-guarded pattern as duclo: without a KhamDaControllers
                                // instance the click has no effect.
                                if (KhamDaControllers.Instance != null)
                                {
                                    KhamDaControllers.Instance.CheckItemRevice(Cover.String(_data["id"]));
                                }
                            })
                        },
                    }
                },
                {
                    "khamda_bora", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            Msg.Sub("select_out"),
                            new Action(() =>
                            {
                                // Identical call to khamda; only the label differs.
                                if (KhamDaControllers.Instance != null)
                                {
                                    KhamDaControllers.Instance.CheckItemRevice(Cover.String(_data["id"]));
                                }
                            })
                        },
                    }
                },
                {
                    "sell", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // The second button passes true as an extra argument to SellConfirm,
                            // and the first leaves that argument out.
                            Msg.Sub("item_sell_button"),
                            new Action(() => { SocketShop.SellConfirm(Cover.String(_data["id"])); })
                        },
                        new ArrayList
                        {
                            Msg.Sub("item_sellall_button"),
                            new Action(() => { SocketShop.SellConfirm(Cover.String(_data["id"]), true); })
                        },
                        
                    }
                },
                {
                    "shop", new List<ArrayList>
                    {
                        new ArrayList
                        {
                            // Five buttons: the first calls Buy with only the id, and the rest
                            // pass 10, 50, 100 and 500 as the second argument.
                            Msg.Sub("item_buy_button"),
                            new Action(() => { SocketShop.Buy(Cover.String(_data["id"])); })
                        },
                        new ArrayList
                        {
                            Msg.Sub("item_buy_button_10"),
                            new Action(() => { SocketShop.Buy(Cover.String(_data["id"]), 10); })
                        },
                        new ArrayList
                        {
                            Msg.Sub("item_buy_button_50"),
                            new Action(() => { SocketShop.Buy(Cover.String(_data["id"]), 50); })
                        },
                        new ArrayList
                        {
                            Msg.Sub("item_buy_button_100"),
                            new Action(() => { SocketShop.Buy(Cover.String(_data["id"]), 100); })
                        },
                        new ArrayList
                        {
                            Msg.Sub("item_buy_button_500"),
                            new Action(() => { SocketShop.Buy(Cover.String(_data["id"]), 500); })
                        }
                    }
                }
            };
        }
    }
}
