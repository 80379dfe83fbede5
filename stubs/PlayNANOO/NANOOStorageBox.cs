// Stands in for the PlayNANOO cloud storage box: keeps a key/value set per UUID in nanoo_storage.json in the NANOO_STORAGE_PATH folder (default Application.persistentDataPath).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class NANOOStorageBox : MonoBehaviour
{
    // Replies go to the delegate assigned here at the moment the reply arrives (a later frame).
    public PlayNANOO.PlayNANOODelegate OnReceiveDelegate;

    string _uuid;
    readonly Dictionary<string, object> _data = new Dictionary<string, object>();

    public void SetUUID(string uuid)
    {
        _uuid = uuid;
    }

    public void ClearData()
    {
        _data.Clear();
    }

    public void SetData(string key, string value)
    {
        _data[key] = value;
    }

    // Keeps the current set under the UUID: status "success", or "fail" with no UUID.
    public void Save()
    {
        Dictionary<string, object> reply = new Dictionary<string, object>();
        reply["status"] = "fail";
        if (!string.IsNullOrEmpty(_uuid))
        {
            Dictionary<string, object> all = ReadAll();
            all[_uuid] = new Dictionary<string, object>(_data);
            Directory.CreateDirectory(Path.GetDirectoryName(StoragePath()));
            File.WriteAllText(StoragePath(), Json.Serialize(all));
            reply["status"] = "success";
        }
        StartCoroutine(Deliver(reply));
    }

    // Answers status "success" with the saved keys, or "fail" when nothing is saved under the UUID.
    public void Load()
    {
        Dictionary<string, object> reply = new Dictionary<string, object>();
        object saved;
        if (!string.IsNullOrEmpty(_uuid) && ReadAll().TryGetValue(_uuid, out saved))
        {
            reply = new Dictionary<string, object>((Dictionary<string, object>)saved);
            reply["status"] = "success";
        }
        else
        {
            reply["status"] = "fail";
        }
        StartCoroutine(Deliver(reply));
    }

    static string StoragePath()
    {
        string folder = System.Environment.GetEnvironmentVariable("NANOO_STORAGE_PATH");
        return Path.Combine(string.IsNullOrEmpty(folder) ? Application.persistentDataPath : folder, "nanoo_storage.json");
    }

    static Dictionary<string, object> ReadAll()
    {
        string path = StoragePath();
        Dictionary<string, object> all = File.Exists(path) ? Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object> : null;
        return all ?? new Dictionary<string, object>();
    }

    IEnumerator Deliver(Dictionary<string, object> reply)
    {
        yield return null;
        if (OnReceiveDelegate != null)
        {
            OnReceiveDelegate(reply);
        }
    }
}
