/*
 * Tab bar of a box. Each child button's "sub" text is set from Msg.Sub using the button's own
 * name, and a click reopens the stored box on that tab with the stored data through
 * CallUI.OpenBox.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Script.Main.BoxUI {
	public class TabBoxUI : MonoBehaviour
	{
		[NonSerialized] public string Data = "";
		[NonSerialized] public string Box = "";
		public void ClickTab(GameObject btn) {
			string nameBtn = btn.name;
			CallUI.OpenBox(Box, nameBtn,Data);
		}

		private void Awake() {
			// Runs once on creation; OpenMenu calls UpdateTitle again after setting Box and Data.
			UpdateTitle();
		}

		public void UpdateTitle() {
			foreach (Transform name in gameObject.transform) {
				string nameProp = name.name;

				if (name.transform.Find("sub")) {
					GameObject m = name.transform.Find("sub").gameObject;
					if (m) {
						TextMeshProUGUI d = m.GetComponent<TextMeshProUGUI>();
						if (d) {
							d.text = Msg.Sub(nameProp);
						} 
					}
				}
			}
		}
	}
}
