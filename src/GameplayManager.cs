/*
 * Keeps the first GameplayManager to wake as a singleton, holds a LevelStart value that other code
 * reads and writes, and clears LoaderManager when OnQuit is called.
 */
using UnityEngine;

public class GameplayManager : MonoBehaviour
{
    public int m_LevelStart = 0;
    /// <summary>
    /// Set by the first instance to run Awake and never replaced by later ones.
    /// </summary>
    private static GameplayManager mInstance = null;

    public static GameplayManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    // Getter / Setter
    public int LevelStart
    {
        get
        {
            return m_LevelStart;
        }
        set
        {
            m_LevelStart = value;
        }
    }

    private void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    private void Update()
    {
    }

    public void OnQuit()
    {
        LoaderManager.Instance.Clear();
    }
}
