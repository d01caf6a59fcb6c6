/*
 * Keeps this sprite under a tracked player each physics step: it destroys itself once the player
 * is gone, hides when the player is inactive, and skips while the "LoadingUI" is open. Otherwise
 * it matches the player's x, places y from the sprite and player sizes, and may snap y onto a
 * ground object from CacheGameObject.ListDat.
 */
using UnityEngine;

namespace Script.Main.Player
{
    public class CaiBongController : MonoBehaviour
    {
        [SerializeField]
        private PlayerBase player;

        [SerializeField]
        private SpriteRenderer spriteRenderer;

        public bool updateNeed;
        private string _action = "";

        private bool _fly;

        private float _oldX;
        private float _oldY;

        // Use this for initialization
        void Start()
        {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        }

        public void UpdateMy(PlayerBase dataPlayer)
        {
            player = dataPlayer;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        private void FixedUpdate()
        {
            // Unity's bool conversion is false for a destroyed player as well as a null one.
            if (!player)
            {
                Destroy(gameObject);
                return;
            }

            if (!player.gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

            if (CallUI.UI("LoadingUI"))
            {
                return;
            }

            if (!_fly && player.My.type == "pet")
            {
                var pla = player.GetComponent<PlayerAnimation>();

                if (pla && pla.Fly != 0)
                {
                    _fly = true;
                }
            }

            updateNeed = false;
            _action = player.My.action.action;
            var p = player.transform.position;
            var s = player.GetSizeOnly();
            var s2 = spriteRenderer.size;
            var g = gameObject.transform.position;
            g.x = p.x;

            // For "item" players y is left where it was, and only x follows.
            if (player.My.type != "item")
            {
                if (player.My.img == "object")
                {
                    g.y = p.y - s2.y / 2 + 0.18f;
                }
                else
                    g.y = p.y - s2.y / 2 - s.y / 2 + 0.15f;
            }


            g.z = 2f;
            if (!player.CheckChamDatz() || player.My.action.action == "nhay" || player.My.action.action == "roi")
            {
                // d is never lowered, so the distance test rejects only ground objects 999 or more
                // units away.
                float d = 999;
                var check = false;

                var v2 = new Vector2();
                var min = -100000f;
                // Each pick raises min to its y plus 0.5, so the result depends on list order:
                // with the player at y=5, ground at 3.2 then 3 gives 3.2, but 3 then 3.2 gives 3.
                foreach (var v in CacheGameObject.ListDat)
                {
                    var p2 = v.transform.position;
                    // Only ground within the player's width on either side of its x counts.
                    if (p2.x < p.x - s.x || p2.x > p.x + s.x) continue;
                    var aa = Vector2.Distance(p, p2);
                    if (d <= aa || p2.y <= min || p2.y > p.y) continue;
                    min = p2.y + 0.5f;
                    v2 = new Vector2(p2.x, p2.y);
                    check = true;
                }

                if (check)
                {
                    g.y = v2.y + 0.5f;
                }

            }


            gameObject.transform.position = g;
        }
    }
}
