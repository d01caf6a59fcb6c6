/*
 * Builds and shows a short-lived speech bubble above a character. Create stores the message, owner
 * and name object and draws the bubble at once. For any owner whose type is not "npc", it also
 * passes the line to SmsListControllers. Draw assembles the bubble from child objects: text, an
 * outline panel, a fill panel, two stacked tail triangles and a final copy of the text, then lifts
 * the whole object above the name. Update removes the bubble after three seconds and clears the
 * owner's IsChat flag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Main.Player
{
    public class ChatController : MonoBehaviour
    {
        private PlayerBase _playerBase;
        private GameObject _namePlayer;
        private string _msg;
        private float _time =0;


        public void Create(string msg, PlayerBase org, GameObject namePlayer)
        {
            _namePlayer = namePlayer;
            _playerBase = org;
            _msg = msg;
            Draw();
            //Check if Player
            if (_playerBase.My.type != "npc")
            {
                SmsListControllers.Instance.InsertFromChat(org.My.name, "-999",  msg, "", 0, false);
            }
        }

        void Draw()
        {
            var neon = "#febd6c";
            var dameKim = "#331c34";
            var width = 3f;
            var height = 0.7f;
            var textNew = new GameObject("textChat");
            textNew.transform.parent = gameObject.transform;
            textNew.transform.localPosition = new Vector3(0, 0);
            var text = _msg;
            var textMeshPro = textNew.AddComponent<TextMeshProUGUI>();
            textMeshPro.text = text;
            textMeshPro.fontSize = 0.32f;
            textMeshPro.font = FontMain.Instance.GetFont();
            textMeshPro.color = Color.black;
            textMeshPro.alignment = TextAlignmentOptions.Midline;

            // Width is fixed at 3, while height grows with the text but never drops below 0.7; a
            // preferred height of 0.4 keeps 0.7, and 1.1 gives 1.1.
            height = textMeshPro.preferredHeight > height ? textMeshPro.preferredHeight : height;


            textNew.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            // The ContentSizeFitter sets the rect's height to the text's preferred height right
            // away, and the larger of that and the earlier height wins.
            var resizeHeight = textNew.AddComponent<ContentSizeFitter>();
            resizeHeight.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            resizeHeight.SetLayoutVertical();
            var heightReal = textNew.GetComponent<RectTransform>().sizeDelta.y;
            heightReal = heightReal > height ? heightReal : height;
            height = heightReal;

            // Padding of 0.3 on both axes: with height 0.7 the fill panel becomes 3.3 by 1.0.
            width += 0.3f;
            height += 0.3f;
            //Create Background2
            var bg2 = new GameObject("background2");
            bg2.transform.parent = gameObject.transform;
            bg2.transform.localPosition = new Vector3(0, 0);
            var image2 = bg2.AddComponent<Image>();
            image2.color = Cover.Color(dameKim);
            image2.sprite = FontMain.Instance.GetBackgroundRadius();
            // The outline panel is 0.05 larger than the fill and is added first, so under UI
            // sibling order the fill drawn later covers all of it except a thin edge.
            bg2.GetComponent<RectTransform>().sizeDelta = new Vector2(width + 0.05f, height + 0.05f);

            //Create Background
            var bg = new GameObject("background");
            bg.transform.parent = gameObject.transform;
            bg.transform.localPosition = new Vector3(0, 0);
            var image = bg.AddComponent<Image>();
            image.color = Cover.Color(neon);
            image.sprite = FontMain.Instance.GetBackgroundRadius();
            bg.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

            //Create Icon Triangle

            float sizeTri = 0.2f;
            var triangle = new GameObject("iconTriangle");
            triangle.transform.parent = gameObject.transform;
            triangle.transform.localPosition = new Vector3(0, 0);
            var imageTriangle = triangle.AddComponent<Image>();
            imageTriangle.color = Color.black;
            imageTriangle.sprite = FontMain.Instance.GetTriangle();
            triangle.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeTri + 0.05f, sizeTri + 0.05f);
            triangle.transform.Rotate(0, 0, 180);
            var posTriangle = triangle.transform.localPosition;
            // Rotated 180 degrees, the tail hangs under the bubble: its centre sits half the
            // bubble height plus half its own size below the middle, for example -0.5 - 0.125 =
            // -0.625 for height 1.0.
            posTriangle.y = -(height / 2) - (triangle.GetComponent<RectTransform>().sizeDelta.y / 2);
            posTriangle.x = 0;
            triangle.transform.localPosition = posTriangle;


            float sizeTri2 = 0.2f;
            var triangle2 = new GameObject("iconTriangle2");
            triangle2.transform.parent = gameObject.transform;
            triangle2.transform.localPosition = new Vector3(0, 0);
            var imageTriangle2 = triangle2.AddComponent<Image>();
            imageTriangle2.color = Cover.Color(neon);
            imageTriangle2.sprite = FontMain.Instance.GetTriangle();
            // The fill-coloured tail is 0.05 smaller and drawn after the black one, which leaves a
            // black edge around it.
            triangle2.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeTri2, sizeTri2);

            triangle2.transform.Rotate(0, 0, 180);
            Vector3 posTriangle2 = triangle2.transform.localPosition;
            posTriangle2.y = -(height / 2) - (triangle2.GetComponent<RectTransform>().sizeDelta.y / 2);
            posTriangle2.x = 0;
            triangle2.transform.localPosition = posTriangle2;


            //Push content to middle
            var content = Instantiate(textMeshPro, gameObject.transform);
            // The text created first now sits under both panels; this copy is the last child, so
            // it is drawn on top of them.
            content.transform.localPosition = new Vector3(0, 0, 0);


            var posName = _namePlayer.transform.localPosition;
            var posParent = gameObject.transform.localPosition;
            // Puts the bubble's lower edge 0.3 above the name object's local position; with height
            // 1.0 the centre lands at name y + 0.8.
            posParent.y = posName.y + (height / 2) + 0.3f;
            posParent.z = 0;
            posParent.x = 0;
            gameObject.transform.localPosition = posParent;
        }


        void Update()
        {
            var active = _namePlayer.activeSelf;
            _time += Time.deltaTime;
            // The timer starts when the bubble is created, so every bubble lasts just over three
            // seconds, whatever the message length.
            if (_time > 3)
            {
                _playerBase.IsChat = false;
                Destroy(gameObject);
            }
        }
    }
}
