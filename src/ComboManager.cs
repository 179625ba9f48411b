/*
 * Counts consecutive hits and resets the count once more than one second passes without a hit. One
 * instance, held in a static field, is exposed through Instance. OnHit restarts the timer and
 * increments the count, and Update adds frame time while the count is positive. Every assignment
 * to ComboCount raises the static ComboCountChanged event with the new value.
 */
using System;
using UnityEngine;

public class ComboManager : BaseManager
{
    private int mComboCount;
    /// <summary>
    /// Seconds since the last hit, advanced only while the count is positive.
    /// </summary>
    private float mComboTimer;

    static ComboManager mInstance = null;
    static event Callback<int> m_CallBackComboCountChanged = null;
    public static event Callback<int> ComboCountChanged
    {
        add
        {
            m_CallBackComboCountChanged += value;
        }
        remove
        {
            m_CallBackComboCountChanged -= value;
        }
    }
    // 获取管理器的实例
    public static ComboManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    public int ComboCount {
        get { 
            return mComboCount;
        }
        set
        {
            mComboCount = value;
            if (m_CallBackComboCountChanged != null)
            {
                m_CallBackComboCountChanged(mComboCount);
            }
        }
    }

    protected override void Awake()
    {
        // Unity's equality makes a destroyed instance count as null, so a new one takes its place.
        if (mInstance == null)
        {
            //如果Instance实例为null则把本实例赋给它
            mInstance = this;
        }
        else if (mInstance != null &&
            mInstance != this)
        {
            //如果实例已存在并且不是本实例则销毁本对象。
            GameObject.Destroy(this);
        }
        base.Awake();
    }

    private void Start()
    {
        ComboCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (mComboCount <= 0)
        {
            return;
        }
        mComboTimer += Time.deltaTime;
        // The timer is not cleared here: once the count is 0, Update returns early, and OnHit
        // zeroes the timer before the next increment.
        if (mComboTimer > 1)
        {
            ComboCount = 0;
        }
    }

    public void OnHit()
    {
        mComboTimer = 0;
        ComboCount += 1;
    }
}
