/*
 * Spawns decorative falling objects around the local player and drops them onto ground pieces or
 * preset areas. UpdateHoaRoi clears _start and calls GetImages, which builds one hidden template
 * per usable Cache.Eff entry and sets _start after the loop. UpdateHoaRoiLoop must be called every
 * frame; every half second it runs UpdateTaoHoa. UpdateTaoHoa spends the _count budget by cloning
 * templates above the view and tweening each clone to a point chosen by RandomDat. A slot goes
 * back to _count when a clone finishes its first fade, or when it is destroyed for being too far
 * from the player.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Script.Main.MapGame
{
    public class HoaRoiCuaPhat : MonoBehaviour
    {
        /// <summary>
        /// Rectangles given by Xmin, Xmax, Ymin and Ymax. RandomDat uses the first one that
        /// strictly contains the player.
        /// </summary>
        [NonSerialized] public List<HoaRoi> ListDatHoaRoi = new();
        
        private float _height = 30;
        private float _width = 30;
        
        [SerializeField] private Camera cameraGame;
        [SerializeField] private GameObject map;
        [SerializeField] private GameObject lopDat;
        [SerializeField] private GameObject lopHoa;
        [SerializeField] private Dictionary<string,GameObject> _list = new Dictionary<string,GameObject>();
        private float _time = 0;
        /// <summary>
        /// Spawn budget, kept as a byte. GetImages resets it to Cache.EffMax, and each UpdateTaoHoa
        /// pass clamps it back to that value before spawning.
        /// </summary>
        private byte _count = 0;
        private bool _start = false;
        /// <summary>
        /// Each entry is an array: [0] is the name, [1] and [2] are the sliced sprite size, [3]
        /// goes to CreateListSpriteY and [4] goes to CreateClip. UpdateTaoHoa later reads [5] and
        /// [6] as the range for the fall duration. An entry gets no template if its clip "la"+name
        /// already exists or if its texture comes back null.
        /// </summary>
        private async void GetImages()
        {
            _count = Cache.EffMax;
            foreach (JToken jToken in Cache.Eff)
            {
                var listName = jToken.ToObject<JArray>();
                if (listName == null) continue;
                var nameOb = listName[0].ToObject<string>();
                var nameClip = "la"+nameOb;
                if (DrawUI.CheckClip(nameClip)) continue;
                
                Texture2D texture=await Evtavel.Evtavel.GetTexture(nameOb,"lacay");  
                if (texture == null) continue;
                var spriteList=DrawUI.CreateListSpriteY(texture,listName[3].ToObject<int>());
                DrawUI.CreateClip(nameClip,spriteList,listName[4].ToObject<float>(),true);
                
                GameObject gameObjectHoa = new GameObject(nameOb);
                // The template stays inactive; only the clones made in UpdateTaoHoa are switched
                // on.
                gameObjectHoa.SetActive(false);
                SpriteRenderer spriteRendererHoa = gameObjectHoa.AddComponent<SpriteRenderer>(); // thêm SpriteRenderer
                var width=listName[1].ToObject<float>();
                var height=listName[2].ToObject<float>();
                spriteRendererHoa.sprite = spriteList[0];
                spriteRendererHoa.size = new Vector2(width, height);
                spriteRendererHoa.drawMode = SpriteDrawMode.Sliced;

                UpdateSortLayer(gameObjectHoa,-2762,"che");

                AnimationScript hoaRoi=  gameObjectHoa.AddComponent<AnimationScript>();
                hoaRoi.Play(nameClip);
                    
                // Dictionary.Add throws when the name is already a key, which ends the loop before
                // _start is set.
                _list.Add(nameOb,gameObjectHoa);
     
            }
            _start = true;
        }

        private void UpdateSortLayer(GameObject obj,int num,string nameLayer)
        {
            var npSortLayer=SortingLayer.NameToID(nameLayer);
            obj.GetComponent<SpriteRenderer>().sortingLayerID = npSortLayer;
            obj.GetComponent<SpriteRenderer>().sortingOrder = num;
        }

        private float Rand(float min,float max)
        {
            return Random.Range(min, max);
        }

        private Vector3 RandomDat()
        {
            Vector3 vector3 = new Vector3();
            var vitrigo = Cache.My.gameObject.transform.position;
            var minX = vitrigo.x - (Cache.CameraSizeWidth / 2);
            var maxX = vitrigo.x + (Cache.CameraSizeWidth / 2);
            var minY = vitrigo.y - (Cache.CameraSizeHeight / 2);
            var maxY = vitrigo.y + (Cache.CameraSizeHeight / 2);
            // The integer Random.Range excludes its upper bound, so it returns 1–99 and this
            // branch is taken 49 times in 99 when any area exists. If no area contains the player,
            // the loop ends and the zero vector is returned.
            if (Random.Range(1,100) < 50 && ListDatHoaRoi.Count >= 1)
            {
                foreach (HoaRoi hoaRoi in ListDatHoaRoi)
                {
                    if (hoaRoi.Xmin < vitrigo.x && hoaRoi.Xmax > vitrigo.x && hoaRoi.Ymin < vitrigo.y && hoaRoi.Ymax > vitrigo.y)
                    {
                        // Intersects the camera-sized box around the player with the area, so the
                        // target lies inside both.
                        var npXMin = minX > hoaRoi.Xmin ? minX : hoaRoi.Xmin;
                        var npXMax = maxX < hoaRoi.Xmax ? maxX : hoaRoi.Xmax;
                        var npYMin = minY > hoaRoi.Ymin ? minY : hoaRoi.Ymin;
                        var npYMax = maxY < hoaRoi.Ymax ? maxY : hoaRoi.Ymax;

                        vector3.x = Rand(npXMin, npXMax);
                        vector3.y = Rand(npYMin, npYMax);
                        return vector3;
                    }

                }

            }
            else
            {
                List<int> listDatId = new List<int>();
                foreach (Transform dat in lopDat.transform)
                {
                    // Only x is tested, so ground pieces above or below the view still qualify.
                    if (dat.position.x > minX && dat.position.x < maxX)
                    {
                        listDatId.Add(dat.GetSiblingIndex());
                    }
                }

           
                if (listDatId.Count > 0)
                {
                    var index=listDatId[UnityEngine.Random.Range(0, listDatId.Count)];
                    vector3= lopDat.transform.GetChild(index).gameObject.transform.position;
                    // The target sits 0.5–0.7 above the ground piece's centre and up to 3.6 to
                    // either side. A piece at (10, 5) gives x in 6.4–13.6 and y in 5.5–5.7.
                    vector3.y += 1;
                    vector3.y -= Rand(0.3f, 0.5f);
                    vector3.x += Rand(-3.6f, 3.6f);
                }
                else
                {
                    // When no ground piece is in range, the target is a random point on the top
                    // edge of the view.
                    vector3.x = Rand(minX, maxX);
                    vector3.y = vitrigo.y + (Cache.CameraSizeHeight / 2);
                }
            }

            return vector3;

        }

        private void UpdateTaoHoa()
        {
      
            if (!_start)
            {
                return;
            }
            if (Cache.Id == null)
            {
                return;
            }
            if (Cache.EffMax==0)
            {
                return;
            }

            if (_count > Cache.EffMax)
            {
                _count = Cache.EffMax;
            }
            if (lopHoa == null)
            {
                // Creates the parent layer on demand under the map, so the clones always have a
                // parent.
                lopHoa = new GameObject("_0x1245h");
                lopHoa.transform.SetParent(map.transform);
            }
         
            
            while (_count > 0)
            {
                var vitrigo = Cache.My.gameObject.transform.position;
                // The kind is drawn from all entries, including those without a template. _count
                // is decremented below whether or not a clone was made.
                var list= Cache.Eff[Random.Range(0,Cache.Eff.Count)].ToObject<JArray>();
                var ranDat=RandomDat();
                string hoaName = list[0].ToObject<string>();
                

                if (_list.ContainsKey(hoaName))
                {
                    var hoa =UnityEngine.Object.Instantiate( _list[hoaName]);
                    // The clone starts at a random x within the view width and at a height from 1
                    // below to 4 above the top edge, both measured around the player.
                    vitrigo.x += Rand(-(Cache.CameraSizeWidth / 2), (Cache.CameraSizeWidth / 2));
                    vitrigo.y += (Cache.CameraSizeHeight / 2)+Rand(-1,4);
                    hoa.transform.position = vitrigo;
                    hoa.SetActive(true);
                    hoa.transform.SetParent(lopHoa.transform);

                    var aniScr = hoa.GetComponent<AnimationScript>();
                    aniScr.AddClip("la"+hoaName);
                    aniScr.Play("la"+hoaName);
                    var speedDown1 = list[5].ToObject<float>();
                    var speedDown2 = list[6].ToObject<float>();
                    var speedRan = Rand(speedDown1, speedDown2);
                    // DOMove's second argument is the duration, so larger values in [5] and [6]
                    // make slower falls.
                    hoa.transform.DOMove(ranDat,speedRan)
                        .OnComplete(() =>
                        {
                            aniScr.Stop();
                            // After landing, the clone moves to the "dat" layer at order 9999. The
                            // first Move.Fade (target 1, 1–3 s) returns its slot in its callback,
                            // and the nested Move.Fade (target 0, 1–10 s) then destroys it.
                            UpdateSortLayer(hoa,9999,"dat");
                            Move.Fade(hoa.GetComponent<SpriteRenderer>(),1,Rand(1,3),Ease.Linear,() =>
                            {
                                _count ++;
                                Move.Fade(hoa.GetComponent<SpriteRenderer>(),0,Rand(1,10),Ease.Linear,() =>
                                {
                                    Destroy(hoa);
                                });
                            });
                        }).OnUpdate(()=>
                        {
                     
                            var camVitri = Cache.My.gameObject.transform.position;
                            // ranDat stays fixed while the player moves. On every tween step, if
                            // the landing point is more than one full view width left or right of
                            // the player, the tween is killed, the clone is destroyed and its slot
                            // is returned.
                            var xDatL = camVitri.x - Cache.CameraSizeWidth;
                            var xDatM = camVitri.x +Cache.CameraSizeWidth;

                            if (ranDat.x < xDatL || ranDat.x > xDatM)
                            {
                                hoa.transform.DOKill();
                                Destroy(hoa);
                                _count++;
                            }
                        }
                        );

                }


                _count--;

            }

        }


        public void UpdateHoaRoi()
        {
            _start = false;
            GetImages();
        }
        
        public void UpdateHoaRoiLoop()
        {
            // Frame time adds up. Each time it reaches 0.5 s, one spawn pass runs and the timer
            // restarts at zero, so any excess time is dropped.
            _time+=Time.deltaTime;
            if (_time >= 0.5f)
            {

                _time = 0;
                UpdateTaoHoa();
            }
        }
    }
}
