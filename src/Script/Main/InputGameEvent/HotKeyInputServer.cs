using UnityEngine;

namespace Script.Main.InputGameEvent
{
    /// <summary>
    /// Hotbar keys for the slots the server keeps in oskill: 1–9 (top row or keypad) are slots 0–8
    /// and the keypad's /, * and - are slots 9–11, as the slot labels show.
    /// Letters A–Z run the side menu's entry whose shortcut they are (RightUIGroup.CallActionFromKey).
    /// </summary>
    public class HotKeyInputServer : PlayModeAutoForPlayer
    {
        private static readonly KeyCode[] KeySlot =
        {
            KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6,
            KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.KeypadDivide, KeyCode.KeypadMultiply,
            KeyCode.KeypadMinus
        };

        private static readonly KeyCode[] KeyPadSlot =
        {
            KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4, KeyCode.Keypad5, KeyCode.Keypad6,
            KeyCode.Keypad7, KeyCode.Keypad8, KeyCode.Keypad9
        };

        // goi moi khung hinh khi co nhan vat: che do tu danh, roi phim tat; lan bam dau chon o, bam lai o dang chon thi dung
        protected void HotKeyInPutServer()
        {
            CallBackThem();
            if (!Cache.CheckKeyDown("skill"))
            {
                return;
            }

            for (sbyte i = 0; i < KeySlot.Length; i++)
            {
                if (!Key.Down(KeySlot[i]) && !(i < KeyPadSlot.Length && Key.Down(KeyPadSlot[i])))
                {
                    continue;
                }

                if (CenterMenuAllSkill.Instance && CenterMenuAllSkill.Instance.gameObject.activeInHierarchy)
                {
                    CenterMenuAllSkill.Instance.UpdateUseNumberKey(i);
                }
                else if (Screen.LeftMenuAllSkill.Instance && i < 6)
                {
                    // thanh phim tren dien thoai co 6 o moi tab, nhan so phim 1-6
                    Screen.LeftMenuAllSkill.Instance.UpdateUseNumberKey((sbyte) (i + 1));
                }

                // mot lan chi nhan mot phim
                return;
            }

            // phim chu A-Z chay muc menu ben phai co phim tat do (chu hien tren nut)
            for (KeyCode k = KeyCode.A; k <= KeyCode.Z; k++)
            {
                if (Key.Down(k))
                {
                    RightUIGroup.Static.CallActionFromKey(k.ToString());
                    return;
                }
            }
        }
    }
}
