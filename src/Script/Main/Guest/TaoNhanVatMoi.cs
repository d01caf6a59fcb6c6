/*
 * Create-character screen. Five presets are defined by parallel arrays of part ids, and ChonNao(n)
 * builds a skin JObject from entry n-1 of each array for the preview and shows the text "new_n".
 * The first Open loads every image those parts need, then selects preset 1. Submit checks the name
 * and preset and sends them; XuLyDoiTuong handles the reply, either passing the new character's id
 * to the character-select controller or showing an error message.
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

namespace Script.Main.Guest {
	public class TaoNhanVatMoi : MonoBehaviour
	{
		#region variable

		[SerializeField] private TMP_InputField inputName;
		[SerializeField] private SpriteUI preview;
		[SerializeField] private TextMeshProUGUI previewText;

		[SerializeField] private TextMeshProUGUI title;
		[SerializeField] private TextMeshProUGUI textButtonCreate;
		[SerializeField] private GameObject listNhanVat;
		/// <summary>
		/// Index i holds the part for preset i+1, so every array needs five entries.
		/// </summary>
		private string[] _ao = new[]{"lETxXc94Cy","e8UyIzB48T","J5tu4xb158","tL1wd5mca1","iYIlvVCAhc"};
		private string[] _quan = new[]{"TIo6aWotHG","zU1wE8a7vt","tFjHYMY4Hj","B2cZtWgtAk","gprctPUJcF"}; 
		private string[] _lung = new[]{"gr0VkEI8d5","gr0VkEI8d5","gr0VkEI8d5","MqYIllkSou","gr0VkEI8d5"}; 
		private string[] _tay = new[]{"f8EGgmi32Z","JiECJbgCRK","5iDyrM74ma","qv3QwVEFDA","arh9l3zW7i"}; 
		private string[] _dau = new[]{"okeR9y6ukZ","okeR9y6ukZ","okeR9y6ukZ","okeR9y6ukZ","okeR9y6ukZ"}; 
		private string[] _toc = new[]{"yGgXC0kOnB","ogyeavbnzp","0ACl0XOh4o","I8l0536BOt","9bDlyCxlMZ"}; 
		private string[] _non = new[]{"1o0381F8Ia","MZCMX3TV2r","Di4UMLqBuz","mEzteA1Mr1","T3YBh6UyL3"}; 

		/// <summary>
		/// Selected preset 1–5; while it is -1, Open treats the assets as not yet loaded.
		/// </summary>
		private int _nhanVat = -1;
		/// <summary>
		/// Keyboard focus: 1–5 are the presets and 6 is the name field.
		/// </summary>
		private int _index = -1;
		private int _oldIndex = -1;

		#endregion

		#region public

		private static void Notice(string msg, bool status = true) {
			CallUI.Notice(Msg.Sub(msg),status);
		}
		
		/// <summary>
		/// Example: at preset 3, right saves 3 and moves focus to the name field (6), and left
		/// returns to 3. Up and down clamp to 1–6 rather than wrap, so down from 5 reaches the name
		/// field.
		/// </summary>
		private void Update() {
			if (Key.Down("up") || Key.Down("down") || Key.Down("left") || Key.Down("right")) {
				
				if (Key.Down("up")) {
					_index--;
				}

				if (Key.Down("down")) {
					_index++;
				}

				if (Key.Down("right")) {
					_oldIndex = _index;
					_index = 6;
				}

				if (Key.Down("left")) {
					if (_oldIndex != -1) {
						_index = _oldIndex;
						_oldIndex = -1;
					}
				}

				if (_index < 1) {
					_index = 1;
				}
				if (_index > 6) {
					_index = 6;
				}

				if (_index < 6) {
					ChonNao(_index);
					if (inputName.isFocused)
					{
						inputName.CancelInvoke();
					}
				}
				else {
					inputName.Select();
				}
			}
		}

		/// <summary>
		/// data[0] is a reply code: "e" means created, with the new id in data[1]; "a" to "d" map
		/// to message keys, and any other code calls Notice with an empty key.
		/// </summary>
		public static void XuLyDoiTuong(JArray data) {
			string id = data[0].ToObject<string>();
			if (id == "e") {
				CallUI.CloseNotice();
				CallUI.FindObjectByName("newPlayerUI").SetActive(false);
				string ob = data[1].ToObject<string>();
				var findObByName = CallUI.FindObjectByName("playerUI");
				if (findObByName) {
					var getScript = findObByName.GetComponent<MainLoginPlayerController>();
					if (getScript) {
						getScript.SendToID(ob);
					}
				}
				return;
			}
			string msg = "";
			if (id == "a") {
				msg = "new_length";
			}

			if (id == "b") {
				msg = "new_login";
			}
			if (id == "c") {
				msg = "new_exits";
			}
			if (id == "d") {
				msg = "new_full";
			}
			Notice(msg);
		}

		public void Submit() {
			Sound.PlayButton();
			string getName = inputName.text;
			if (getName == "")
			{
				Notice("new_noname");
				return;
			}
			// Only names of 5 to 15 characters pass.
			if (getName.Length < 5 || getName.Length > 15)
			{
				Notice("new_length");
				return;
			}
			if (_nhanVat < 1 || _nhanVat > 5) {
				Notice("new_nhanvat");
				return;
			}
			Notice("new_await",false);

			// Sends [3, [name, preset]] to recipient "-1"; the outcome comes back through
			// XuLyDoiTuong.
			Socket.Send("-1",new JArray{3,new JArray{getName,_nhanVat}});
			inputName.text = "";
		}

		#endregion

		#region private
		
		private void SelectImages(string who, bool status = true) {

			// Preset buttons under listNhanVat are named by their number; a name with no matching
			// child does nothing.
			Transform m = listNhanVat.transform.Find(who);
			if (!m) {
				return;
			}
			{
				if (m)
				{
					Transform clickObject = m.Find("click");
					if (clickObject) {
						clickObject.gameObject.SetActive(status);
					}
				}
			}
		}

		private void UpdateTextPreview(int i) {
			string text = "";
			if (i == 1) {
				text = Msg.Sub("new_1");
			}

			if (i == 2) {
				text = Msg.Sub("new_2");
			}

			if (i == 3) {
				text = Msg.Sub("new_3");
			}

			if (i == 4) {
				text = Msg.Sub("new_4");
			}

			if (i == 5) {
				text = Msg.Sub("new_5");
			}

			// "%" in the localized text marks line breaks.
			previewText.text = text.Replace("%","\n");
		}

		/// <summary>
		/// Chon nhan vat
		/// </summary>
		/// <param name="id"> id nhan vat </param>
		private void ChonNao(int id) {
			// Clears the old preset's highlight before storing and highlighting the new one.
			SelectImages(_nhanVat.ToString(), false);
			_nhanVat = id;
			SelectImages(_nhanVat.ToString());

			JObject empty = new JObject();
			empty.Add("ao",_ao[id-1]);
			empty.Add("quan",_quan[id-1]);
			empty.Add("lung",_lung[id-1]);
			empty.Add("tay",_tay[id-1]);
			empty.Add("dau",_dau[id-1]);
			empty.Add("toc",_toc[id-1]);
			empty.Add("non",_non[id-1]);
			preview.UpdateSprite(empty);
			UpdateTextPreview(id);
		}

		public void ChonNhanVat() {
			Sound.PlayButton();
			// The button's name is its preset number; values outside 1–5 are ignored.
			int i = Convert.ToInt32(EventSystem.current.currentSelectedGameObject.name);
			if (i < 1 || i > 5) {
				return;
			}
			ChonNao(i);
		}

		private void Start() {
			Open();
		}
		/// <summary>
		/// Adds each image name returned for the part only if it is not already listed.
		/// </summary>
		private void AddImages(ref List<string> listImages, string nameObj) {
			IEnumerable<string> rs = Cache.GetImagesAction(nameObj);
			foreach (string img in rs)
			{
				if (listImages.IndexOf(img) == -1)
				{
					listImages.Add(img);
				}
			}
		}

		private void ImportImages(ref List<string> listImages, string[] nameObj)
		{
			foreach (string name in nameObj)
			{
				AddImages(ref listImages,name);
			}
		}

		private async Task<bool> LoadImages(string name, Action callback) {
			await Evtavel.Evtavel.GetTexture(name);
			callback?.Invoke();
			return true;
		}

		private async void LoadAssets() {
			List<string> listImages = new List<string>();

			ImportImages(ref listImages,_ao);
			ImportImages(ref listImages,_quan);
			ImportImages(ref listImages,_lung);
			ImportImages(ref listImages,_tay);
			ImportImages(ref listImages,_dau);
			ImportImages(ref listImages,_toc);
			ImportImages(ref listImages,_non);


			CallUI.Notice("Loading assets",false);
			int count = 0;
			preview.gameObject.SetActive(false);
			foreach (string img in listImages) {
				// Example: 4 images with 1 loaded gives 1/4 = 0.25, shown as 25%.
				CallUI.Notice("Loading: " + (Math.Round((float)count/listImages.Count,2) * 100).ToString() + "%",false);
				await Evtavel.Evtavel.GetTexture(img);
				count++;
			}

			CallUI.CloseNotice();
			// Preset 1 is selected only after loading; the preview stays hidden until then.
			ChonNao(1);
			preview.gameObject.SetActive(true);
		}

		public void Open() {
			gameObject.SetActive(true);
			// Assets load only on the first Open, before any preset has been picked.
			if (_nhanVat == -1) {
				LoadAssets();
			}
			inputName.Select();

			inputName.text = "";
		}

		public void Close() {
			Sound.PlayClose();
			gameObject.SetActive(false);
		}

		#endregion
		
	}
}
