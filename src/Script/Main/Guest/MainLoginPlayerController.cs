/*
 * Character select screen shown after login. ScenePlayerGame receives the account's players array
 * and preloads every image their skins need while advancing the loading bar. It then shows
 * playerUI and builds one list row per character, selecting the first, or opens the create screen
 * when there are none. Rows are named by their index in _data, which clicks, arrow keys and Active
 * rely on. Left/right cycle focus over three buttons (back, new, play) and enter triggers the
 * focused one; play sends the selected character's id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using Script.Main.playerUI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Script.Main.Guest {
	public class MainLoginPlayerController : MonoBehaviour
	{
		[SerializeField] private ScrollRect listChar;
		[SerializeField] private GameObject comeBack;
		[SerializeField] private GameObject newPlayer;
		[SerializeField] private GameObject playGame;
		[SerializeField] private SpriteUI sprite;
		[SerializeField] private TextMeshProUGUI posterMoney;
		[SerializeField] private TextMeshProUGUI posterName;
		private string _language = "";
		private JArray _data = new JArray();
		/// <summary>
		/// Number of characters, set by XuLyNhanVat; up/down navigation wraps within it.
		/// </summary>
		private sbyte _soNhanVat;
		/// <summary>
		/// Index into _data of the selected character, -1 when none.
		/// </summary>
		private sbyte _nhanVatChon = -1;
		/// <summary>
		/// Focused button: 0 back, 1 new character, 2 play, -1 none.
		/// </summary>
		private sbyte _button = -1;

		private async Task<bool> LoadImages(string name, Action callback) {
			await Evtavel.Evtavel.GetTexture(name);
			callback?.Invoke();
			return true;
		}

		private void ResetData() {
			foreach (Transform a in listChar.content.transform) {
				if (a.name != "demo") {
					Destroy(a.gameObject);
				}
			}

			_data = new JArray();
		}

		private void UpdateLanguage()
		{
			
		}

		/// <summary>
		/// Switches back to the login UI and sends [8, "intz"] to recipient "-1".
		/// </summary>
		public void ExitGameSelectPlayer() {
			Sound.PlayButton();
			CallUI.ActiveUI("playerUI",false);
			CallUI.ActiveUI("loginUI",true);
			string who = "-1";
			ArrayList json = new ArrayList();
			json.Add(8);
			json.Add("intz");
			CallUI.Send(who,JsonConvert.SerializeObject(json));
		}

		public void BtnNewPlayer() {
			Sound.PlayButton();
			GameObject empty = CallUI.FindObjectByName("newPlayerUI");
			if (empty) {
				empty.GetComponent<TaoNhanVatMoi>().Open();
			} 
		}

		/// <summary>
		/// Sends [4, id] as JSON to recipient "-1"; also used by TaoNhanVatMoi once a character is
		/// created.
		/// </summary>
		public void SendToID(string t){
			string who = "-1";
			ArrayList json = new ArrayList();
			json.Add(4);
			json.Add(t);
			CallUI.Send(who,JsonConvert.SerializeObject(json));
		}

		public void BtnVaoGame() {
			Sound.PlayButton();
			if (_nhanVatChon == -1) {
				CallUI.Notice(Msg.Sub("char_non"));
				return;
			}
			JObject nhanVat = _data[_nhanVatChon].ToObject<JObject>();
			SendToID(Cover.String(nhanVat["id"]));
		}

		public void ChonNhanVat() {
			Sound.PlayButton();
			// The clicked row's name is its index in _data as set by PrintList; Convert.ToInt32
			// throws FormatException on a non-numeric name.
			int i = Convert.ToInt32(EventSystem.current.currentSelectedGameObject.name);
			ClickNumber((sbyte)i);
		}

		/// <summary>
		/// Clears the previous row's highlight, highlights the new row and fills the preview
		/// sprite, money and name from that character's entry.
		/// </summary>
		private void ClickNumber(sbyte id) {
			if (_nhanVatChon != -1)
			{
				Active(_nhanVatChon,false);
			}
			_nhanVatChon = id;
			Active(_nhanVatChon);
			JObject empty = _data[id].ToObject<JObject>();
			JObject skin = Cover.JObject(empty["skin"]);
			sprite.UpdateSprite(skin);
			sprite.HavePlayer();
			sprite.HideName();
			posterMoney.text = Cover.Int(empty["money"]).ToString();
			posterName.text = Cover.String(empty["name"]);
		}

		private void ActiveButton(bool status = true) {
			if (_button < 0 || _button > 2) {
				return;
			}
			GameObject ob = null;

			if (_button == 0) {
				ob = comeBack.transform.Find("click").gameObject;
			}

			if (_button == 1) {
				ob = newPlayer.transform.Find("click").gameObject;
			}

			if (_button == 2) {
				ob = playGame.transform.Find("click").gameObject;
			}

			if (ob) {
				ob.SetActive(status);
			}
		}

		private void Update() {
			if (Key.Down("up") || Key.Down("down") || Key.Down("left") || Key.Down("right") || Key.Down("enter")) {
				// Keyboard navigation pauses while the create-character UI exists in the scene.
				if (GameObject.Find("newPlayerUI")) {
					return;
				}
				// Example with 3 characters at index 0: up gives -1, wrapped to 2; down from 2
				// gives 3, wrapped to 0.
				if (Key.Down("up") || Key.Down("down")) {
					if (_soNhanVat > 0) {
						if (_nhanVatChon != -1) {
							Active(_nhanVatChon,false);
						}
						if (Key.Down("up")) {
							_nhanVatChon--;
						}

						if (Key.Down("down")) {
							_nhanVatChon++;
						}

						if (_nhanVatChon < 0) {
							_nhanVatChon = (sbyte)(_soNhanVat-1);
						}

						if (_nhanVatChon >= _soNhanVat) {
							_nhanVatChon = 0;
						}
						ClickNumber(_nhanVatChon);
					}
				}

				// Wraps over the three buttons the same way; from -1, right gives 0 and left gives
				// -2, wrapped to 2.
				if (Key.Down("left") || Key.Down("right")) {
					if (_button != -1) {
						ActiveButton(false);
					}

					if (Key.Down("left")) {
						_button--;
					}

					if (Key.Down("right")) {
						_button++;
					}

					if (_button < 0) {
						_button = 2;
					}
					if (_button > 2) {
						_button = 0;
					}

					ActiveButton(true);
				}

				if (Key.Down("enter")) {
					if (_button == 0) {
						ExitGameSelectPlayer();
					}
					if (_button == 1) {
						BtnNewPlayer();
					}

					if (_button == 2) {
						BtnVaoGame();
					}
				}
			}
		}
		
		private void Active(sbyte nameOb, bool status = true)
		{
			// Rows are found by name, so the index must match the name PrintList gave the row.
			Transform findObPlayerChon = listChar.content.transform.Find(nameOb.ToString());
			if (findObPlayerChon) {
				Transform findObChildren = findObPlayerChon.Find("click");
				if (findObPlayerChon) {
					findObChildren.gameObject.SetActive(status);
					if (status) {
						View.Move(findObPlayerChon.gameObject,listChar);
					}
				}
			}
		}

		/// <summary>
		/// Clears button focus and selection before the list is rebuilt; with no characters it
		/// opens the create screen and shows placeholder text instead.
		/// </summary>
		private void XuLyNhanVat()
		{
			if (_button != -1) {
				ActiveButton(false);
			}

			_button = -1;
			_nhanVatChon = -1;
			_soNhanVat = 0;

			if (_data.Count == 0)
			{
				BtnNewPlayer();
				sprite.NonPlayer();
				posterMoney.text = "???????";
				posterName.text = "???????";
				return;
			}

			_soNhanVat = (sbyte)_data.Count;
			PrintList();
		}

		private void PrintList()
		{
			// The "demo" row is the template that is cloned for each character; ResetData keeps it
			// and destroys all other rows.
			GameObject demo = listChar.content.transform.Find("demo").gameObject;

			bool chonNhanVat = true;
			byte id = 0;
			foreach (JToken a in _data)
			{
				JObject b = a.ToObject<JObject>();
				GameObject ob = Instantiate(demo,listChar.content.transform);
				ob.SetActive(true);
				ob.name = id.ToString();

				var findObChildren = ob.transform.Find("namePlayer").gameObject;
				if (findObChildren) {
					findObChildren.GetComponent<TextMeshProUGUI>().text = b["name"] + " lv." + b["level"];
				}

				id++;

				// The first row is selected as soon as it has been created.
				if (chonNhanVat) {
					chonNhanVat = false;
					ClickNumber(0);
					Active(0);
				}
			}
		}

		public async void ScenePlayerGame(JObject data) {
			ResetData();
			UpdateLanguage();
			string id = data["id"].ToString();
			JArray getData = data["players"] as JArray;
			_data = getData;

			List<string> listImages = new List<string>();

			// Gathers image names from every skin property through Cache.GetImagesAction, skipping
			// duplicates so each texture is fetched once.
			foreach (JToken skin in getData) {
				JObject s = skin["skin"] as JObject;
				if (s != null) {
					foreach (KeyValuePair<string, JToken> prop in s) {
						var rs = Cache.GetImagesAction(prop.Value.ToString());
						foreach (string img in rs)
						{
							if (listImages.IndexOf(img) == -1)
							{
								listImages.Add(img);
							}
						}
					}
				}
			}
			
			CallUI.Notice("Loading...",false);
			int count = 0;
			CallUI.CloseNotice();
			CallUI.ActiveUI("loginUI",false);
			CallUI.UpdateTextLoading("");
			foreach (string img in listImages) {
				// The bar is set before each load: with 4 images it shows 0, 0.25, 0.5 and 0.75;
				// this loop never sets 1.
				CallUI.UpdateBarLoading((float)count/listImages.Count);
				await Evtavel.Evtavel.GetTexture(img);
				count++;
			}

			CallUI.ActiveUI("playerUI",true);
			CallUI.OffLoading(true);
			XuLyNhanVat();
		}
	}
}
