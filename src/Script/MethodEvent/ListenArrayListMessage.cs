/*
 * Dispatches messages pushed by the server. Each arrives as an ArrayList whose first element is a
 * status string, and Listen compares that string against a long chain of literal keys. Apart from
 * "used" and "del_mob", which read the raw list, every branch works on the second element parsed
 * as a JSON array, so the array's positions carry the payload. Each branch either writes straight
 * into player state reached through CallUI.GetMy or Cache.My, or hands the array to a screen
 * controller or a private helper below. Many helpers share one pattern: find the player by id,
 * clamp hit points at zero, copy them into the group panel, then queue a visual through
 * Skill.SetSkill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Script.Evtavel;
using Script.Evtavel.JSON;
using Script.Main.Guest;
using Script.Main.Player;
using Script.Main.Screen.TabMenuLeft.submit;
using Newtonsoft.Json.Linq;
using Script.MethodEvent.MobEvent;
using Script.MethodEvent.NangCap;
using Script.MethodEvent.Players;
using Script.MethodEvent.Shop;

namespace Script.MethodEvent
{
	public static class ListenArrayListMessage
	{
		/// <summary>
		/// A branch that returns ends the scan. Other branches let the later tests run, which
		/// changes nothing because a status equals at most one literal. Only the two keys handled
		/// before the parse need a fixed place: they must come before it, because their payload is
		/// never parsed as JSON.
		/// </summary>
		public static void Listen(ArrayList data)
		{
			var status = data[0].ToString();
			if (status == "used")
			{
				SocketItem.UpdateNoticeItem(data);
				return;
			}
			
			if (status == "del_mob")
			{
				CallUI.DelPlayer(data[1].ToString());
				return;
			}
			
			// From here on, data[1] must hold JSON array text, because JArray.Parse throws on
			// anything else. A new key whose payload is not an array belongs above this line, next
			// to "used" and "del_mob".
			var _data = JArray.Parse(data[1].ToString());
			if (status == "ju_bar")
			{
				// Payload is [playerId, mp]. Only the "mp" stat is overwritten; the other stats
				// keep their values.
				var pl = CallUI.GetMy(_data[0] + "");
				if (pl)
				{
					var mp = _data[1].ToObject<int>();
					pl.My.info.chiso["mp"] = mp;
				}
			}
			
			
			//call event
			if (status == "wheel")
			{
				LuckyWheelScriptControllers.Static.CallSocket(_data);
				return;
			}

			// Payload is [petId, newExp, remainingQuantity, consumedItemId]. Both lookups search
			// the local player's bag by the "id" field compared as a string.
			if (status == "pet::exp")
			{
				var petId = _data[0] + "";
				var exp = _data[1].ToObject<int>();
				var soluong = _data[2].ToObject<int>();

				var itemID = _data[3] + "";
				
				var pl = CallUI.GetMy();
				if (pl)
				{
					var itemPet = pl.My.ruong.data.Find(e=> e["id"] +"" == petId);
					if (itemPet != null)
						itemPet["exp"] = exp;

					// The consumed item gets the server's remaining count. When that count is 0 or
					// less, the entry is removed from the bag list instead of being kept at zero.
					var itemTopetHrer = pl.My.ruong.data.Find(e=> e["id"] +"" == itemID);
					if (itemTopetHrer != null)
					{
						itemTopetHrer["soluong"] = soluong;
						if (soluong <= 0)
							pl.My.ruong.data.Remove(itemTopetHrer);
					}
					
					CallUI.CloseNotice();
				}
			}

			if (status == "game:tx")
			{
				TaiXiuGameControllers.Static.DataSocket(_data);
			}
			if (status == "ad_subcode")
			{
				GiftCodeAdminControllers.Static.ReviceCode(_data);
			}
			// "event_t" only stores the event list, while "res_evt" also asks the event screen to
			// refresh. Both assume Cache.My is set.
			if (status == "event_t")
			{
				var eventList = _data[0].ToObject<UsersEventsClass>();
				Cache.My.My.events = eventList;
			}
			if (status == "res_evt")
			{
				var eventList = _data[0].ToObject<UsersEventsClass>();
				Cache.My.My.events = eventList;
				EventMainControllers.Static.CallFromSocket();
			}

			if (status == "revice_mob_w")
			{
				ElementOnMap.InsertMobFromWork(_data);
			}

			// Replaces the whole bag item list of the given player. The storage screen is
			// refreshed only when the id is the local player's, and this happens even if no player
			// object was found.
			if (status == "u_k_r_d")
			{
				var id = _data[0]+"";
				var playerClient = CallUI.GetMy(id);
				if (playerClient)
				{
					var list = _data[1].ToObject<List<JObject>>();
					playerClient.My.ruong.data = list;
					
				}

				if (id == Cache.Id)
				{
					RuongDoKhoDoControllers.Instance.CallUpdateThem();
				}

			}

			if (status == "U-amount")
			{
				var id = _data[0] + "";
				var playerClient = CallUI.GetMy(id);
				if (playerClient)
				{
					var tien = _data[1].ToObject<UsersTienClas>();
					playerClient.My.tien = tien;
				}
			}

			if (status == "kg_list")
			{
				KiGuiKiGui.Instance.CallDataSocket(_data);
			}

			if (status == "kg_listmy")
			{
				KiGuiKiGuiMy.Instance.CallDataSocket(_data);
			}
			if (status == "se_revice")
			{
				// The localized template takes the formatted quantity as {0} and the product name
				// as {1}.
				var msgId = "sell_revice";
				var msgiden = Msg.Sub(msgId);

				var soluong = Cover.Long(_data[0]);
				var msgA1 = msgiden.Replace("{0}", Cover.NumberFormat(soluong));

				var tensp = Cover.String(_data[1]);
				CallUI.NoticeBar(msgA1.Replace("{1}", tensp));
			}

			if (status == "U-bag")
			{
				var id = _data[0] + "";
				var playerClient = CallUI.GetMy(id);
				if (playerClient)
				{
					var data1 = _data[1].ToObject<UsersRuongClass>();
					playerClient.My.ruong = data1;
				}
			}

			if (status == "u_player")
			{
				var id = _data[0] + "";
				var playerClient = CallUI.GetMy(id);
				if (playerClient)
				{
					var data1 = _data[1].ToObject<UsersClass>();
					playerClient.My = data1;
					playerClient.CallUpdateName();
					playerClient.LoadAsset();
				}
			}

			if (status == "u_active")
			{
				var id = _data[0] + "";
				var playerClient = CallUI.GetMy(id);
				if (playerClient)
				{
					var data1 = _data[1].ToObject<UsersInfoActiveClass>();
					playerClient.My.info.active = data1;
				}
			}
				

			if (status == "pvp_time")
			{
				PvpInputUI.Static.UpdateCallEvent3(_data);
				return;
			}

			// This payload is ordered [stats, playerId], the reverse of most keys here. The whole
			// stat dictionary is replaced, not merged.
			if (status == "updatemaxcs")
			{
				Dictionary<string, int> chiso = _data[0].ToObject<Dictionary<string, int>>();
				PlayerBase mainplayer = CallUI.GetMy(_data[1] + "");
				if (mainplayer)
				{
					mainplayer.My.info.chiso = chiso;
				}
			}

			if (status == "hi-t_13")
			{
				PlayerBase mainplayer = CallUI.GetMy(_data[0] + "");
				if (mainplayer)
				{
					var data1 = _data[1].ToObject<UsersInfoHideClass>();
					mainplayer.My.info.hide = data1;
					mainplayer.UpdateHideObject();
				}
			}

			if (status == "moipk")
			{
				PvpInputUI.Static.CallEvent2(_data);
				return;
			}

			// The early return on a missing local player also skips every later test. That has no
			// effect, since no other key can match.
			if (status == "master_beri")
			{
				if (Cache.My == null)return;
				Cache.My.My.tien.beri = _data[0].ToObject<long>();
			}
		
			if (status == "master_ruby")
			{
				if (Cache.My == null)return;
				var ruby = _data[0].ToObject<long>();
				Cache.My.My.tien.ruby = ruby;
				
				// The notice shows the raw ruby value from the payload, unformatted, in place of
				// {0}.
				var msg = Msg.Sub("pay_success_ruby_vl").Replace("{0}", _data[0].ToObject<long>()+"");
				CallUI.NoticeBar(msg);
			}
			
			// The quest screen is reloaded even when the player id is not found, so it redraws
			// from whatever state it already holds.
			if (status == "questNext")
			{
				var id = _data[0] + "";
				var arr = _data[1].ToObject<UsersInfoNhiemVuClass>();

				var _myPlayer = CallUI.GetMy(id);
				if (_myPlayer)
				{
					_myPlayer.My.info.nhiemvu = arr;
				}
				
				MyAction.ReloadQuestInScreen();
			}
			
			// The local count is first incremented; if the payload has an element, that value then
			// overwrites it, so the increment counts only for empty payloads. A progress chat
			// fires on every multiple of 5. Example: the server sends 10, 10 % 5 == 0, and "{0}"
			// becomes "10".
			if (status == "up_questHave")
			{
				
				var _myPlayer = CallUI.GetMy();
				_myPlayer.My.info.nhiemvu.have++;

				if (_data.Count >= 1)
				{
					var kill = _data[0].ToObject<int>();
					_myPlayer.My.info.nhiemvu.have = kill;
				}
				
				if (_myPlayer.My.info.nhiemvu.have%5 == 0)
				{
					var m = Msg.Sub("process_question");
					m = m.Replace("{0}", _myPlayer.My.info.nhiemvu.have + "");

					_myPlayer.Chat(m);
				}
				
				MyAction.ReloadQuestInScreen();
			}
			
			//update mot lo itam nao do tang
			if (status == "uz_at")
			{
				// Payload is [bag, money, [[itemId, quantity], ...]]. Bag and money are replaced
				// first; then each pair drives a per-item notice bar. int.Parse throws if a
				// quantity is not numeric text.
				var r = _data[0].ToObject<UsersRuongClass>();
				var money = _data[1].ToObject<UsersTienClas>();
				
				var _myPlayer = CallUI.GetMy();
				if (_myPlayer)
				{
					_myPlayer.My.ruong = r;
					_myPlayer.My.tien = money;
				}
				
				foreach (var _item in _data[2].ToObject<List<ArrayList>>())
				{
					var id = _item[0]+"";
					var soluong = int.Parse(_item[1]+"");
					
					MyAction.NoticeBarUpdateItem(id, soluong);
				}
				
				CallUI.CloseNotice();

				return;
			}

			if (status == "clan_updated_quest")
			{
				ClanIndexPanelControllers.Instance.UpdateQuestForClan(_data);
			}

			if (status == "clan_quyen")
			{
				ClanIndexPanelControllers.Instance.CallQuyenGopData(_data);
			}
			
			// Payload is [amount, secondAmount]. Both are formatted into {0} and {1} of the
			// localized clan notice.
			if (status == "clan_moneyneed")
			{
				var iden = Msg.Sub("clan_notice_money");
				var soluong = _data[0].ToObject<long>();
				var mlk = _data[1].ToObject<long>();
				var msg = iden.Replace("{0}", Cover.NumberFormat(soluong))
					.Replace("{1}", Cover.NumberFormat(mlk));
				CallUI.Notice(msg);
				return;
			}
			
			if (status == "clan_u_level")
			{
				ClanIndexPanelControllers.Instance.CallUpdatedLevel(_data);
				return;
			}
			if (status == "baseMoMo")
			{
				NapTheInput.Instance.GetMomo().UpdateJ(_data);
				return;
			}
			
			if (status == "-02918")
			{
				var pl = CallUI.GetMy();
				if (pl)
				{
					pl.My.info.nhiemVuClan = _data[0].ToObject<UsersInfoNhiemVuClanClass>();
				}
				return;
			}

			if (status == "r-d-i")
			{
				var id = _data[0]+"";
				var class1 = _data[1].ToObject<UsersRuongClass>();
				var pl = CallUI.GetMy(id);
				if (pl)
				{
					pl.My.ruong = class1;
				}
				return;
			}
			
			if (status == "m-i-o")
			{
				CallUI.OpenBox("hanhtrang", "use");
				return;
			}

			if (status == "closeNotice")
			{
				CallUI.CloseNotice();
				return;
			}

			if (status == "m_ctop")
			{
				CallUI.Setting("bxh", _data);
				return;
			}
			
			// Subtracts a quantity from one local bag entry. Example: an entry holding 5 with sl 2
			// keeps 3. An entry holding 3 with sl 5 drops to -2, so it is removed rather than
			// stored negative. Unknown ids are ignored.
			if (status == "subItem")
			{
				if(Cache.My == null)return;
				var id = _data[0]+"";
				var sl = Cover.Int(_data[1]);

				var iskunt = Cache.My.My.ruong.data.Find(e=> Cover.String(e["id"]) == id);
				if (iskunt != null)
				{
					var tslhiem1 = Cover.Int(iskunt["soluong"]);
					tslhiem1 -= sl;
					if (tslhiem1 <= 0)
					{ 
						Cache.My.My.ruong.data.Remove(iskunt);
					}
					else
					{
						iskunt["soluong"] = tslhiem1;
					}
				}

				return;
			}
			
			if (status == "lucky")
			{
				RuongLuckyScript.Instance.CallT(_data);
				return;
			}
			// The first element is looked up as a player id, and the second is a message key that
			// the found player speaks as chat.
			if (status == "-mboss")
			{
				var mapId = _data[0] + "";
				var msgM = _data[1] + "";

				var pl = CallUI.GetMy(mapId);
				if (pl)
				{
					pl.Chat(Msg.Sub(msgM));
				}
			}

			// The template receives the second element as {0} and the first as {1}, so the order
			// differs from the payload order.
			if (status == "0x1ef")
			{
				var map = Cover.String(_data[0]);
				var msgM = Cover.String(_data[1]);
				var msg = Msg.Sub("bos_kill_p");
				msg = msg.Replace("{1}", map);
				msg = msg.Replace("{0}", msgM);
				NoticeBottom.Instance.Add(msg);
			}

			if (status == "group")
			{
				GroupPlayers.Instance.Server(_data);
				return;
			}

			if (status == "zone")
			{
				SettingUIZone.Static.HandleDataFromServer(_data);
				return;
			}

			// Payload is [playerId, [left, right, up, down]]. Each direction is held only when its
			// byte equals 1, so any other value releases it. The array needs at least four
			// entries.
			if (status == "mvk")
			{
				PlayerBase mainplayer = CallUI.GetMy(_data[0] + "");
				if (mainplayer)
				{
					var keys = _data[1].ToObject<byte[]>();
					
					mainplayer.UpdateMovePlayer("Left", keys[0] == 1);
					mainplayer.UpdateMovePlayer("Right", keys[1] == 1);
					mainplayer.UpdateMovePlayer("Up", keys[2] == 1);
					mainplayer.UpdateMovePlayer("Down", keys[3] == 1);
				}
			}
		
			// Revives the player at exactly 1 hp and makes it visible. Only the local player's
			// open notice is closed.
			if (status == "hsvl")
			{
				var id = _data[0] + ""; 
				var pl = CallUI.GetMy(id);
				if (pl)
				{
					pl.My.info.chiso["hp"] = 1;
					pl.Show();
					if (GroupPlayers.Instance.HaveInGroup(id))
					{
						GroupPlayers.Instance.UpdateHp(id, pl.My.info.chiso["hp"], pl.My.info.chiso["hpmax"]);
					}
				}

				if (id == Cache.Id)
				{
					CallUI.CloseNotice();
				}
				return;
			}
			// Payload is [playerId, hp, hpMax, money]. A negative hp is stored as 0. The "buffhs"
			// effect is played on the player before the group panel gets the new values.
			if (status == "hsrb")
			{
				var id = _data[0] + ""; 
				var pl = CallUI.GetMy(id);
				if (pl)
				{
					var hp = _data[1].ToObject<int>();
					var hpmax = _data[2].ToObject<int>();
					var tien = _data[3].ToObject<UsersTienClas>();

					if (hp < 0)
						hp = 0;
					
					pl.My.info.chiso["hp"] = hp;
					pl.My.info.chiso["hpmax"] = hpmax;
					pl.My.tien = tien;
					SkillCollider.Add(id, "buffhs", "eff");

					if (GroupPlayers.Instance.HaveInGroup(id))
					{
						GroupPlayers.Instance.UpdateHp(id, pl.My.info.chiso["hp"], pl.My.info.chiso["hpmax"]);
					}
				}

				if (id == Cache.Id)
				{
					CallUI.CloseNotice();
				}
				return;
			}
			// Sets the player's byte flag in its base info and redraws the name, which is where
			// that flag is shown.
			if (status == "set_co")
			{
				string id = _data[0] + "";
				byte co = Cover.Byte(_data[1]);
			
				PlayerBase mainplayer = CallUI.GetMy(id);
				if (mainplayer)
				{
					mainplayer.My.info.coban.co = co;
					mainplayer.CallUpdateName();
				}
			}

			// Both message templates use "$" as their only placeholder, filled with the first
			// payload element as text.
			if (status == "log_await")
			{
				var msg = Msg.Sub("login_timeout");
				var co = _data[0].ToString();
				
				CallUI.Notice(msg.Replace("$", co));
				return;
			}
			if (status == "co_time")
			{
				var msg = Msg.Sub("co_time");
				var co = _data[0].ToString();
				
				CallUI.NoticeBar(msg.Replace("$", co));
				return;
			}
			// The open box is closed before the local-player check, so it closes even when no
			// local player exists. Skills and stats are then replaced together from [skills,
			// stats].
			if (status == "lernt_skill")
			{
				CallUI.CloseBox();
				
				if (Cache.My == null)return;
				
				var skills = _data[0];
				Cache.My.My.skill = skills.ToObject<List<JArray>>();
				Cache.My.My.info.chiso = Cover.CoverChiSo(_data[1]);
				CallUI.Notice(Msg.Sub("skill_lert_ok"));
				return;
			}

			if (status == "noclan")
			{
				Clan.KhongCoClan(_data);
				return;
			}

			if (status == "clan_role")
			{
				Clan.LoadRole();
				return;
			}

			if (status == "fri_view")
			{
				FriendsControllers.Instance.FriendViewOnSocket(_data);
				return;
			}
			
			//status Thanh vien bang cap nhat chi so khi duoc hop nhat vao
			if (status == "clan_buff_updated")
			{
				Clan.UpdateChiSoClan(_data);
				return;
			}

			if (status == "clan_online")
			{
				Clan.UpdateStatusOnline(_data);
				return;
			}

			if (status == "clan_up_buff")
			{
				Clan.BuffClan();
				return;
			}
			
			if (status == "clan_up_tn")
			{
				Clan.UpdateTiemNang(_data);
				return;
			}
			
			if (status == "map_upRole")
			{
				Clan.UpdateRolePlayerInMap(_data);
				return;
			}
			
			if (status == "clan_upRole")
			{
				Clan.UpdateRightInListData(_data);
				return;
			}
			
			if (status == "clan_moi")
			{
				Clan.XuLyLoiMoiVaoBang(_data);
				return;
			}

			// These four clan member updates do not return, so the scan continues; this is
			// harmless for the same single-match reason.
			if (status == "clan_duyet_del")
			{
				ClanIndexMenberXinControllers.Instance.DeleteMemberFromSocket(_data);
			}
			
			if (status == "clan_newbie")
			{
				ClanIndexMenbersPanelControllers.Instance.UpdateNewMemberFromSocket(_data);
			}
			
			if (status == "clan_mem_xin")
			{
				ClanIndexMenberXinControllers.Instance.AddMemberFromSocket(_data);
			}
			
			if (status == "clan_del_mem")
			{
				ClanIndexMenbersPanelControllers.Instance.DeleteMemberFromSocket(_data);
			}
			
			if (status == "clan_load")
			{
				Clan.GetProfileClan();
				return;
			}
			
			if (status == "clan_notice_up")
			{
				ClanIndexPanelControllers.Instance.UpdateNoticeFromServer(_data);
				return;
			}

			if (status == "ctgm")
			{
				ChatWorldControllers.Instance.UpdateMoneyWhenChat(_data);
				return;
			}
			
			//get data cu
			if (status == "ctg")
			{
				ChatWorldControllers.Instance.SetDataFromServer(_data);
				return;
			}
			if (status == "smsn")
			{
				SmsListControllers.Instance.InsertFromSocketIO(_data);
				return;
			}
			if (status == "smsp")
			{
				SmsListControllers.Instance.InsertPlayerFromSocketIO(_data);
				return;
			}
			
			if (status == "ms_i_r")
			{
				SkillCollider.Listen(_data);
				return;
			}
			
			if (status == "m_r_l_u")
			{
				RenLuyenBoxMenu.Instance.UpdateFromSocket(_data);
			}
			
			if (status == "out")
			{
				DangNhapTuXa(_data);
			}

			if (status == "C_MSG")
			{
				ElementOnMap.Chat(_data);
			}

			if (status == "map_temp")
			{
				ElementOnMap.UpdateListItem(_data);
			}

			//sua them thong tin ban be
			if (status == "jonewf")
			{
				FriendsControllers.Instance.UpdateFromSocket(_data);
			}

			if (status == "reg")
			{
				DangKyTaiKhoan.XuLyMsgDangKy(_data);
			}

			if (status == "pl_lea")
			{
				ElementOnMap.LeaveMapPlayer(_data);
			}

			if (status == "pl_jump")
			{
				ElementOnMap.UpdateJumpPlayer(_data);
			}

			if (status == "m_service_list")
			{
				ElementOnMap.RenderObjectToMap(_data);
			}

			if (status == "pl_join")
			{
				ElementOnMap.Player(_data);
			}
			if (status == "playerJoin")
			{
				ElementOnMap.Player(_data);
			}

			if (status == "pl_move")
			{
				ElementOnMap.UpdateMovePlayer(_data);
			}

			if (status == "pl_moveNow")
			{
				ElementOnMap.UpdateMovePlayer2(_data);
			}

			if (status == "NEW")
			{
				TaoNhanVatMoi.XuLyDoiTuong(_data);
			}

			if (status == "hex")
			{
				DangKyTaiKhoan.XuLyCaptChaFromServer(_data);
			}

			if (status == "used_updated")
			{
				SocketItem.UpdateItem(_data);
			}

			//hoi mp
			if (status == "-18")
			{
				SocketItem.UpdataThucAn(_data);
			}

			//Eff player 
			if (status == "-28")
			{
				UpdateEffPlayer(_data);
			}

			//Hoi mau 15
			if (status == "HP_15")
			{
				UpdateHp15(_data);
			}

			//update hieu ung eff 1 giay
			if (status == "~1S")
			{
				UpdateHieuUng1Giay(_data);
			}

			if (status == "BOSS_SPAWN")
			{
				ThongBaoBossHoiSinh(_data);
			}

			//Giảm Máu Tu : trung map
			if (status == "-25")
			{
				CapNhatHP(_data);
			}

		

			//Cập nhật chat local
			if (status == "-29")
			{
				CapNhatChat(_data);
			}

			//Cập nhật đòn đánh local
			if (status == "-17")
			{
				CapNhatDonDanh(_data);
			}

			//xử lý hiệu ứng đòn đánh qua webssoket
			if (status == "-16")
			{
				XuLyHieuUngDonDanh(_data);
			}


			//BAN HET MAU
			if (status == "-26")
			{
				DoiPhuongKietSuc(_data);
			}

			//update HP BI TRU
			if (status == "-27")
			{
				TruHpDoiPhuong(_data);
			}

			//load và update skill
			if (status == "-24")
			{
				UpdateSKill(_data);
			}

			//gian exp va hoi mp
			if (status == "-22")
			{
				CongExp(_data);
			}
			
			if (status == "-23")
			{
				UpdateCoBan(_data);
			}

			//update mp do skill
			if (status == "MP_15")
			{
				UpdateMp15Giay(_data);
			}

			if (status == "-15")
			{
				UpdateKhiDungKiNang(_data);
			}
			
			if (status == "shop")
			{
				SocketShop.ListenSocket(_data);
			}

			if (status == "nangcap")
			{
				NangCapSocket.Listen(_data);
			}

			if (status == "duclo")
			{
				NangCapSocket.DucLo(_data);
			}
			
			if (status == "khamda")
			{
				NangCapSocket.KhamDa(_data);
			}
			
			if (status == "-17-16")
			{
				XuLyHieuUngDonDanhCungCapNhatDonDanh(_data);
			}
			
			// The payload holds a message key, not text. "n_t_c" shows it in a notice dialog and
			// "n_t_B" in the notice bar.
			if (status == "n_t_c")
			{
				var msg = Cover.String(_data[0]);
				CallUI.Notice(Msg.Sub(msg));
			}
			
			if (status == "n_t_B")
			{
				var msg = Cover.String(_data[0]);
				CallUI.NoticeBar(Msg.Sub(msg));
			}
			
			if (status == "m_item")
			{
				SocketItemMap.ListenSocketVoidItem(_data);
			}

			if (status == "mItem_useUp")
			{
				SocketItem.UpdateSkinPlayer(_data);
			}
			
			if (status == "u_T_aq")
			{
				SocketItem.UpdateUseFruit(_data);
			}
			
			if (status == "mS_s_k")
			{
				PlayerLoopSkill.UpdateSkinFromSkill(_data);
			}

			// "hp" moves Cache.TimeHp and any other value moves Cache.TimeMp, to DateNow plus 3000
			// in whatever unit DateNow returns.
			if (status == "uz_h_m")
			{
				if (Cover.String(_data[0]) == "hp")
				{
					Cache.TimeHp = Function.DateNow() + 3000;
				}
				else
				{
					Cache.TimeMp = Function.DateNow() + 3000;
				}
			}
			
			if (status == "0zvt01e")
			{
				UpdateClanInfo(_data);
			}
			if (status == "pt_Data")
			{
				Clan.HandleDataClanFromSocket(_data);
			}
			if (status == "ptcreatesuccess")
			{
				Clan.ClanCreateSuccessNotice(_data);
			}
			if (status == "mpt_sea")
			{
				ClanListClanControllers.Instance.UpdateList(_data);
			}
			
			// Fills "$" of the localized level-up text with the second payload element and shows
			// it as the player's own chat.
			if (status == "lvup")
			{
				PlayerBase _mainplayer = CallUI.GetMy(_data[0]+"");
				if (_mainplayer)
				{
					var msgM = Msg.Sub("levelup");
					msgM = msgM.Replace("$", _data[1]+"");
					_mainplayer.Chat(msgM);
				}
			}

			if (status == "finishQuest")
			{
				PlayerBase _mainplayer = CallUI.GetMy(_data[0]+"");
				if (_mainplayer)
				{
					_mainplayer.Chat(Msg.Sub("finishQuest"));
				}
			}
			
		}
		
		/// <summary>
		/// Payload is [clanInfo, playerId]. The name is redrawn because it shows clan data.
		/// </summary>
		private static void UpdateClanInfo(JArray t)
		{
			var data = t[0].ToObject<UsersInfoClan>();
			PlayerBase player = CallUI.GetMy(t[1] + "");
			if (player)
			{
				player.My.info.clan = data;
				player.CallUpdateName();
			}
		}
		/// <summary>
		/// The game is exited first. The notice then depends on the first element: "a" selects
		/// "login_nick", and any other value selects "login_play".
		/// </summary>
		private static void DangNhapTuXa(JArray t)
		{
			ExitGame.ThoatGame();
			var trangCopy = t[0] + "";
			if (trangCopy == "a")
			{
				CallUI.Notice(Msg.Sub("login_nick"));
				return;
			}
			CallUI.Notice(Msg.Sub("login_play"));
		}
		
		/// <summary>
		/// Payload is [skillId, value, value, mp]. Only the local player is affected, and the
		/// matching skill row is located by its index-0 id. Indexes 2 and 4 of that row are
		/// overwritten. Mp is written only when the skill exists, since a missing skill returns
		/// first.
		/// </summary>
		private static void UpdateKhiDungKiNang(JArray data)
		{
			string id = Cover.String(data[0]);
			string skillEnd = Cover.String(data[1]);
			string chuan = Cover.String(data[2]);
			int mp = Cover.CoverGiaTriChiSo(data[3]);

			if (!Cache.My)
				return;

			var skillCopy = Cache.My.My.skill.Find(e => e[0] + "" == id);
			if (skillCopy == null)
				return;

			skillCopy[2] = skillEnd;
			skillCopy[4] = chuan;
			Cache.My.My.info.chiso["mp"] = mp;
		}
		private static void GetPlayer()
		{

		}
		/// <summary>
		/// Mp is stored as an absolute value. The popup then gets the skill id as its value, with
		/// who set to 2 and type "conghp".
		/// </summary>
		private static void UpdateMp15Giay(JArray data)
		{
			var idPlayer = data[0]+"";
			var mp = Cover.CoverGiaTriChiSo(data[1]);
			var skillId = data[2]+"";

			var Player = CallUI.GetMy(idPlayer);

			if (!Player)
			{
				GetPlayer();
				return;
			}

			Player.My.info.chiso["mp"] = mp;

			JObject e3 = new JObject();
			e3.Add("from", idPlayer);
			e3.Add("who", 2);
			e3.Add("type", "conghp");
			e3.Add("value", skillId);
			Skill.SetSkill(e3);
		}
		private static void UpdateCoBan(JArray data)
		{
			var idPlayer = data[0]+"";
			
			var cs = Cover.CoverCoBan(data[1]);

			var Player = CallUI.GetMy(idPlayer);

			if (!Player)
			{
				GetPlayer();
				return;
			}

			Player.My.info.coban = cs;

		}

		/// <summary>
		/// Payload layout is [playerId, display, exp, skillId, skillEnd, training]. Index 3 of the
		/// matching skill row is updated unless the skill id is empty or skillEnd is "s". Both
		/// training fields receive the same data[5] value.
		/// </summary>
		private static void CongExp(JArray data)
		{
			string idPlayer = data[0]+"";
			string dName = data[1]+"";
			JToken exp = data[2];
			string skillId = data[3]+"";
			string skillEnd = data[4]+"";

			var Player = CallUI.GetMy(idPlayer); ;

			if (!Player)
			{
				GetPlayer();
				return;
			}

			if (skillId.Length >= 1 && skillEnd != "s")
			{
				var _skillPlayerCopy = Player.My.skill.Find(e => e[0] + "" == skillId);
				if (_skillPlayerCopy != null)
				{
					_skillPlayerCopy[3] = skillEnd;
				}
			}

			Player.My.info.coban.exp = Cover.Long(exp);
			Player.My.info.coban.renluyen = Cover.Long(data[5]);
			Player.My.info.coban.renLuyenAll = Cover.Long(data[5]);

			// The display element is read twice: once as text for the popup and once as an int
			// that gates it. A value of 0 or less updates exp silently. A value that is not
			// numeric makes ToObject throw after the state is already written.
			if (data[1].ToObject<int>() >= 1)
			{
				JObject e3 = new JObject();
				e3.Add("from", idPlayer);
				e3.Add("type", "congexp");
				e3.Add("value", dName);
				Skill.SetSkill(e3);
			}

		}

		/// <summary>
		/// Replaces the local player's whole skill list with the server's rows.
		/// </summary>
		private static void UpdateSKill(JArray data)
		{
			List<JArray> skillMain = data[0].ToObject<List<JArray>>();
			PlayerBase mainplayer = CallUI.GetMy();
			if (mainplayer)
			{
				mainplayer.My.skill = skillMain;
			}
		}

		/// <summary>
		/// Stores the new absolute hp and clamps it at 0 before the group panel reads it. Example:
		/// -12 becomes 0, so the bar never shows a negative value.
		/// </summary>
		private static void TruHpDoiPhuong(JArray data)
		{
			var id = data[0]+"";
			var hp = Cover.CoverGiaTriChiSo(data[1]);

			var Player = CallUI.GetMy(id); ;
			if (!Player)
			{
				GetPlayer();
				return;
			}

			Player.My.info.chiso["hp"] = hp;

			if (Player.My.info.chiso["hp"] < 0)
			{
				Player.My.info.chiso["hp"] = 0;
			}


			if (GroupPlayers.Instance.HaveInGroup(id))
			{
				GroupPlayers.Instance.UpdateHp(id, Player.My.info.chiso["hp"], Player.My.info.chiso["hpmax"]);
			}

		}
		/// <summary>
		/// Forces hp to 0, redraws the bar, and runs the mob-death skill handling for the same id.
		/// The group panel gets 0 directly instead of rereading the stat.
		/// </summary>
		private static void DoiPhuongKietSuc(JArray data)
		{
			var id = data[0]+"";

			var Player = CallUI.GetMy(id);

			if (!Player)
			{
				GetPlayer();
				return;
			}

			Player.My.info.chiso["hp"] = 0;
			Player.UpdateBarHp();
			MobDie.SetSkillMobDie(id);
			
			if (GroupPlayers.Instance.HaveInGroup(id))
			{
				GroupPlayers.Instance.UpdateHp(id, 0, Player.My.info.chiso["hpmax"]);
			}
		}

		
		/// <summary>
		/// Payload is [attackArray, effectArray, [playerId, hp]]. An empty id skips the hp update.
		/// The attack update runs before the hit effect, so the damage popup is queued first.
		/// </summary>
		private static void XuLyHieuUngDonDanhCungCapNhatDonDanh(JArray t)
		{
			var v1 = t[0].ToObject<JArray>();
			var v2 = t[1].ToObject<JArray>();
			var i = t[2].ToObject<JArray>();

			var idP = Cover.String(i[0]);

			if (idP != "")
			{
				var pl = CallUI.GetMy(idP);
				if (pl)
				{
					pl.My.info.chiso["hp"] = Cover.CoverGiaTriChiSo(i[1]);
					if (pl.My.info.chiso["hp"] < 0)
						pl.My.info.chiso["hp"] = 0;
					
					if (GroupPlayers.Instance.HaveInGroup(idP))
					{
						GroupPlayers.Instance.UpdateHp(idP, pl.My.info.chiso["hp"], pl.My.info.chiso["hpmax"]);
					}
				}
			}

			CapNhatDonDanh(v1);
			XuLyHieuUngDonDanh(v2);
		}
		
		/// <summary>
		/// Of the six fields, only damage, skill id, target and type reach SkillCollider. An empty
		/// type falls back to the skill id as the effect name.
		/// </summary>
		private static void XuLyHieuUngDonDanh(JArray data)
		{
			var idPUse = Cover.String(data[0]);
			var dmg = Cover.String(data[1]);
			var skillId = Cover.String(data[2]);
			var idTakeuseR = Cover.String(data[3]);
			var callType = Cover.String(data[4]);
			var typeA = Cover.String(data[5]);
			
			SkillCollider.Add(idTakeuseR, skillId, typeA.Length >= 1 ? typeA : skillId, null, dmg);
		}
		/// <summary>
		/// Payload is [skillId, attackerId, damage, targetId, hpOrEmpty]. The literal "empty" in
		/// the fifth slot leaves the attacker's hp untouched. The damage popup is queued from the
		/// attacker toward the target id in every case once the attacker is found.
		/// </summary>
		private static void CapNhatDonDanh(JArray data)
		{
			string skillId = data[0]+"";
			string idPUse = data[1]+"";
			string dmg = data[2]+"";
			string idPTake = data[3]+"";
			
			var usPl = CallUI.GetMy(idPUse);

			if (!usPl)
			{
				GetPlayer();
				return;
			}

			if (data[4]+"" != "empty")
			{
				usPl.My.info.chiso["hp"] = Cover.CoverGiaTriChiSo(data[4]);
				if (usPl.My.info.chiso["hp"] < 0)
					usPl.My.info.chiso["hp"] = 0;

				if (GroupPlayers.Instance.HaveInGroup(idPUse))
				{
					GroupPlayers.Instance.UpdateHp(idPUse, usPl.My.info.chiso["hp"], usPl.My.info.chiso["hpmax"]);
				}

				usPl.UpdateBarHp();
			}

			JObject p1 = new JObject();
			p1.Add("from", idPUse);
			p1.Add("type", "hp");
			p1.Add("value", dmg);
			p1.Add("who", idPTake);

			Skill.SetSkill(p1);

		}
		private static void CapNhatChat(JArray data)
		{
			string id = data[0]+"";
			string chatMsg = data[1]+"";

			var Player = CallUI.GetMy(id);

			if (!Player)
			{
				GetPlayer();
				return;
			}

			Player.Chat(chatMsg);

		}
		/// <summary>
		/// Hp comes from data[1] and is clamped at 0. The payload length then picks extra work.
		/// With 6 elements, mp is taken from [2] and [5] is shown as "-N HP". With 5 elements, mp
		/// is taken from [2], and [3] and [4] are shown as gains only when at least 1. Example:
		/// [id, 80, 40, 15, 0] sets hp 80 and mp 40, then shows "15 HP" with no MP popup.
		/// </summary>
		private static void CapNhatHP(JArray data)
		{
			string id = data[0]+"";

			var player = CallUI.GetMy(id);

			if (!player)
			{
				GetPlayer();
				return;
			}

			player.My.info.chiso["hp"] = Cover.CoverGiaTriChiSo(data[1]);
			if (player.My.info.chiso["hp"] < 0)
				player.My.info.chiso["hp"] = 0;
			
			if (GroupPlayers.Instance.HaveInGroup(id))
			{
				GroupPlayers.Instance.UpdateHp(id, player.My.info.chiso["hp"], player.My.info.chiso["hpmax"]);
			}

			if (data.Count == 6)
			{
				player.My.info.chiso["mp"] = Cover.CoverGiaTriChiSo(data[2]);
				int hpNhan2 = Cover.CoverGiaTriChiSo(data[5]);
				//hp tu quai 
				JObject p4 = new JObject();
				p4.Add("from", id);
				p4.Add("type", "hp");
				p4.Add("value", "-" + hpNhan2+" HP");
				p4.Add("who", 11);

				Skill.SetSkill(p4);
			}

			if (data.Count == 5)
			{
				player.My.info.chiso["mp"] = Cover.CoverGiaTriChiSo(data[2]);
				int hpNhan = Cover.CoverGiaTriChiSo(data[3]);
				int mpNhan = Cover.CoverGiaTriChiSo(data[4]);

				if (hpNhan >= 1)
				{
					//hp tu uong thu
					JObject p2 = new JObject();
					p2.Add("from", id);
					p2.Add("type", "hp");
					p2.Add("value", hpNhan + " HP");
					p2.Add("who", 9);
					Skill.SetSkill(p2);
				}

				if (mpNhan >= 1)
				{
					// mp tu uong thu
					JObject p3 = new JObject();
					p3.Add("from", id);
					p3.Add("type", "hp");
					p3.Add("value", mpNhan + " MP");
					p3.Add("who", 10);
					Skill.SetSkill(p3);
				}

			
			}

			// The player's object is activated before the bar redraws, so a hidden player becomes
			// visible again on any hp update.
			player.gameObject.SetActive(true);
			player.UpdateBarHp(false);
			
		}
		/// <summary>
		/// Payload is [mapId, hp, bossKey]. The map id is replaced by its localized name when
		/// Cache.Map contains it; otherwise the raw id is printed. The template takes name {0}, map
		/// {1} and hp {2}.
		/// </summary>
		private static void ThongBaoBossHoiSinh(JArray data)
		{
			string mapID = Cover.String(data[0]);
			string name = Cover.String(data[2]);
			string hp = Cover.String(data[1]);

			var _map = Cache.Map.Find(e => e.id == mapID);
			if(_map != null)
				mapID = Msg.Sub(_map.name);
					
			name = Msg.Sub(name);
			var msg = Msg.Sub("boss_span");
			msg = msg.Replace("{0}", name);
			msg = msg.Replace("{1}", mapID);
			msg = msg.Replace("{2}", hp);
			

			NoticeBottom.Instance.Add(msg);

		}
		/// <summary>
		/// Maps [playerId, attribute, newValue, duration] onto one "effectOneSeconds" request; the
		/// duration is the "value" field.
		/// </summary>
		private static void UpdateHieuUng1Giay(JArray data)
		{
			string id = data[0]+"";
			string key = data[1]+"";
			string val = data[2]+"";
			string time = data[3]+"";

			JObject p1 = new JObject();
			p1.Add("from", id);
			p1.Add("type", "effectOneSeconds");
			p1.Add("value", time);
			p1.Add("newvalue", val);
			p1.Add("thuoctinh", key);
			Skill.SetSkill(p1);
		}
		/// <summary>
		/// data[1] is the new absolute hp and data[2] is only the text shown in the heal popup, so
		/// the two can differ.
		/// </summary>
		private static void UpdateHp15(JArray data)
		{
			string id = data[0]+"";
			string hp = data[2]+"";

			var Player = CallUI.GetMy(id); 


			if (!Player)
			{
				GetPlayer();
				return;
			}

			Player.My.info.chiso["hp"] = Cover.CoverGiaTriChiSo(data[1]);
			if (Player.My.info.chiso["hp"] < 0)
				Player.My.info.chiso["hp"] = 0;

			if (GroupPlayers.Instance.HaveInGroup(id))
			{
				GroupPlayers.Instance.UpdateHp(id, Player.My.info.chiso["hp"], Player.My.info.chiso["hpmax"]);
			}
			
			//hp hoi tu skill
			JObject p4 = new JObject();
			p4.Add("from", id);
			p4.Add("who", 1);
			p4.Add("type", "conghp");
			p4.Add("value", hp);
			Skill.SetSkill(p4);
		}
		/// <summary>
		/// A null check is used here, unlike the truth tests elsewhere. The effect list is replaced
		/// only when it deserializes to non-null. Stats are skipped when the third element prints
		/// as "False". The flag is read only if a fourth element exists and is not null.
		/// </summary>
		private static void UpdateEffPlayer(JArray data)
		{
			var id = Cover.String(data[0]);
			var mang2 = data[1].ToObject<List<JArray>>();

			var myPlayer = CallUI.GetMy(id);

			if (myPlayer == null)
			{
				GetPlayer();
				return;
			}

			if (mang2 != null)
				myPlayer.My.eff = mang2;

			if (data[2] + "" != "False")
			{
				myPlayer.My.info.chiso = Cover.CoverChiSo(data[2]);
			}

			if (data.Count > 3)
			{
				if (data[3] != null)
				{
					bool ok1 = data[3].ToObject<bool>();
					myPlayer.Zoan = ok1;
				}
			}
		}
	}
}
