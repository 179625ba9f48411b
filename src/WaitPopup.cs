using System.Collections;
using UnityEngine;


/// <summary>
/// WaitPopup Script
/// Transparent popup that displays a loading spinner
/// popup disappears as soon as server respond
/// Can be seen during multiple requests
/// </summary>

public class WaitPopup : BasePopup
{
    /// <summary>
    /// Shared across requests, so one spinner covers any number of pending calls.
    /// </summary>
    private static WaitPopup m_Instance = null;

    /// <summary>
    /// Set when a popup has been asked for but may not have loaded yet; this stops a second popup
    /// from being shown while loading.
    /// </summary>
    private static bool m_IsOppened;
    /// <summary>
    /// Count of pending requests, for example 3 shows followed by 2 hides leaves 1 and the spinner
    /// stays up.
    /// </summary>
    private static int m_NbRequest;

    #region StandardCallbackFunction
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Awake()
    {
        base.Awake();
    } override protected void Start()
    {
        base.Start();
        StartCoroutine("ForceBackToMainMenu");

    }
    #endregion //StandardCallbackFunctions

    #region OverrideMethods

    protected override void StateOutEnter()
    {
        base.StateOutEnter();
        StopCoroutine("ForceBackToMainMenu");
    }

    #endregion // overrideMethods

    #region CallbackMethods

    /// <summary>
    /// After 25 seconds with no hide, an error popup is shown and the spinner closes; OUT stops
    /// this coroutine.
    /// </summary>
    private IEnumerator ForceBackToMainMenu()
    {
        //Wait time for waiting for server answer -> if it take too much time, it will handle it...
        yield return new WaitForSeconds(25.0f);
        PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup,
             new PopupManager.SetInfoOneButton("Server Error", "Server is out of sync",
             null, string.Empty));
        // The timed-out requests are dropped, so the next show opens a spinner again.
        m_NbRequest = 0;
        m_IsOppened = false;
        HidePopup();
    }

    private void ShutDonePopup()
    {
        m_ScreenStateMachine.SetState(AnimeState.OUT);
    }
    #endregion // CallbackMethods

    public static void ShowWaitingPopup()
    {
        m_NbRequest++;
        if (m_Instance == null && !m_IsOppened)
        {
            m_IsOppened = true;
            PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.WaitPopup, OnPopupWaitLoaded);
        }

    }

    /// <summary>
    /// The count is clamped back to 0 so extra hide calls cannot push it negative and delay a later
    /// close.
    /// </summary>
    public static void HideWaitingPopup()
    {
        if (--m_NbRequest <= 0)
        {
            m_IsOppened = false;
            if (m_Instance != null)
            {
                m_Instance.HidePopup();
            }

            m_NbRequest = 0;
        }
    }

    /// <summary>
    /// If every request finished while loading, the popup that arrives late is hidden right away
    /// instead of being kept.
    /// </summary>
    public static void OnPopupWaitLoaded(BasePopup i_Popup)
    {
        if (m_IsOppened == true)
        {
            m_Instance = (WaitPopup)i_Popup;
        }
        else
        {
            i_Popup.HidePopup();
        }
    }
}
