/*
 * Connects game code to a Facebook plugin on Android through one FacebookManager component. The
 * public static methods check that an instance exists and, for most actions, that the player is
 * logged in. They then store the caller's delegates in a fixed table of callback slots keyed by
 * operation type and call the Java object fetched in Start. Results arrive later as string
 * payloads on the private instance handlers, which call and clear every slot registered for that
 * type. Friend data is built from a count message followed by one message per friend, and
 * GetFriendList reads it back.
 */
using UnityEngine;

public class FacebookManager : MonoBehaviour 
{
	/// <summary>
	/// Signature of the success callback the public methods accept; failure callbacks instead
	/// receive the error string passed to the matching failed handler.
	/// </summary>
	public delegate void Facebook_OperationSuccessDelegate();
	public delegate void Facebook_OperationFailedDelegate( string ao_Error );
	
	/// <summary>
	/// Entries start with empty strings because ValnorexFacebookAddFriend treats an empty m_ID as an
	/// unfilled entry.
	/// </summary>
	public class FriendInfo
	{
		public string m_FirstName; 	// User's first name 
		public string m_LastName; 	// User's last name 
		public string m_ID; 		// Node id, which represents a user's facebook ID 
		public string m_ProfilePictureURL;
		
		public FriendInfo()
		{
			m_FirstName = string.Empty;			
			m_LastName = string.Empty;			
			m_ID = string.Empty;			
			m_ProfilePictureURL = string.Empty;			
		}
	}
	
	/// <summary>
	/// One callback slot. An m_Type of CBT_LAST marks the slot as free, which is how
	/// GetFreeCallbackSlot finds it and how Reset releases it.
	/// </summary>
	private class CallbackInfo
	{
		public CALLBACK_TYPE		m_Type;
		public Facebook_OperationSuccessDelegate 	m_SuccessCB;
		public Facebook_OperationFailedDelegate 	m_FailedCB;
		
		public CallbackInfo()
		{
			m_Type = CALLBACK_TYPE.CBT_LAST;
			m_SuccessCB = null;
			m_FailedCB = null;
		}
		
		public void Reset()
		{
			m_Type = CALLBACK_TYPE.CBT_LAST;
			m_SuccessCB = null;
			m_FailedCB = null;
		}
	}
	
	/// <summary>
	/// Operation kinds used to match handler calls to registered callbacks. CBT_LAST is not an
	/// operation but the free-slot marker, and RegisterCallbacks refuses it.
	/// </summary>
	private enum CALLBACK_TYPE
	{
		CBT_LOGIN,
		CBT_LOGOUT,
		CBT_PUBLISH_RIGHTS,
		CBT_POST_TO_WALL,
		CBT_FRIENDLIST,
		CBT_INVITE,
		
		CBT_LAST
	}
	
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy. The public methods return false or empty
	/// when it is null.
	/// </summary>
	private static FacebookManager mso_Instance = null;
	
	/// <summary>
	/// Java-side manager fetched in Start, so every wrapper below that calls it needs Start to have
	/// run first.
	/// </summary>
	private static AndroidJavaObject    m_AndroidFacebookManager = null;
	
	/// <summary>
	/// Twelve slots, each filled with a CallbackInfo by Awake. A pending request that has at least
	/// one delegate holds one slot until a handler of its type runs.
	/// </summary>
	private static CallbackInfo[] m_CallbackList = new CallbackInfo[12];
	
	/// <summary>
	/// Null until a friend count arrives, and set back to null on logout.
	/// </summary>
	private static FriendInfo[] m_FriendInfoList = null;
	
	private static void __ValnorexFacebook_Init( string ao_ApplicationID )
	{		
	}

	private static void __ValnorexFacebook_Release()
	{		
	}
	
	private static bool __ValnorexFacebook_IsLoggedIn()
	{
		return m_AndroidFacebookManager.Call<bool>( "__ValnorexFacebook_IsLoggedIn" );
	}

	private static void __ValnorexFacebook_Login()
	{
		m_AndroidFacebookManager.Call( "__ValnorexFacebook_Login" );
	}

	private static void __ValnorexFacebook_Logout()
	{
		m_AndroidFacebookManager.Call( "__ValnorexFacebook_Logout" );
	}

	private static string __ValnorexFacebookGetFacebookAccessToken()
	{
		return m_AndroidFacebookManager.Call<string>( "__ValnorexFacebookGetFacebookAccessToken" );
	}
	
