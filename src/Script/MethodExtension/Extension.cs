/*
 * Extension methods that let callers write data.Long(), n.NumberFormat() or "name".GetSprite()
 * instead of the full static call. Each one only forwards its argument and returns the helper's
 * result, adding no checks of its own.
 */
global using Script.MethodExtension;
using System.Threading.Tasks;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Script.Evtavel;
using UnityEngine;

namespace Script.MethodExtension
{
    /// <summary>
    /// Short call forms of the shared helpers: JToken reads through Cover, number formatting through Function,
    /// name shortening through Msg, images through Evtavel, local slides through Move.
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Missing or mistyped tokens get whatever fallback Cover gives, since nothing is handled
        /// here.
        /// </summary>
        public static string String(this JToken data) => Cover.String(data);

        public static long Long(this JToken data) => Cover.Long(data);

        public static bool Bool(this JToken data) => Cover.Bool(data);

        public static byte Byte(this JToken data) => Cover.Byte(data);

        public static JObject JObject(this JToken data) => Cover.JObject(data);

        public static string NumberFormat(this int n) => Function.NumberFormat(n);

        public static string NumberFormat(this long n) => Function.NumberFormat(n);

        public static string Sub(this string msg) => Msg.Sub(msg);

        public static Task<Sprite> GetSprite(this string name) => Evtavel.Evtavel.GetSprite(name);

        public static Task<Texture2D> GetTexture(this string name) => Evtavel.Evtavel.GetTexture(name);

        /// <summary>
        /// Only x and y change; z is read back from the current local position so the object's
        /// depth stays.
        /// </summary>
        public static void SetLocalXY(this GameObject obj, float x, float y)
        {
            obj.transform.localPosition = new Vector3(x, y, obj.transform.localPosition.z);
        }

        /// <summary>
        /// Builds a linear DOTween local move lasting time seconds (0.5 by default) and returns the
        /// Task that Move.Play gives for it.
        /// </summary>
        public static Task AwaitLocalX(this GameObject obj, float x, float time = 0.5f) =>
            Move.Play(obj.transform.DOLocalMoveX(x, time), Ease.Linear, null, null);

        /// <summary>
        /// The y-axis twin of AwaitLocalX: DOLocalMoveY leaves local x and z where they are.
        /// </summary>
        public static Task AwaitLocalY(this GameObject obj, float y, float time = 0.5f) =>
            Move.Play(obj.transform.DOLocalMoveY(y, time), Ease.Linear, null, null);
    }
}
