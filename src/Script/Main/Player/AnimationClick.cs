/*
 * Makes an object clickable: Awake adds a BoxCollider that UpdateSize sizes, and a mouse press
 * hands this object's id to CallUI.GetMy.
 */
using UnityEngine;
using Script.Main.Screen;
namespace Script.Main.Player
{
    public class AnimationClick : MonoBehaviour
    {
        public string id = "";
        private BoxCollider _data;
        public void UpdateSize(float width, float height)
        {
            // Depth is fixed at 0.1. _data exists only after Awake has run, so UpdateSize must be
            // called after that.
            _data.size = new Vector3(width, height, 0.1f);
        }
        void OnMouseDown()
        {
            // Your own id is not stored as the clicked id, but it still reaches CallUI.GetMy
            // below.
            if (id!= Cache.Id)
            {
                MenuPlayerMmo.SetIdClick=id;
            }
            CallUI.GetMy(id);
            print(id);
        }
        private void Awake()
        {
            _data = gameObject.AddComponent<BoxCollider>();
        }
    }
}
