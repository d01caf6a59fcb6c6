/*
 * Once UpdatePlayer has supplied a target, checks every frame whether this object's BoxCollider2D
 * touches the target's and writes a debug log line while they touch. Both objects need a
 * BoxCollider2D and a valid target.
 */
using System;
using UnityEngine;

namespace Script.Main.MapGame
{
    public class DatCollider2DController : MonoBehaviour
    {
        [NonSerialized] 
        private GameObject _player;

        public void UpdatePlayer(GameObject player)
        {
            _player = player;
        }
        
        void Update()
        {

            if (_player == null)
            {
                return;
            }

            var self = this.gameObject;
            var bor = self.GetComponent<Rigidbody2D>();
            var coll = self.GetComponent<BoxCollider2D>();

            
            var other = _player;
            var bor2 = other.GetComponent<Rigidbody2D>();
            var coll2 = other.GetComponent<BoxCollider2D>();
           
            if (coll.IsTouching(coll2))
            {
                Debug.Log("Va cham");
            }
        
        }

    }
}
