/*
 * Turns mouse or touch input into slash and tap hits on registered game objects. A single
 * instance, kept in a static, runs each frame. It tracks the held pointer as a slash, moves a
 * trail object to the pointer in the HUD camera's world space, and tests the segment between the
 * last and current pointer positions against each collision object. On the press frame it tests
 * the press point against each tap object. Listeners subscribe through static events for object
 * hits, taps, slash start and end, and slash length passing a threshold. Removals are queued and
 * applied at the end of Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InputDetectionManager : UnityEngine.MonoBehaviour
{
    private const	float                       m_DelayBetweenSlash     = 0.25f;
    private static	InputDetectionManager		m_Instance				= null;
    /// <summary>
    /// Static, so subscriptions outlive any single instance; the live instance's OnDestroy clears
    /// three of the five.
    /// </summary>
    private static	event Callback				m_CallbackCollisionHit;
    private static	event Callback				m_CallbackNbAction;
    private static	event Callback<AbstractGameObject>			m_CallbackObjectHit;
    private static	event Callback<AbstractGameObject>			m_CallbackObjectTap;
    private static	event Callback<bool>		m_CallbackStateSlash;

    public static event Callback<AbstractGameObject> CallbackObjectHit
    {
        add
        {
            m_CallbackObjectHit += value;
        }
        remove
        {
            m_CallbackObjectHit -= value;
        }
    }

    public static event Callback<AbstractGameObject> CallbackObjectTap
    {
        add
        {
            m_CallbackObjectTap += value;
        }
        remove
        {
            m_CallbackObjectTap -= value;
        }
    }

    public static event Callback<bool> CallbackStateSlash
    {
        add
        {
            m_CallbackStateSlash += value;
        }
        remove
        {
            m_CallbackStateSlash -= value;
        }
    }

    public static event Callback CallbackCollisionHit
    {
        add
        {
            m_CallbackCollisionHit += value;
        }
        remove
        {				
            m_CallbackCollisionHit -= value;
        }
    }

    public static event Callback CallbackNbAction
    {
        add
        {
            m_CallbackNbAction += value;
        }
        remove
        {				
            m_CallbackNbAction -= value;
        }
    }

    public static InputDetectionManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Objects whose near face lies farther than this along the main camera's forward axis are
    /// ignored by GlobalCheck.
    /// </summary>
    public float            m_MaxHurtDistance       = 25.0f;
    /// <summary>
    /// Pixel length a held slash must exceed before CallbackNbAction fires; once past it, it fires
    /// on every later held frame of that slash.
    /// </summary>
    public int              m_NbActionInput         = 20;
    public float            m_DefaultTrailSize      = 0.75f;
    public Camera           m_HUDCamera;
    public GameObject       m_BaseTrail;
    /// <summary>
    /// Objects tested against slash segments; AddInputObject puts one object in both this and the
    /// tap list.
    /// </summary>
    private List<AbstractGameObject>   m_CollisionObjects;
    private List<AbstractGameObject>   m_TapObjects;
    /// <summary>
    /// Pending removals, applied by RemoveListObject at the end of Update.
    /// </summary>
    private List<AbstractGameObject>   m_ObjectRemoveCollision;
    private List<AbstractGameObject>   m_ObjectRemoveTap;
    
    private GameObject		        m_CurrentTrail;
    private TrailRenderer	        m_SourceTrail;
    /// <summary>
    /// Lets a motionless held pointer place the trail once per slash; reset on release.
    /// </summary>
    private bool					m_JustReachedMaxLength		= false;
    private bool                    m_StateSlash                = false;

    private string                  m_DefaultTrailName          = "fxTrail_Default";
    private string                  m_DefaultTrailPath          = "Trails";
    private string                  m_NameLayerCheck            = "Range";

    private Vector3                 m_VectorWorldToScreenPoint  = Vector3.zero;
    private Vector3                 m_MousePosW                 = Vector3.zero;
    private Vector3                 m_TrailScreenToWorldPoint   = Vector3.zero;
    private Vector3         	    m_VectorSizeCollision       = Vector3.zero;

    private Vector2                 m_ObjectPosScreenSpace2D    = Vector2.zero;
    private Vector2                 m_ObjectPosScreenSpace      = Vector2.zero;
    /// <summary>
    /// (-1, -1) marks no previous sample; TrailInputUpdate tests x &gt; 0 to tell.
    /// </summary>
    private Vector2                 m_LastMousePos              = new Vector2(-1,-1);
    private Vector2                 m_InitialMousePos           = new Vector2(-1,-1);
    private Vector2                 m_CurrentMousePos           = new Vector2(-1,-1);
    private Vector2                 m_CurrentTapMousePos        = new Vector2(-1,-1);

    public bool                     m_IsSlashing                = false;

    private bool                    m_DetectionActive           = true;
    private int                     m_TotalLength               = 0;
    private int                     m_frameId                   = 0;
    private float                   m_ObjectDist                = 0.0f;


    public bool DetectionActive
    {
        get
        {
            return m_DetectionActive;
        }
        set
        {
            m_DetectionActive = value;
        }
    }

    public GameObject Trail
    {
        get 
        {
            return m_CurrentTrail;
        }
        set 
        {
            m_CurrentTrail = value;
            // Also caches the child TrailRenderer that SetTrail changes.
            m_SourceTrail = m_CurrentTrail.GetComponentInChildren<TrailRenderer>();
        }
    }

    public string NameLayerTap
    {
        get
        {
            return m_NameLayerCheck;
        }
        set
        {
            m_NameLayerCheck = value;
        }
    }

    public List<AbstractGameObject> HitObjects
    {
        get
        {
            return m_CollisionObjects;
        }
    }

    public List<AbstractGameObject> TapObjects
    {
        get
        {
            return m_TapObjects;
        }
    }

    public List<AbstractGameObject> AllObjectCollision
    {
        get
        {
            // Tap objects not in the collision list, followed by every collision object, so an
            // object registered for both appears once. Example: taps [A, B] and collisions [B, C]
            // give [A, B, C].
            List<AbstractGameObject> AllObjects = m_TapObjects.FindAll(delegate(AbstractGameObject Enemy) { return m_CollisionObjects.Contains(Enemy) == false;});
            AllObjects.AddRange(m_CollisionObjects);
            return AllObjects;
        }
    }
    
    public bool StateSlash
    {
        get
        {
            return m_StateSlash;
        }
        set
        {
            // Listeners are told on every assignment, even an unchanged value; TrailInputUpdate
            // only assigns on real transitions.
            m_StateSlash = value;
    
            if (m_CallbackStateSlash != null)
            {
                m_CallbackStateSlash(m_StateSlash);
            }
        }
    }

    void OnDestroy()
    {
        m_BaseTrail             = null;
        m_HUDCamera             = null;
        // A second instance that removed itself leaves the live one's singleton and listeners.
        if (m_Instance == this)
        {
            m_CallbackCollisionHit  = null;
            m_CallbackObjectHit     = null;
            m_CallbackObjectTap     = null;
            m_Instance              = null;
        }
        m_CollisionObjects      = null;
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else if (m_Instance != null && m_Instance != this)
        {
            // Destroys only this component, not its GameObject, and the lists below are still
            // built.
            Destroy(this);
        }

        m_ObjectRemoveCollision     = new List<AbstractGameObject>();
        m_CollisionObjects          = new List<AbstractGameObject>();

        m_ObjectRemoveTap           = new List<AbstractGameObject>();
        m_TapObjects                = new List<AbstractGameObject>();

        DetectionActive             = true;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update () 
    {
        // Both checks run before the queued removals apply, so hit callbacks can unregister
        // objects without changing a list that is being enumerated.
        TrailInputUpdate();
        TapCollisionUpdate();
        RemoveListObject(m_CollisionObjects, m_ObjectRemoveCollision);
        RemoveListObject(m_TapObjects, m_ObjectRemoveTap);
    }

    public void LoadCurrentTrail(string i_Path, string i_Name)
    {
        string TrailName    = i_Name;
        string TrailPath    = i_Path;

        if (string.IsNullOrEmpty(TrailName))
        {
            TrailName = m_DefaultTrailName;
        }

        if (string.IsNullOrEmpty(TrailPath))
        {
            TrailPath = m_DefaultTrailPath;
        }
        
        // Null or empty name or path fall back to the defaults; the loaded prefab arrives through
        // OnTrailDownload.
        Data.Load(TrailPath, TrailName, typeof(GameObject), OnTrailDownload, string.Empty, false);
    }

    public void OnTrailDownload(string _id, object _obj)
    {
        // Going through the Trail setter caches the TrailRenderer before the default widths are
        // applied.
        Trail = Instantiate(_obj as GameObject) as GameObject;

        if ((m_SourceTrail != null) && Trail)
        {
            SetTrail(m_DefaultTrailSize, m_DefaultTrailSize);
        }
    }

    /// <summary>
    /// Runs when time is not frozen, the button is held and detection is on. The first held frame
    /// only records the position. On later frames the pixel distance moved is added to the slash
    /// length, and the slash starts on the second frame. A moved segment is tested against
    /// collision objects. Any other frame resets all slash state.
    /// </summary>
    private void TrailInputUpdate()
    {
        m_frameId++;
        
        if ((Time.timeScale != 0) && Input.GetMouseButton(0) && DetectionActive == true)
        {
            m_CurrentMousePos.x = Input.mousePosition.x;
            m_CurrentMousePos.y = Input.mousePosition.y;

            // True only when the pointer moved since last frame; on the first held frame the last
            // sample is (-1, -1), so it is true.
            m_IsSlashing        = (m_LastMousePos.x != m_CurrentMousePos.x) || (m_LastMousePos.y != m_CurrentMousePos.y);

            if (m_LastMousePos.x > 0)
            {
                if (m_InitialMousePos.x < 0)
                {
                    // The slash starts on the second held frame, the first one with a previous
                    // sample.
                    m_InitialMousePos = m_CurrentMousePos;
                    StateSlash = true;
                }

                // Each step is truncated to whole pixels, so a 3.9 px move adds 3 and a sub-pixel
                // move adds nothing.
                m_TotalLength += (int)Vector3.Distance(m_LastMousePos, m_CurrentMousePos);

                if (m_TotalLength > m_NbActionInput && m_CallbackNbAction != null)
                {
                    m_CallbackNbAction();
                }

                if (m_LastMousePos.x != m_CurrentMousePos.x || m_LastMousePos.y != m_CurrentMousePos.y)
                {
                    RenderTrail();
                    CheckCollisionList();
                }
                else if (!m_JustReachedMaxLength)
                {
                    RenderTrail();
                    m_JustReachedMaxLength	= true;
                }
            }

            m_LastMousePos.x	= Input.mousePosition.x;
            m_LastMousePos.y	= Input.mousePosition.y;
        }
        else
        {
            m_IsSlashing        = false;
            m_LastMousePos      = new Vector2(-1,-1);
            m_InitialMousePos   = new Vector2(-1,-1);
            
            // Guarded so listeners hear the end of a slash once, not every idle frame.
            if (StateSlash)
            {
                StateSlash = false;
            }

            m_TotalLength               = 0;
            m_JustReachedMaxLength      = false;
        }

        // The trail follows the pointer even while detection is off, placed 10 units in front of
        // the HUD camera.
        if ((Time.timeScale != 0) && Input.GetMouseButton(0))
        {
            m_TrailScreenToWorldPoint.x = Input.mousePosition.x;
            m_TrailScreenToWorldPoint.y = Input.mousePosition.y;
            m_TrailScreenToWorldPoint.z = 10.0f;

            m_MousePosW = m_HUDCamera.ScreenToWorldPoint(m_TrailScreenToWorldPoint);

            Trail.transform.position = m_MousePosW;
            Trail.SetActive(true);
        }
        else
        {
            Trail.SetActive(false);
        }
    }

    private void CheckCollisionList()
    {
        foreach (AbstractGameObject CurrentObject in m_CollisionObjects)
        {
            if (CurrentObject != null)
            {
                GlobalCheck(m_LastMousePos, m_CurrentMousePos, CurrentObject, m_CallbackObjectHit);
            }
        }
    }

    private void RemoveCollisionObject()
    {
        if (m_ObjectRemoveCollision.Count <= 0)
        {
            return;
        }

        for (int currObject = m_ObjectRemoveCollision.Count-1; currObject >= 0; --currObject)
        {
            if ((m_ObjectRemoveCollision[currObject] != null) && m_CollisionObjects.Contains(m_ObjectRemoveCollision[currObject]))
            {
                m_CollisionObjects.Remove(m_ObjectRemoveCollision[currObject]);
                m_ObjectRemoveCollision.Remove(m_ObjectRemoveCollision[currObject]);
            }
        }
        m_ObjectRemoveCollision.Clear();
    }

    private void TapCollisionUpdate()
    {
        // GetMouseButtonDown is true only on the press frame, so each press is tested once against
        // the tap objects.
        if ((Time.timeScale != 0) && Input.GetMouseButtonDown(0) && DetectionActive == true)
        {
            CheckCTapList();
        }
    }
    private void CheckCTapList()
    {
        m_CurrentTapMousePos.x = Input.mousePosition.x;
        m_CurrentTapMousePos.y = Input.mousePosition.y;

        foreach (AbstractGameObject CurrentObject in m_TapObjects)
        {
            if (CurrentObject != null)
            {
                // Passing the same point as both ends turns the segment test into a
                // point-in-circle test.
                GlobalCheck(m_CurrentTapMousePos, m_CurrentTapMousePos, CurrentObject, m_CallbackObjectTap);
            }
        }
    }

    // used to set trail
    public void SetTrail(float i_StartWidth, float i_EndWidth)
    {
        m_SourceTrail.startWidth = i_StartWidth;
        m_SourceTrail.endWidth = i_EndWidth;
    }

    private void RenderTrail()
    {
        if (Input.GetMouseButton(0))
        {
            m_TrailScreenToWorldPoint.x = Input.mousePosition.x;
            m_TrailScreenToWorldPoint.y = Input.mousePosition.y;
            m_TrailScreenToWorldPoint.z = 10.0f;

            m_MousePosW = m_HUDCamera.ScreenToWorldPoint(m_TrailScreenToWorldPoint);

            Trail.transform.position = m_MousePosW;
        }
    }

    // this check collision with 2 points, usefull for slicing
    // for tap, set same Vector to check
    private void GlobalCheck(Vector2 i_Pos1, Vector2 i_Pos2, AbstractGameObject i_CurrentObject, Callback<AbstractGameObject> i_CallbackEvent)
    {
        // The collision size is used as a cube edge; half of it serves both as the depth margin
        // and as the corner offset for the screen radius.
        m_VectorSizeCollision.x = m_VectorSizeCollision.y = m_VectorSizeCollision.z = i_CurrentObject.m_CollisionSize;

        // Depth of the object's near face along the main camera's forward axis. Example: a centre
        // 12 units ahead with size 4 gives 10. Objects at 0 or less, or past m_MaxHurtDistance,
        // are skipped.
        m_ObjectDist = Vector3.Dot(i_CurrentObject.PositionCollision - Camera.main.transform.position, Camera.main.transform.forward) - (m_VectorSizeCollision.x / 2.0f);

        if (m_ObjectDist > 0.0f && m_ObjectDist <= m_MaxHurtDistance)
        {	
            m_VectorWorldToScreenPoint.x = i_CurrentObject.PositionCollision.x;
            m_VectorWorldToScreenPoint.y = i_CurrentObject.PositionCollision.y;
            m_VectorWorldToScreenPoint.z = i_CurrentObject.PositionCollision.z;

            m_ObjectPosScreenSpace = Camera.main.WorldToScreenPoint(m_VectorWorldToScreenPoint);

            m_ObjectPosScreenSpace2D.x = m_ObjectPosScreenSpace.x;
            m_ObjectPosScreenSpace2D.y = m_ObjectPosScreenSpace.y;

            // The screen radius is the distance from the projected centre to a projected corner
            // offset by half the size on every axis, so it grows as objects come closer. The depth
            // component of the screen points also counts.
            float DistSize = Vector3.Distance(m_ObjectPosScreenSpace, Camera.main.WorldToScreenPoint(i_CurrentObject.PositionCollision + (m_VectorSizeCollision / 2.0f)));

            if (CircleLineIntersection(m_ObjectPosScreenSpace2D, DistSize, i_Pos1, i_Pos2))
            {
                if (i_CallbackEvent != null)
                {
                    i_CallbackEvent(i_CurrentObject);
                }
            }
        }
    }

    /// <summary>
    /// Projects C onto the line from A to B to get u, the signed distance along it from A. It
    /// rejects projections more than radius beyond either end, then checks that the foot point P
    /// lies within radius of C. Example: A (0,0), B (10,0), C (5,3), radius 4 gives u = 5 and P =
    /// (5,0); the squared distance 9 is within 16, so it is a hit. When A equals B, d is zero and P
    /// is A.
    /// </summary>
    private static bool CircleLineIntersection(Vector2 C, float radius, Vector2 A, Vector2 B)
    {
        Vector2 d = (B - A).normalized;   // direction of the ray
        float u = Vector2.Dot(C - A, d);
        if (u < -radius || u > Vector3.Distance(A, B) + radius)
            return false;
        Vector2 P = A + u * d;
        if (Vector2.SqrMagnitude(C - P) <= radius * radius)
            return true;
        return false;
    }


    public void AddCollisionObject(AbstractGameObject i_GameObject)
    {
        // No duplicate check: an object added twice is reported twice per frame, and one removal
        // takes out only one copy.
        m_CollisionObjects.Add(i_GameObject);
    }

    public void RemoveCollisionObject(AbstractGameObject i_GameObject)
    {
        if (m_CollisionObjects != null && i_GameObject != null)
        {
            if ((m_CollisionObjects.Contains(i_GameObject)) == true)
            {
                // Deferred: the object stays registered, and can still be hit, until the end of
                // the next Update that runs.
                m_ObjectRemoveCollision.Add(i_GameObject);
            }
        }
    }
    public void AddTapObject(AbstractGameObject i_GameObject)
    {
        m_TapObjects.Add(i_GameObject);
    }
    public void RemoveTapObject(AbstractGameObject i_GameObject)
    {
        if (m_TapObjects != null && i_GameObject != null)
        {
            if ((m_TapObjects.Contains(i_GameObject)) == true)
            {
                m_ObjectRemoveTap.Add(i_GameObject);
            }
        }
    }
    public void AddInputObject(AbstractGameObject i_GameObject)
    {
        AddTapObject(i_GameObject);
        AddCollisionObject(i_GameObject);
    }
    public void RemoveInputObject(AbstractGameObject i_GameObject)
    {
        RemoveTapObject(i_GameObject);
        RemoveCollisionObject(i_GameObject);
    }

    public List<AbstractGameObject> GetRegisteredColliders()
    {
        // Returns a copy, so callers may change it without affecting registration.
        List<AbstractGameObject> Colliders = new List<AbstractGameObject>();

        foreach (AbstractGameObject Object in m_CollisionObjects)
        {
            Colliders.Add(Object);
        }

        return Colliders;
    }
    private void RemoveListObject(List<AbstractGameObject> i_ListObject, List<AbstractGameObject> i_ListObjectRemove)
    {
        if (i_ListObjectRemove.Count <= 0)
        {
            return;
        }

        // Walks the queue backwards, removing each non-null object still present from the target
        // list.
        for (int currObject = i_ListObjectRemove.Count-1; currObject >= 0; --currObject)
        {
            if ((i_ListObjectRemove[currObject] != null) && i_ListObject.Contains(i_ListObjectRemove[currObject]))
            {
                i_ListObject.Remove(i_ListObjectRemove[currObject]);
                i_ListObjectRemove.Remove(i_ListObjectRemove[currObject]);
            }
        }
        // An object queued twice is gone after the first; the queue holds nothing for a later frame.
        i_ListObjectRemove.Clear();
    }
}
