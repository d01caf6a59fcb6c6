using DG.Tweening;
using UnityEngine;
using Script.Main.Screen.TabMenuLeft;
namespace Script.Main.Screen.TabMenuLeft.submit
{
    /**
    * Bấm nút Mini game thì sẽ mở ra menu
    **/
    public class MiniGameScript : BaseSubmit
    {
        [SerializeField] MenuBoxChooseGame menuBoxChooseGame;
        /// <summary>
        /// The target box is assigned in the inspector, so Click fails if it is left empty.
        /// </summary>
        public override void Click()
        {
            menuBoxChooseGame.OpenButton();
        }
    }
}
