/*
 * Brings the local resource and config folders up to date with a server by comparing version lists
 * and downloading changed files. Init picks the local root and creates the maps and queues. It
 * then starts two independent coroutine chains, one for Res and one for Cfg. Each chain reads the
 * local version list, fetches the server list, collects names that are new or whose version
 * differs, and downloads them one at a time. When a chain's queue empties, it rewrites its local
 * version file from the server list, so a later run fetches only what is still out of date. Every
 * request goes through DownLoad, which hands the finished WWW to a callback and then disposes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class HotUpdateRes : MonoBehaviour
{
    /// <summary>
    /// Name of the version list file looked up under both Res/ and Cfg/; each line in it holds
    /// "name,version".
    /// </summary>
    private string VERSION_FILE = "version";
    /// <summary>
    /// Local root: inside the project's Assets folder in the editor, under persistentDataPath on a
    /// device; set by Init and used by every read and write here.
    /// </summary>
    private string path=string.Empty;

    /// <summary>
    /// URL prefixes that the version file name and each listed file name are appended to when
    /// fetching from the server.
    /// </summary>
    private string serverpathRes = string.Empty;
    private string serverPathCfg = string.Empty;

    /// <summary>
    /// Name-to-version maps filled by ParseVersionFile; the server maps are later written back as
    /// the new local lists.
    /// </summary>
    private Dictionary<string, string> LocalResVersion;
    private Dictionary<string, string> ServerResVersion;
    private Dictionary<string, string> LocalCfgVersion;
    private Dictionary<string, string> ServerCfgVersion;

    /// <summary>
    /// Pending download queues built by ContrastVersion and drained from the front by DownLoadRes
    /// and DownLoadCfg.
    /// </summary>
    private List<string> NewResFiles;
    private List<string> NewCfgFiles;

    public void Init()
    {
        // Init has to run first, since the other methods rely on path and on these collections;
        // the component must be active for StartCoroutine to run.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = Application.dataPath + "/AssetBundles/Data/";
        }
        else
        {
            path = Application.persistentDataPath + "/Data/";
        }
        LocalResVersion = new Dictionary<string, string>();
        ServerResVersion = new Dictionary<string, string>();
        LocalCfgVersion = new Dictionary<string, string>();
        ServerCfgVersion = new Dictionary<string, string>();

        NewResFiles = new List<string>();
        NewCfgFiles = new List<string>();
        HotUpdataResCfg();
    }

	private void HotUpdataResCfg()
	{
        // The local list is loaded and parsed before the server request starts, because
        // ContrastVersion needs both maps; if the local text is empty the local map stays empty
        // and every server entry counts as new.
        StartCoroutine(DownLoad("file://" + path + "Res/"+VERSION_FILE, delegate(WWW localVersionRes)
        {
            ParseVersionFile(localVersionRes.text, LocalResVersion);
            StartCoroutine(DownLoad(serverpathRes + VERSION_FILE, delegate(WWW serverVersionRes)
            {
                // On a server error the chain stops here: nothing is compared or downloaded, and
                // the local version file is left as it was.
                if (!string.IsNullOrEmpty(serverVersionRes.error))
                {
                    return;
                }
                ParseVersionFile(serverVersionRes.text, ServerResVersion);
                ContrastVersion(ServerResVersion, LocalResVersion, NewResFiles);
                DownLoadRes();
            }));
        }));

        // The config chain starts right away, alongside the resource chain, so the two run
        // concurrently with separate maps and queues.
        StartCoroutine(DownLoad("file://" + path + "Cfg/" + VERSION_FILE, delegate(WWW localVersionCfg)
        {
            ParseVersionFile(localVersionCfg.text, LocalCfgVersion);
            StartCoroutine(DownLoad(serverPathCfg + VERSION_FILE, delegate(WWW serverVersionCfg) 
            {
                 if (!string.IsNullOrEmpty(serverVersionCfg.error))
                 {
                     return;
                 }
                 ParseVersionFile(serverVersionCfg.text, ServerCfgVersion);
                 ContrastVersion(ServerCfgVersion, LocalCfgVersion, NewCfgFiles);
                 DownLoadCfg();
            }));
        }));
	}

    //更新本地资源
    private void DownLoadRes()
    {
        // An empty queue means every listed file has been tried, so the server list, minus any
        // names that failed, becomes the new local list.
        if (NewResFiles.Count == 0)
        {
            UpdateLocalVersionFile(path+"Res/"+VERSION_FILE, ServerResVersion);
            return;
        }
        // The name is taken and removed before the request, so the recursive call in the callback
        // moves on to the next one.
        string file = NewResFiles[0];
        NewResFiles.RemoveAt(0);
        StartCoroutine(DownLoad(serverpathRes + file, delegate(WWW w) 
        {
            if (string.IsNullOrEmpty(w.error))
            {
                ReplaceLocalResCfg(path + file, w.bytes);
            }
            else
            {
                // Dropping a failed name from the server map keeps it out of the saved version
                // file, so the next comparison sees it as new and fetches it again.
                ServerResVersion.Remove(file);
            }
            // Recursing from the callback makes downloads strictly sequential rather than
            // parallel.
            DownLoadRes();
        }));
    }

    //更新本地配置
    private void DownLoadCfg()
    {
        // Same one-at-a-time loop as DownLoadRes, but over the config queue, server prefix and
        // map; an empty queue ends it by saving the config version list.
        if (NewCfgFiles.Count == 0)
        {
            UpdateLocalVersionFile(path + "Cfg/" + VERSION_FILE, ServerCfgVersion);
            return;
        }
        string file = NewCfgFiles[0];
        NewCfgFiles.RemoveAt(0);
        StartCoroutine(DownLoad(serverPathCfg + file, delegate(WWW w)
        {
            if (string.IsNullOrEmpty(w.error))
            {
                ReplaceLocalResCfg(path + file, w.bytes);
            }
            else
            {
                ServerCfgVersion.Remove(file);
            }
            DownLoadCfg();
        }));
    }
    //替换本地文件
    private void ReplaceLocalResCfg(string localFilePath,byte[] data)
    {
        // FileMode.Create truncates an existing file or creates a new one at path plus the listed
        // name; the folder must already exist or the FileStream constructor throws.
        FileStream fs = new FileStream(localFilePath, FileMode.Create);
        fs.Write(data, 0, data.Length);
        fs.Flush();
        fs.Close();
    }
    //更新版本文件
    private void UpdateLocalVersionFile(string path,Dictionary<string,string> serverVersion)
    {
        // Writes one "key,value" line per entry in UTF-8, the format ParseVersionFile reads back;
        // for example {a.bundle:3} becomes "a.bundle,3\n". The parameter path hides the field of
        // the same name.
        StringBuilder versionSb = new StringBuilder();
        foreach (var item in serverVersion)
        {
            versionSb.Append(item.Key).Append(",").Append(item.Value).Append("\n");
        }
        FileStream fs = new FileStream(path, FileMode.Create);
        byte[] localData = Encoding.UTF8.GetBytes(versionSb.ToString());
        fs.Write(localData, 0, localData.Length);
        fs.Flush();
        fs.Close();
    }

    //显示资源
    private IEnumerator Show()
    {
        // Waits for the bundle request, then Unload(false) releases the bundle without destroying
        // objects already loaded from it.
        WWW asset = new WWW(path + "cube.assetbundle");
        yield return asset;
        AssetBundle bundle = asset.assetBundle;
        bundle.Unload(false);
    }

    //检查版本是否是最新版
    private void ContrastVersion(Dictionary<string, string> serverResCfg, Dictionary<string, string> localResCfg, List<string> newFile) {
        // A name is queued when the server has it and the local map lacks it or holds a different
        // string; server {a:2, b:1} against local {a:1, b:1} queues only a. Local-only names are
        // ignored, and versions compare as exact text, so "2" and "2.0" differ.
        foreach (var serverItem in serverResCfg)
        {
            string key = serverItem.Key;
            string value = serverItem.Value;
            if (!localResCfg.ContainsKey(key))
            {
                newFile.Add(key);
            }
            else
            {
                string localValue;
                localResCfg.TryGetValue(key, out localValue);
				if (!value.Equals(localValue))
                {
                    newFile.Add(key);
                }
            }
        }
    }

    //解析版本
    private void ParseVersionFile(string content,Dictionary<string,string> dict)
    {
        // Null or empty input is logged and leaves the map untouched.
        if (content == null || content.Length == 0)
        {
            AlvaraLogger.LogError("当前获取的路径为null");
            return;
        }
        // A line counts only if it splits into exactly two comma parts: "a.bundle,3" adds a.bundle
        // with version 3, while "b,1,2" and the empty piece after a final newline are skipped.
        // Dictionary.Add throws if a name appears twice.
        string[] items = content.Split('\n');
        foreach (var item in items)
        {
            string[] kvArray = item.Split(',');
            if (kvArray != null && kvArray.Length == 2)
            {
                dict.Add(kvArray[0],kvArray[1]);
            }
        }
    }

	//下载文件
	private IEnumerator DownLoad(string url,HandleFinishDownload finishFun)
	{
		// Yields until the request finishes, runs the callback, then disposes the WWW, so
		// callbacks must read text or bytes before returning; a failed request still reaches the
		// callback with error set.
		WWW www = new WWW(url);
		yield return www;
		if (finishFun != null)
		{
			finishFun(www);
		}
		www.Dispose();
	}
	/// <summary>
	/// Callback shape used by DownLoad; it receives the completed request.
	/// </summary>
	public delegate void HandleFinishDownload(WWW www);

}