	private static void __ValnorexFacebook_SetUserPublishPermission()
	{
		m_AndroidFacebookManager.Call( "__ValnorexFacebook_SetUserPublishPermission" );
	}
	
	private static bool __ValnorexFacebook_CheckPublishPermission()
	{
		return m_AndroidFacebookManager.Call<bool>( "__ValnorexFacebook_CheckPublishPermission" );
	}
	
	/// <summary>
	/// The Java method receives the four values by position, so their order in plugin_params must
	/// match its parameter list.
	/// </summary>
	private static void __ValnorexFacebook_PostToMyWall( 	string 	ao_Message, 
													  	string 	ao_ImageLink, 
														string 	ao_CompanyLink,
														string	ao_GameTitle )
	{
		object[] plugin_params = new object[4];
				
	    plugin_params[0] = ao_Message;
	    plugin_params[1] = ao_ImageLink;
		plugin_params[2] = ao_CompanyLink;
		plugin_params[3] = ao_GameTitle;
	    m_AndroidFacebookManager.Call ("__ValnorexFacebook_PostToMyWall", plugin_params);
	}

	private static void __ValnorexFacebook_GraphRequest( 	string 	ao_GraphPath, 
													 	string 	ao_HttpMethod, 
														string 	ao_JSONDict )
	{
	}
	
	/// <summary>
	/// FetchFriendList passes this bool straight back to its caller; the friends themselves arrive
	/// later through the count and add-friend handlers.
	/// </summary>
	private static bool __ValnorexFacebook_FetchFriendList()
	{
		return m_AndroidFacebookManager.Call<bool>( "__ValnorexFacebook_FetchFriendList" );
	}
	
	/// <summary>
	/// ao_FriendID can be a comma-joined list built by InviteFriends or the empty string from
	/// OpenInviteDialog, and is sent on unchanged.
	/// </summary>
	private static bool __ValnorexFacebook_InviteFriend( 	string ao_FriendID, 
													  	string ao_Title, 
														string ao_Message )
	{
		object[] plugin_params = new object[3];
				
	    plugin_params[0] = ao_FriendID;
	    plugin_params[1] = ao_Title;
		plugin_params[2] = ao_Message;
	    return m_AndroidFacebookManager.Call<bool> ("__ValnorexFacebook_InviteFriend", plugin_params);
	}
	
	private static string __ValnorexFacebook_GetUserID()
	{
		return m_AndroidFacebookManager.Call<string>( "__ValnorexFacebook_GetUserID" );
	}

	/// <summary>
	/// The token argument is not kept; GetAccessToken asks the plugin again each time.
	/// </summary>
	private void ValnorexFacebookLoginSucceeded( string ao_AccessToken )
	{
		DispatchSuccessAction( CALLBACK_TYPE.CBT_LOGIN );
	}

    private void ValnorexFacebookLoginFail( string ao_Error )
	{
		DispatchFailedAction( CALLBACK_TYPE.CBT_LOGIN, ao_Error );
	}

	/// <summary>
	/// Friend data is dropped before the logout callbacks run, so a callback that calls
	/// GetFriendList already gets an empty array.
	/// </summary>
	private void ValnorexFacebookLogout( string ao_Empty )
	{
		ClearData();
		DispatchSuccessAction( CALLBACK_TYPE.CBT_LOGOUT );
	}

    /// <summary>
    /// This must come before any ValnorexFacebookAddFriend, which reads m_FriendInfoList. int.Parse
    /// throws on text that is not a number.
    /// </summary>
    private void ValnorexFacebookFriendCount( string ao_FriendCount )
	{
		// For "3" this creates three blank entries that the next three add-friend calls fill in
		// order; a new count replaces any earlier list.
		int li_Count = int.Parse( ao_FriendCount);
		m_FriendInfoList = new FriendInfo[li_Count];
		for( int i = 0; i < li_Count; ++i )
		{
			m_FriendInfoList[i] = new FriendInfo();
		}
	}
	
