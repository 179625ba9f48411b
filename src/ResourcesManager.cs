/*
 * Resolves named resources from asset bundles, built-in Resources, or a per-type default, in that
 * order. A key table maps ids to bundle names and versions, and ProfileManager persists it through
 * SaveGame, LoadGame and ResetData. Open bundles are shared in m_OpenedBundle with a user count.
 * GetBundle adds a user, and each coroutine removes one after its download finishes. A cleanup
 * coroutine runs while any bundle is open and disposes idle bundles whose deadline has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using DravatroSerialization;
using Object = UnityEngine.Object;

public class ResourcesManager : MonoBehaviour
{
    /// <summary>
    /// Holds the bundle name and version an id maps to. LoadData and SaveData use the same field
    /// order, so saved data reads back as written.
    /// </summary>
    private class BundleInfos
    {
        public string m_BundleName;
        public int m_BundleVersion;

        public BundleInfos(string i_Name, int i_Version)
        {
            m_BundleName = i_Name;
            m_BundleVersion = i_Version;
        }

        public void LoadData(BinaryReader ao_InputStream)
        {
            DravatroSerializer<string>.Read(ao_InputStream, ref m_BundleName);
            DravatroSerializer<int>.Read(ao_InputStream, ref m_BundleVersion);
        }

        public void SaveData(BinaryWriter ao_OutputStream)
        {
            DravatroSerializer<string>.Write(ao_OutputStream, m_BundleName);
            DravatroSerializer<int>.Write(ao_OutputStream, m_BundleVersion);
        }
    }

    private class OpenedBundle
    {
        public WWW m_Bundle;
        public float m_TimeToClose;
        /// <summary>
        /// Set when a close is requested while users remain; the setter then performs the close
        /// once the count reaches zero.
        /// </summary>
        private bool m_ForcedToClose;

        public OpenedBundle(string i_Name, int i_Version)
        {
            m_Bundle = WWW.LoadFromCacheOrDownload(i_Name, i_Version);
            // Example: a bundle opened at 3.0 seconds of realtime can be disposed from 13.0
            // seconds on, once it has no users.
            m_TimeToClose = Time.realtimeSinceStartup + BaseOpenedBundleTime;
            // The caller that opens the bundle is its first user.
            inscriptionQty = 1;
            m_ForcedToClose = false;
        }

        int inscriptionQty;
        public int m_InscriptionQty
        {
            get
            {
                return inscriptionQty;
            }
            set
            {
                inscriptionQty = value;
                // After a deferred ForceClose, the last user leaving sets the deadline to now, so
                // the next cleanup pass disposes the bundle.
                if (inscriptionQty == 0 && m_ForcedToClose)
                    ForceClose();
            }
        }

        public void ForceClose()
        {
            if (m_InscriptionQty == 0)
                m_TimeToClose = Time.realtimeSinceStartup;
            else
                m_ForcedToClose = true;
        }
    }

    private static ResourcesManager m_Instance = null;
    public static ResourcesManager Instance { get { return m_Instance; } }

    private Dictionary<string, BundleInfos> m_Dictionary;
    private Dictionary<string, OpenedBundle> m_OpenedBundle = new Dictionary<string, OpenedBundle>();
    private Dictionary<Type, string> m_DefaultResource;
    /// <summary>
    /// Seconds an unused bundle stays open after its latest request.
    /// </summary>
    private static float BaseOpenedBundleTime = 10.0f;
    private bool m_FromServer = false;

    void Awake()
    {
        // The first instance becomes Instance; any later one destroys this component.
        if (m_Instance == null)
            m_Instance = this;
        else
            Destroy(this);

        m_Dictionary = new Dictionary<string, BundleInfos>();
        m_DefaultResource = new Dictionary<Type, string>();
    }

    void Start()
    {
        SetDefaultResources();
        FetchDataFromServer();
    }

    void SetDefaultResources()
    {
        m_DefaultResource = new Dictionary<Type, string>();
        m_DefaultResource.Add(typeof(Texture2D), "DefaultResources/Texture");
    }

    void FetchDataFromServer()
    {
    }

    public void Register()
    {
        ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.Bundle, new Callback<System.IO.BinaryReader>(LoadGame), new Callback<System.IO.BinaryWriter>(SaveGame), new Callback(ResetData)), ProfileManager.GlobalFiles.GlobalFile);
    }

    public void UnRegister()
    {
        ProfileManager.Instance.Unregister(ProfileManager.ManagerId.Bundle, ProfileManager.GlobalFiles.GlobalFile);
    }

    public void ResetData()
    {
        if (!m_FromServer)
            m_Dictionary = new Dictionary<string, BundleInfos>();
    }

    /// <summary>
    /// Format: entry count, then for each entry its key, bundle name and version. LoadGame reads
    /// them back in the same order.
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        DravatroSerializer<int>.Write(ao_OutputStream, m_Dictionary.Count);
        foreach (var item in m_Dictionary)
        {
            DravatroSerializer<string>.Write(ao_OutputStream, item.Key);
            item.Value.SaveData(ao_OutputStream);
        }
    }

    /// <summary>
    /// Entries are added to the existing table, so a key that is already present makes
    /// Dictionary.Add throw.
    /// </summary>
    public void LoadGame(BinaryReader ao_InputStream)
    {
        int length = 0;
        string key = string.Empty;

        DravatroSerializer<int>.Read(ao_InputStream, ref length);

        for (int i = 0; i < length; i++)
        {
            DravatroSerializer<string>.Read(ao_InputStream, ref key);
            BundleInfos Infos = new BundleInfos(string.Empty, 0);
            Infos.LoadData(ao_InputStream);
            m_Dictionary.Add(key, Infos);
        }
    }

    /// <summary>
    /// Example: id stored at version 2. Add with version 3 replaces the entry and returns true.
    /// Version 2 or 1 returns false and keeps the stored entry.
    /// </summary>
    public bool Add(string i_Id, string i_Name, int i_Version)
    {
        if (m_Dictionary.ContainsKey(i_Id))
        {
            if (m_Dictionary[i_Id].m_BundleVersion < i_Version)
                m_Dictionary[i_Id] = new BundleInfos(i_Name, i_Version);
            else
                return false;
        }
        else
            m_Dictionary.Add(i_Id, new BundleInfos(i_Name, i_Version));
        return true;
    }

    /// <summary>
    /// Opens the bundle ahead of time so later requests reuse it. The callback gets the bundle name
    /// and whether it loaded.
    /// </summary>
    public void PreLoadBundle(string i_BundleName, int i_BundleVersion, Callback<string, bool> i_Success)
    {
        StartCoroutine(OpenBundle(i_BundleName, i_BundleVersion, i_Success));
    }

    public void GetResource(string i_Category, string i_Name, Type i_Type, Callback<string, Object> i_Callback, string i_LoadID, bool i_ForceCloseBundle)
    {
        string categoryID = string.Empty;

        // Bundle keys join category and name with "_", Resources paths with "/". Category "UI" and
        // name "Icon" give key "UI_Icon" or path "UI/Icon". A null or empty category uses the name
        // alone.
        categoryID = string.IsNullOrEmpty(i_Category) ? string.Empty : i_Category + "_";
        if (m_Dictionary.ContainsKey(categoryID + i_Name))
            StartCoroutine(GetResourceFromBundle(categoryID + i_Name, i_Type, i_Callback, i_LoadID, i_ForceCloseBundle));
        else
        {
            categoryID = string.IsNullOrEmpty(i_Category) ? string.Empty : i_Category + "/";
            var BasicHDResource = Resources.Load(categoryID + i_Name, i_Type);
            if (BasicHDResource != null)
                i_Callback(i_LoadID, BasicHDResource);
            else
                LoadDefaultResource(i_Type, i_Callback, i_LoadID);
        }
    }

    private IEnumerator GetResourceFromBundle(string i_Key, Type i_Type, Callback<string, Object> i_Callback, string i_LoadID, bool i_ForceCloseBundle)
    {
        // The asset is loaded by the full key as its name. On a download error or a missing
        // bundle, the callback gets null.
        var Bundle = GetBundle(m_Dictionary[i_Key].m_BundleName, m_Dictionary[i_Key].m_BundleVersion);
        yield return Bundle;

        if (Bundle.error == null && Bundle.assetBundle != null)
            i_Callback.Invoke(i_LoadID, Bundle.assetBundle.Load(i_Key, i_Type));
        else
            i_Callback.Invoke(i_LoadID, null);

        // Releases the use taken by GetBundle, either the increment or the initial count of 1.
        m_OpenedBundle[m_Dictionary[i_Key].m_BundleName].m_InscriptionQty--;
        if (i_ForceCloseBundle)
            m_OpenedBundle[m_Dictionary[i_Key].m_BundleName].ForceClose();
    }

    private IEnumerator OpenBundle(string i_BundleName, int i_BundleVersion, Callback<string, bool> i_Success)
    {
        var Bundle = GetBundle(i_BundleName, i_BundleVersion);
        yield return Bundle;

        if (i_Success != null)
        {
            if (Bundle.error == null && Bundle.assetBundle != null)
                i_Success.Invoke(i_BundleName, true);
            else
                i_Success.Invoke(i_BundleName, false);
        }

        // Releases the use taken by GetBundle, so the preload doesn't keep the bundle open past
        // its deadline.
        m_OpenedBundle[i_BundleName].m_InscriptionQty--;
    }

    private void LoadDefaultResource(Type i_Type, Callback<string, Object> i_Callback, string i_LoadID)
    {
        // Example: Texture2D loads "Default/DefaultResources/Texture". A type with no entry makes
        // the dictionary indexer throw.
        i_Callback(i_LoadID, Resources.Load("Default/" + m_DefaultResource[i_Type], i_Type));
    }

    /// <summary>
    /// Reuses an open bundle, pushing its deadline back and adding a user. Otherwise it opens a new
    /// one that starts with one user.
    /// </summary>
    private WWW GetBundle(string i_Name, int i_Version)
    {
        if (m_OpenedBundle.ContainsKey(i_Name))
        {
            m_OpenedBundle[i_Name].m_TimeToClose = Time.realtimeSinceStartup + BaseOpenedBundleTime;
            m_OpenedBundle[i_Name].m_InscriptionQty++;
            return m_OpenedBundle[i_Name].m_Bundle;
        }

        OpenedBundle Bundle = new OpenedBundle(i_Name, i_Version);
        m_OpenedBundle.Add(i_Name, Bundle);
        // The cleanup loop ends when the map empties, so it is restarted only when the map goes
        // from empty to one entry.
        if (m_OpenedBundle.Count == 1)
            StartCoroutine(CleanOpenedBundle());
        return Bundle.m_Bundle;
    }

    private IEnumerator CleanOpenedBundle()
    {
        while (m_OpenedBundle.Count > 0)
        {
            // Waits one frame between passes.
            yield return 0;
            foreach (var Bundle in m_OpenedBundle)
            {
                // A bundle still in use is kept past its deadline.
                if (Bundle.Value.m_InscriptionQty == 0 && Bundle.Value.m_TimeToClose <= Time.realtimeSinceStartup)
                {
                    Bundle.Value.m_Bundle.Dispose();
                    m_OpenedBundle.Remove(Bundle.Key);
                    // Leaving the loop is needed because removing an entry invalidates the foreach
                    // enumerator. As a result, at most one bundle is disposed per frame.
                    break;
                }
            }
        }
    }
}
