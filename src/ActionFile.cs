/*
 * Loads lists of ImagesClass records from JSON files under the persistent data path and makes them
 * findable by name, by Id or by position in the shared Cache.ListImagesClass list. Each lookup
 * tries an in-memory store first. On a miss it reads the file named after the requested key
 * through GetListAction. GetIndexByName and GetListId append what they find in a file to
 * Cache.ListImagesClass, while GetByName keeps its finds only in its own dictionary.
 * UpdateFileAction serializes a whole list into one JSON file.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel.JSON;
using UnityEngine;


public class ActionFile : MonoBehaviour
{
    private static readonly string NameFile = "actionFileData";
    /// <summary>
    /// Maps a name to its position in Cache.ListImagesClass; a stored position stays correct only
    /// while that list keeps its order, because it is never recomputed.
    /// </summary>
    private static Dictionary<string, int> _listIndex = new();
    private static Dictionary<string, ImagesClass> _listName = new();


    public static void UpdateFileAction(List<ImagesClass> t)
    {
        string jsonString = JsonConvert.SerializeObject(t);
        byte[] data = System.Text.Encoding.UTF8.GetBytes(jsonString);
        File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, NameFile), data);
    }

    /// <summary>
    /// Example: ("sword", true) reads "sword_id.json" and ("sword.json") is used as is; a name
    /// containing ".json" anywhere is not suffixed. Files are read from the "Src" subfolder, and
    /// the method returns null when the file is absent.
    /// </summary>
    public static List<ImagesClass> GetListAction(string nameFolder, bool isId = false)
    {
        if (isId)
        {
            nameFolder += "_id";
        }

        if (!nameFolder.Contains(".json"))
        {
            nameFolder += ".json";
        }

        var filePath = System.IO.Path.Combine(Application.persistentDataPath + "/Src", nameFolder);

        if (!File.Exists(filePath))
        {
            Debug.Log("can not find file: " + filePath);
            return null;
        }

        byte[] data = File.ReadAllBytes(filePath);
        string jsonString = System.Text.Encoding.UTF8.GetString(data);
        return JsonConvert.DeserializeObject<List<ImagesClass>>(jsonString);
    }

    public static List<ImagesClass> GetListId(string idData)
    {
        // A cache hit is returned at once; "<idData>_id.json" is read only when no cached record
        // has this Id.
        List<ImagesClass> fis = Cache.ListImagesClass.FindAll(e => e.Id == idData);

        if (fis.Count <= 0)
        {
            List<ImagesClass> data = GetListAction(idData,true);
            if (data != null)
            {
                List<ImagesClass> t = data.FindAll(e => e.Id == idData);

                foreach (var p in t)
                {
                    // A record is cached only if no cached record has the same Name, yet t is
                    // returned in full, skipped records included.
                    if (!Cache.ListImagesClass.Exists(e => e.Name == p.Name))
                    {
                        Cache.ListImagesClass.Add(p);
                    }
                }
                return t;
            }
        }

        return fis;
    }

  

    public static int GetIndexByName(string nameImages)
    {
        if (nameImages == "")
        {
            return -1;
        }
        if (_listIndex.ContainsKey(nameImages))
        {
            return _listIndex[nameImages];
        }

        // Try to find the index in the cache
        int cachedIndex = Cache.ListImagesClass.FindIndex(x => x.Name == nameImages);
        if (cachedIndex != -1)
        {
            _listIndex.Add(nameImages,cachedIndex);
            return cachedIndex;
        }

        // Try to find the index in the file
        var waitTaskAct = GetListAction(nameImages);
        if (waitTaskAct != null)
        {
            ImagesClass found = waitTaskAct.Find(x => x.Name == nameImages);
            if (found != null)
            {
                // Add to cache and return new index
                Cache.ListImagesClass.Add(found);
                // The found record was just appended, so its index is Count - 1.
                _listIndex.Add(nameImages, Cache.ListImagesClass.Count - 1);
                return Cache.ListImagesClass.Count - 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns null for any index outside the list, including the -1 that GetIndexByName returns on
    /// a miss.
    /// </summary>
    public static ImagesClass GetByIndex(int i)
    {
        if (i < 0 || i >= Cache.ListImagesClass.Count)
        {
            return null;
        }

        return Cache.ListImagesClass[i];
    }

    /// <summary>
    /// Unlike GetIndexByName, this never reads or adds to Cache.ListImagesClass, and misses are not
    /// remembered, so each failed lookup reads the file again.
    /// </summary>
    public static ImagesClass GetByName(string nameImages)
    {
        if (nameImages == "")
        {
            return null;
        }
        if (_listName.TryGetValue(nameImages, out ImagesClass action))
        {
            return action;
        }

        var waitTaskAct = GetListAction(nameImages);
        if (waitTaskAct != null)
        {
            ImagesClass found = waitTaskAct.Find(x => x.Name == nameImages);
            if (found != null)
            {
                _listName[nameImages] = found;
                return found;
            }
        }

        return null;
    }
}