	/// <summary>
	/// Fills the first entry whose m_ID is empty, so friends keep their arrival order. Once every
	/// entry is filled, further messages are dropped.
	/// </summary>
	private void ValnorexFacebookAddFriend( string ao_FriendInfo )
	{		
		for( int i = 0; i < m_FriendInfoList.Length; ++i )
		{
			if( m_FriendInfoList[i].m_ID == string.Empty )
			{				
				// For "_I:42;FN:X;LN:Y;_P:Z;" this gives ID 42, names X and Y, and picture Z. Each
				// lookup searches the whole string, so field order does not matter. A message with
				// no _I: field leaves the entry empty for the next message to reuse.
				m_FriendInfoList[i].m_ID = GetStringParameter( ref ao_FriendInfo, "_I:" );
				if( m_FriendInfoList[i].m_ID == string.Empty )
				{
					break;
				}			
														
				m_FriendInfoList[i].m_FirstName = GetStringParameter( ref ao_FriendInfo, "FN:" );										
				m_FriendInfoList[i].m_LastName = GetStringParameter( ref ao_FriendInfo, "LN:" );				
				m_FriendInfoList[i].m_ProfilePictureURL = GetStringParameter( ref ao_FriendInfo, "_P:" );	
						
				break;
			}
		}
	}

    /// <summary>
    /// Returns the text between ao_ParamName and the next semicolon, or empty if either is missing.
    /// For "FN:X;LN:Y;" and "LN:" the start is 5 and the end is 9; the start then moves to 8,
    /// giving "Y". ao_Data is passed by ref but never changed.
    /// </summary>
    private string GetStringParameter( ref string ao_Data, string ao_ParamName )
	{
		int li_StartIndex = ao_Data.IndexOf( ao_ParamName );
		if( li_StartIndex == -1 )
		{
			return string.Empty;
		}
		
		int li_EndIndex = ao_Data.IndexOf( ";", li_StartIndex );
		if( li_EndIndex == -1 )
		{
			return string.Empty;
		}
		
		li_StartIndex += ao_ParamName.Length;
		return ao_Data.Substring( li_StartIndex, li_EndIndex - li_StartIndex );
	}
	
	/// <summary>
	/// Runs the friend-list callbacks. GetFriendList then returns whatever entries the add-friend
	/// handler filled, including any left empty.
	/// </summary>
	private void ValnorexFacebookGetFriendSuccess()
	{
		DispatchSuccessAction( CALLBACK_TYPE.CBT_FRIENDLIST );
	}
	
	private void ValnorexFacebookGetFriendFailed( string ao_Error )
	{
		DispatchFailedAction( CALLBACK_TYPE.CBT_FRIENDLIST, ao_Error );
	}	
	
	private void ValnorexFacebookSetPublishPermissionsSuccess()
	{
		DispatchSuccessAction( CALLBACK_TYPE.CBT_PUBLISH_RIGHTS );
	}
	
	private void ValnorexFacebookSetPublishPermissionsFailed( string ao_Error )
	{
		DispatchFailedAction( CALLBACK_TYPE.CBT_PUBLISH_RIGHTS, ao_Error );
	}
	
	private void ValnorexFacebookPostToWallSuccess( string ao_Empty )
	{
		DispatchSuccessAction( CALLBACK_TYPE.CBT_POST_TO_WALL );
	}	

	private void ValnorexFacebookPostToWallFailed( string ao_Error )
	{
		DispatchFailedAction( CALLBACK_TYPE.CBT_POST_TO_WALL, ao_Error );
	}	
	
	private void ValnorexFacebookInviteSuccess( string ao_Empty )
	{
		DispatchSuccessAction( CALLBACK_TYPE.CBT_INVITE );
	}

	private void ValnorexFacebookInviteFailed( string ao_Error )
	{
		DispatchFailedAction( CALLBACK_TYPE.CBT_INVITE, ao_Error );
	}	
	
	public static FacebookManager Instance
	{
		get 
		{
			return mso_Instance;
		}
	}

	/// <summary>
	/// A second copy destroys its own GameObject so the first stays the instance. Slots are
	/// recreated whenever a new instance takes over, which drops any pending callbacks.
	/// </summary>
	private void Awake()
	{
		if( mso_Instance != null )
		{
			DestroyObject( gameObject );
			return;
		}
		mso_Instance = this;
		
		for( int i = 0; i < m_CallbackList.Length; ++i )
		{
			m_CallbackList[i] = new CallbackInfo();
		}

	}
	
	// Use this for initialization
	void Start () 	
	{
	    // The using block disposes only the class handle; the object returned by GetInstance is
	    // kept in m_AndroidFacebookManager.
	    using (AndroidJavaClass pluginClass = new AndroidJavaClass ("com.nordatia.FacebookManager")) 
		{
			m_AndroidFacebookManager = pluginClass.CallStatic<AndroidJavaObject>("GetInstance");
	    }	

		m_AndroidFacebookManager.Call("Init", "YOUR_FACEBOOK_APP_ID");		
	}
	
