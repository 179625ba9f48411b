/*
 * Jitters this object's local position around where it stood when a shake began, using a coroutine
 * that runs once per frame until its duration runs out. Each frame it takes the previous random
 * offset back out before adding a new one, so offsets never build up. The duration set in the
 * inspector is captured at Awake and serves both as the reset value and as the test for a running
 * shake.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

    public float m_Duration;

    private Transform m_Transform;
    private float m_InitialDuration;

    public Vector3 m_Force = Vector3.zero;

    private Vector3 m_Offset = Vector3.zero;
    private Vector3 m_InitialPos = Vector3.zero;

    void OnDestroy() 
    {
        m_Transform = null;
    }

    void Awake()
    {
        m_Transform         = this.transform;
        // IsShaking treats any duration below this captured value as a shake in progress; Stop and
        // the coroutine's end restore it.
        m_InitialDuration   = m_Duration;
    }

    IEnumerator OnUpdate()
    {
        while (m_Duration > 0) {
            // With time paused deltaTime is zero and the duration would never drop, so the shake
            // ends here and the position is restored.
            if (Time.deltaTime <= 0f) {
                break;
            }
            m_Duration -= Time.deltaTime;
            m_Transform.localPosition -= m_Offset;
            // Each axis is drawn within plus or minus its force: with a force of (0.2, 0.1, 0), x
            // lands in [-0.2, 0.2], y in [-0.1, 0.1] and z stays 0.
            m_Offset.x = Random.Range(-m_Force.x, m_Force.x);
            m_Offset.y = Random.Range(-m_Force.y, m_Force.y);
            m_Offset.z = Random.Range(-m_Force.z, m_Force.z);
            m_Transform.localPosition += m_Offset;
            yield return 0;
        }

        m_Transform.localPosition = m_InitialPos;
        m_Duration  = m_InitialDuration;
        m_Offset    = Vector3.zero;
    }

    public float Duration
    {
        set
        {
            m_Duration = value;
        }
        get
        {
            return m_Duration;
        }
    }

    public Vector3 Offset
    {
        set
        {
            m_Offset = value;
        }
        get
        {
            return m_Offset;
        }
    }

    public Vector3 Force
    {
        set
        {
            m_Force = value;
        }
        get
        {
            return m_Force;
        }
    }

    public void Stop()
    {
        m_Transform.localPosition -= m_Offset;
        m_Duration	= m_InitialDuration;
        m_Offset	= Vector3.zero;
        StopCoroutine("OnUpdate");
    }

    public void Shake()
    {
        if (IsShaking()) {
            return;
        }
        m_InitialPos = m_Transform.localPosition;
        // Started by name so that Stop can end it with StopCoroutine("OnUpdate").
        StartCoroutine("OnUpdate");
    }

    public void Shake(float i_Duration) 
    {
        // Stop runs first so a shake already in progress is undone before the new start position
        // is captured.
        Stop();
        m_InitialPos    = m_Transform.localPosition;
        m_Duration      = i_Duration;
        StartCoroutine("OnUpdate");
    }

    public void Shake(float i_Duration, Vector3 i_Force) 
    {
        Stop();
        m_InitialPos        = m_Transform.localPosition;
        m_Duration          = i_Duration;
        m_Force.x           = i_Force.x;
        m_Force.y           = i_Force.y;        
        m_Force.z           = i_Force.z;
        StartCoroutine("OnUpdate");
    }

    public bool IsShaking()
    {
        return (m_Duration < m_InitialDuration);
    }
}