	/// <summary>
	/// Only the active instance clears the static reference, so destroying a rejected duplicate
	/// leaves it in place.
	/// </summary>
	private void OnDestroy()
	{
		if( mso_Instance == this )
		{
			mso_Instance = null;
		}
	}
	
	public static bool IsLoggedIn()
	{		
		if( Instance == null )
		{
			return false;
		}
		
		return __ValnorexFacebook_IsLoggedIn();
	}
	
	/// <summary>
	/// Returns false without calling the plugin when there is no instance, the player is already
	/// logged in, or no slot is free. True only means the request was sent; the outcome comes
	/// through the delegates.
	/// </summary>
	public static bool Login( Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		if( Instance == null )
		{
			return false;
		}

		if( IsLoggedIn() )
		{
			return false;
		}
		
		if( RegisterCallbacks( CALLBACK_TYPE.CBT_LOGIN, ao_SuccessCB, ao_FailedCB ) == false )
		{
			return false;
		}
		
		__ValnorexFacebook_Login();
		
		return true;
	}
	
	public static bool Logout( Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )	
	{	
		if( CheckIfPlayerIsLogged() == false )
		{
			return false;
		}
		
		if( RegisterCallbacks( CALLBACK_TYPE.CBT_LOGOUT, ao_SuccessCB, ao_FailedCB ) == false )
		{
			return false;
		}
		
		__ValnorexFacebook_Logout();
		
		return true;
	}
	
	public static bool FetchFriendList( Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return false;
		}
		
		if( RegisterCallbacks( CALLBACK_TYPE.CBT_FRIENDLIST, ao_SuccessCB, ao_FailedCB ) == false )
		{
			return false;
		}
		
		// Unlike Login, the result here is the plugin's own answer rather than a fixed true.
		return __ValnorexFacebook_FetchFriendList();
	}

	/// <summary>
	/// Copies the array of references, so callers share the FriendInfo objects but not the array.
	/// With no list, or a count of zero, the caller gets a new empty array.
	/// </summary>
	public static void GetFriendList( ref FriendInfo[] ao_List )
	{	
		if( m_FriendInfoList != null && m_FriendInfoList.Length > 0 )
		{
			ao_List = new FriendInfo[m_FriendInfoList.Length];
			m_FriendInfoList.CopyTo( ao_List, 0 );
		}
		else
		{
			ao_List = new FriendInfo[0];
		};
	}
	
	public static bool HasPublishRights()
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return false;
		}
		
		return __ValnorexFacebook_CheckPublishPermission();
	}
	
	public static bool SetPublishRights( Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return false;
		}
		
		if( RegisterCallbacks( CALLBACK_TYPE.CBT_PUBLISH_RIGHTS, ao_SuccessCB, ao_FailedCB ) == false )
		{
			return false;
		}
		
		__ValnorexFacebook_SetUserPublishPermission();
		
		return true;
	}

	public static bool WriteToOwnWall( 	string ao_Message, 
										string ao_ImageURL, 
										string ao_CompanyURL,
										string ao_GameTitle,
										Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return false;
		}
		
		// Publish rights must already be granted, since this call does not request them;
		// SetPublishRights is the call that does.
		if( HasPublishRights() == false )
		{
			return false;
		}
		
		if( RegisterCallbacks( CALLBACK_TYPE.CBT_POST_TO_WALL, ao_SuccessCB, ao_FailedCB ) == false )
		{
			return false;
		}

		__ValnorexFacebook_PostToMyWall( 	ao_Message, 
									ao_ImageURL, 
									ao_CompanyURL,
									ao_GameTitle );
		
		return true;		
	}
	
	public static bool InviteFriend( 	string ao_FriendID, 
										string ao_Title, 
										string ao_Message,
										Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return false;
		}
		
		if( RegisterCallbacks( CALLBACK_TYPE.CBT_INVITE, ao_SuccessCB, ao_FailedCB ) == false )
		{
			return false;
		}
		
		return __ValnorexFacebook_InviteFriend( ao_FriendID, ao_Title, ao_Message );
	}
	
	/// <summary>
	/// Joins the IDs with commas, so {"1","2","3"} becomes "1,2,3". An empty array gives an empty
	/// string, the same value OpenInviteDialog sends.
	/// </summary>
	public static bool InviteFriends( ref string[] ao_FriendIDList, 
									  	string ao_Title, 
									  	string ao_Message,
									  	Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		string ls_ListOfIDs = string.Empty;
		for( int i = 0; i < ao_FriendIDList.Length; ++i )
		{
			ls_ListOfIDs += ao_FriendIDList[i];
			if( i < ao_FriendIDList.Length - 1 )
			{
				ls_ListOfIDs += ",";				
			}
		}

		return InviteFriend( ls_ListOfIDs, ao_Title, ao_Message, ao_SuccessCB, ao_FailedCB );		
	}

	public static bool OpenInviteDialog(  string ao_Title, 
										  	string ao_Message,
										  	Facebook_OperationSuccessDelegate ao_SuccessCB = null, Facebook_OperationFailedDelegate ao_FailedCB = null )
	{
		return InviteFriend( string.Empty, ao_Title, ao_Message, ao_SuccessCB, ao_FailedCB );
	}
	
	/// <summary>
	/// Returns empty instead of calling the plugin when no player is logged in; GetUserID follows
	/// the same rule.
	/// </summary>
	public static string GetAccessToken()
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return string.Empty;
		}
		
		return __ValnorexFacebookGetFacebookAccessToken();
	} 
	
	public static string GetUserID()
	{
		if( CheckIfPlayerIsLogged() == false )
		{
			return string.Empty;
		}
		
		return __ValnorexFacebook_GetUserID();
	}

	private static void ClearData()
	{	
		m_FriendInfoList = null;
	}
	
	/// <summary>
	/// Gives the same result as IsLoggedIn, which also checks Instance first.
	/// </summary>
	private static bool CheckIfPlayerIsLogged()
	{
		if( Instance == null )
		{
			return false;
		}
		
		return IsLoggedIn();
	}
	
	/// <summary>
	/// With both delegates null nothing is stored and the call still succeeds, so requests without
	/// callbacks never take a slot. False is returned only for CBT_LAST or when all 12 slots are
	/// taken.
	/// </summary>
	private static bool RegisterCallbacks( CALLBACK_TYPE ao_Type, Facebook_OperationSuccessDelegate ao_SuccessCB, Facebook_OperationFailedDelegate ao_FailedCB )
	{
		if( ao_Type == CALLBACK_TYPE.CBT_LAST )
		{
			return false;
		}
		
		if( ao_SuccessCB != null || ao_FailedCB != null  )
		{
			int li_FreeSlot = GetFreeCallbackSlot();
			if( li_FreeSlot == -1 )
			{
				return false;
			}
			
			m_CallbackList[li_FreeSlot].m_Type = ao_Type;
			m_CallbackList[li_FreeSlot].m_SuccessCB = ao_SuccessCB;
			m_CallbackList[li_FreeSlot].m_FailedCB = ao_FailedCB;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns the first slot whose type is CBT_LAST, or -1 when every slot is pending.
	/// </summary>
	private static int GetFreeCallbackSlot()
	{
		for( int i = 0; i < m_CallbackList.Length; ++i )
		{
			if( m_CallbackList[i].m_Type == CALLBACK_TYPE.CBT_LAST )
			{
				return i;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Calls and frees every slot of this type, so several pending requests of one kind are all
	/// answered by the first reply of that kind. A slot is freed even when it holds only a failure
	/// delegate.
	/// </summary>
	private static void DispatchSuccessAction( CALLBACK_TYPE ao_Type )
	{
		for( int i = 0; i < m_CallbackList.Length; ++i )
		{
			if( m_CallbackList[i].m_Type == ao_Type )
			{
				if( m_CallbackList[i].m_SuccessCB != null )
				{
					m_CallbackList[i].m_SuccessCB();
				}
				m_CallbackList[i].Reset();			
			}			
		}
	}

	/// <summary>
	/// Matching slots receive the error string and are freed whether or not they had a failure
	/// delegate.
	/// </summary>
	private static void DispatchFailedAction( CALLBACK_TYPE ao_Type, string ao_Error )
	{
		for( int i = 0; i < m_CallbackList.Length; ++i )
		{
			if( m_CallbackList[i].m_Type == ao_Type )
			{
				if( m_CallbackList[i].m_FailedCB != null )
				{
					m_CallbackList[i].m_FailedCB( ao_Error );
				}
				m_CallbackList[i].Reset();			
			}			
		}
	}
	
	/// <summary>
	/// Frees every slot without calling any delegate.
	/// </summary>
	private static void UnregisterAllCallbacks()
	{
		for( int i = 0; i < m_CallbackList.Length; ++i )
		{
			m_CallbackList[i].Reset();			
		}
	}
}
