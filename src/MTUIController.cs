/*
 * Boots and drives the game's UI as a Unity component. GameStart caches sibling components and
 * registers this instance as the static controller, then PianoTileInit resets the timer,
 * initializes the protocol, instantiates the UI root prefab and shows the main window. Windows are
 * loaded lazily by SetWindowStatus: it instantiates a window prefab under the root's "UIPanel"
 * node and caches its Transform in a static hashtable keyed by the enum name, so later calls reuse
 * it. LogicMutualSync sets a lock and starts CheckHandleSuc, which clears the lock and runs the
 * pending success or failure callback according to the network error code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MTUIController : MonoBehaviour {

	public MTMusicControl				mMusicControl;

	// 本controller主对象
	private static MTLoginWindowHandle 	mcLogin			= null;
	/// <summary>
	/// Set in GameStart and InitUI; SetWindowStatus loads missing windows through it, so it must be
	/// set before any window is first shown.
	/// </summary>
	public static MTUIController 		mcCurController = null;

	// check timer
	private CTimer				mCurTimer;

	/// <summary>
	/// False while initialization or reinitialization runs, true once the UI root exists or the
	/// relogin path has reset the windows.
	/// </summary>
	public static bool 			mHasInitSuc = false;
	
	/// <summary>
	/// Static map from EnumUIWindow.ToString() to the window's Transform, shared by all instances
	/// and cleared whenever the UI root is rebuilt.
	/// </summary>
	private static Hashtable 	UIWindowHash = new Hashtable();

	// 当前需要加载的ui
	private static MTPrefabType sUiPrefabType = MTPrefabType.UI_IPHONE4;
	private static string 		sPrefabPresentPath = "Prefab/";
	/// <summary>
	/// Indexed by (int)MTPrefabType, so the entries must stay in the same order as that enum.
	/// </summary>
	private static string[] 	sPrefabFilePath = {
													"main_scene", 
													"world_map", 
													"ui_iphone", 
													"ui_iphone", 
													"ui_ipad", 
													"guide", 
													"dragon_scene"
												};

	public GameObject			sUiObject;
	private Transform			mUiRoot;
	private string				mUiRootName = "GopUI2";
	public static MTCameraQueue	mCameraQueue;

	/// <summary>
	/// Callers set curSucFunc and curFailFunc before LogicMutualSync; CheckHandleSuc moves them
	/// into the last* fields and clears them.
	/// </summary>
	public SucessFunc			curSucFunc;
	public SucessFunc			lastSucFunc;
	public SucessFunc			curFailFunc;
	public SucessFunc			lastFailFunc;

	private MutualType			mLastMutualType;
	private string				mLastSyncVal;

	// music control
	private bool				mIsMusicInit = false;


	// 机型适配代码
	private static MTPrefabType sRealUiType;

	/// <summary>
	/// Snapshots and clears the callbacks and the lock before invoking either one, so a callback
	/// may set new callbacks and call LogicMutualSync again. An error code of zero selects the
	/// success callback. All of this runs before the first yield, inside the StartCoroutine call.
	/// </summary>
	private IEnumerator 			CheckHandleSuc( float cur_time )
	{
		SucessFunc 	curCheckSucFunc = curSucFunc;
		SucessFunc 	curCheckFailFunc 	= curFailFunc;
		
		lastSucFunc 		= curSucFunc;
		lastFailFunc 		= curFailFunc;

		curSucFunc 			= null;
		curFailFunc 		= null;
		
		mLogicLockFlag 		= false;

		int 		ret 	= MTProtocol.CNet.GetErrCode( true );
		
		if ( ret == 0 )
		{
			if ( curCheckSucFunc != null )
				curCheckSucFunc();
		}
		else
		{
			if ( curCheckFailFunc != null )
				curCheckFailFunc();
		}

		yield return null;
	}



	// --------------- 对象处理
	public Camera 				GetUICamera( )
	{
		return mCameraQueue.GetUICamera();
	}

	// -------------- 处理界面状态
	public static string		GetCurUINeedPrefab()
	{
		return sPrefabPresentPath +sPrefabFilePath[(int)sUiPrefabType] + "/ui_item/";
	}

	void Start () 
	{
		// Seeding lastTime here makes an Escape press in the first half second ignored.
		lastTime = Time.realtimeSinceStartup;
	}

	float lastTime;
	void Update () 
	{
		if( Input.GetKey( KeyCode.Escape ))
		{
			float timeNow  = Time.realtimeSinceStartup;
			// GetKey stays true on every frame while the key is held, so this 0.5 s gap limits the
			// reaction rate. Held from t=1.0, it fires at 1.0, skips the frames at 1.016 and
			// after, and fires again at about 1.5.
			if( timeNow - lastTime < 0.5f)
				return;
			lastTime = timeNow;
			// GetUIWindow returns null until a window has been loaded, so the main window must exist
			// before Escape is pressed here; a map window not loaded yet counts as hidden.
			if( GetUIWindow(EnumUIWindow.main_uiwindow).active == true )
			{
				// With ad items present, the exit window is shown unless it is already visible;
				// with none, the app quits at once.
				if( CAdData.GetAdItems( false ).Count > 0 )
				{
					if(GetUIWindow( EnumUIWindow.exit_uiwindow)== null || (GetUIWindow( EnumUIWindow.exit_uiwindow).active == false))
	        		SetWindowStatus( EnumUIWindow.exit_uiwindow, true, 0);
				}
	        	else
	        		Application.Quit();
			}
	        else if(GetUIWindow( EnumUIWindow.map_uiwindow ) != null && GetUIWindow( EnumUIWindow.map_uiwindow ).active == true )
	        {
	        	// Escape on the map returns to the main window.
	        	SetWindowStatus( EnumUIWindow.map_uiwindow, false, 0);
				SetWindowStatus( EnumUIWindow.main_uiwindow, true, 0);
	        }
		}
	}




	public void 				GameStart () 
	{ 
		
		if ( mcLogin == null )
			mcLogin = gameObject.GetComponent< MTLoginWindowHandle >();
		
		if ( mCurTimer == null )
			mCurTimer	= gameObject.GetComponent< CTimer >() ;

		// set self to mcCurController
		mcCurController = this;

		PianoTileInit();
	}

	public  void PianoTileInit()
	{
		// A protocol init error is only logged; UI setup continues regardless.
		mHasInitSuc 			= false;
		mCurTimer.mHasInit		= false;

		mCurTimer.InitTimer();

		// init sdk, login
		int ret = MTProtocol.CProtocol.Initialize();

		if ( ret != 0 )
			print( "[CProtocol init err]:" + ret );

		// init UI root
		InitUI();

		print( "[InitUI]:" + Time.realtimeSinceStartup );

		mHasInitSuc				= true;
		
		MTUIController.SetWindowStatus( EnumUIWindow.main_uiwindow, true, 0 );
	}
	
	public 	 void 				InitUI()
	{
		Screen.sleepTimeout = int.MaxValue;	   //NEVER_SLEEP   

		mcCurController							= this;
		MTUIWindowRoot.mUiController			= this;

		 if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			// Heights 1024 and 2048 select the iPad layout and every other height the iPhone4 one;
			// non-iPhone platforms always take UI_IPAD.
			switch ( Screen.height )
			{
			case 960:
				sUiPrefabType = MTPrefabType.UI_IPHONE4;
				break;
				
			case 1136:
				sUiPrefabType = MTPrefabType.UI_IPHONE4;
				break;

			case 1024:
			case 2048:
				sUiPrefabType = MTPrefabType.UI_IPAD;
				break;

			default:
				sUiPrefabType = MTPrefabType.UI_IPHONE4;
				break;
			}
			
			InitUIWindow( sUiPrefabType );
			print("[init UI: IPhonePlayer]:" +Screen.width + "," + sUiPrefabType );
		}
		else
		{
			sUiPrefabType = MTPrefabType.UI_IPAD;
			InitUIWindow( sUiPrefabType );
			print( "[not IPhonePlayer]:" + Application.platform );
		}
	}

	// 初始化当前资源
	private void 				InitUIWindow( MTPrefabType uiType )
	{
		switch ( uiType )
		{
		case MTPrefabType.UI_IPHONE4:
		case MTPrefabType.UI_IPAD:

			// Both layouts load the root from the UI_IPHONE4 path, and sUiPrefabType is then
			// forced back to UI_IPHONE4. The requested type is kept only in sRealUiType.
			string 		m_PrefabPath 	= GetPrefabPath( MTPrefabType.UI_IPHONE4 );
			
			print("[prefab_path]:" + m_PrefabPath + mUiRootName);
			// load element
			GameObject 		uiObj 		= Resources.Load( m_PrefabPath + mUiRootName ) as GameObject;	
			sUiObject = Instantiate( uiObj ) as GameObject;

			sUiObject.transform.rotation 			= Quaternion.Euler( Vector3.zero );
			sUiObject.transform.position			= new Vector3( 0, 0, 0 );

			// init root
			mUiRoot 		= sUiObject.transform;

			// init camera queue
			mCameraQueue	= new MTCameraQueue();
			mCameraQueue.Init( mUiRoot );

			sUiPrefabType 	= MTPrefabType.UI_IPHONE4;

			// Dropping cached windows forces them to be reloaded under the new root on their next
			// SetWindowStatus.
			UIWindowHash.Clear();
			sRealUiType		= uiType;

			UIRoot 		curRoot 		= transform.GetComponent< UIRoot >();

			
			break;
		}
	}


	/// <summary>
	/// Builds "Prefab/" plus the folder for the type plus "/".
	/// </summary>
	public static string GetPrefabPath( MTPrefabType type )
	{
		return MTUIController.sPrefabPresentPath + MTUIController.sPrefabFilePath[( int ) type] + "/";
	}

	public static Transform GetUIWindow( EnumUIWindow cur_window )
	{
		if ( UIWindowHash.Contains( cur_window.ToString() ) )
		{
			return ( Transform ) UIWindowHash[ cur_window.ToString() ];
		}
		else
		{
			return null;
		}
	}


	public void 		InitMusic()
	{
		// The flag makes repeated calls no-ops; the first call loads "music/music_source" and
		// hands it to MTMusicControl.
		if ( mIsMusicInit ) return;

		string m_PrefabPath 	= "music/music_source";
		GameObject musicObj = Resources.Load( m_PrefabPath ) as GameObject;
		GameObject _musicObj = Instantiate( musicObj ) as GameObject;
		
		_musicObj.transform.localScale	= Vector3.one;
		_musicObj.transform.rotation 	= Quaternion.Euler( Vector3.zero ); 
		_musicObj.transform.position	= Vector3.zero;
		//
		mMusicControl			= _musicObj.GetComponent< MTMusicControl >();
		mMusicControl.InitMusic();
		mIsMusicInit			= true;
	}

	
	// ---------------------> 重新初始化过程 2014/8/27
	private bool mHasReinit = false;
	/// <summary>
	/// Marking mHasReinit lets the next LightReStart skip repeating the timer and protocol init.
	/// </summary>
	public void LightReInit()
	{
		ReInitBeforeReload();
		mHasReinit = true;
	}

	private void ReInitBeforeReload()
	{
		mCurTimer.mHasInit		= false;
		mCurTimer.InitTimer();
		mHasInitSuc 			= false;
		int ret = MTProtocol.CProtocol.Initialize();
		if ( ret != 0 )
			print( "[CProtocol init err]" );
		
	}
	

	public void 			LightReStart()
	{
		if(!mHasReinit)
			ReInitBeforeReload();
		mHasReinit = false;

		StartCoroutine( ReLoginIn( ));
	}

	IEnumerator ReLoginIn()
	{
		print( "[check info.]" );
		// Hides every cached window except the main one, then marks init done and shows main.
		foreach( DictionaryEntry de in UIWindowHash )
		{
			if ( (string)de.Key != EnumUIWindow.main_uiwindow.ToString() )
			{
				NGUITools.SetActive(( Transform ) de.Value, false);
			}
		}
		
		mHasInitSuc 			= true;

		MTUIController.SetWindowStatus( EnumUIWindow.main_uiwindow, true, 0 );

		yield return null;
	}


	// determain and set window 
	public static void 		SetWindowStatus( EnumUIWindow curType, bool showWindow = true, int status = 0 )
	{
		// 不存在的窗口 加载window prefab 之后设置窗口状态
		if ( !UIWindowHash.Contains( curType.ToString() ) )
		{
			// A window first requested is loaded and initialized hidden with InitWindow(false)
			// before the show or hide below. If the prefab is missing, the lookup below yields
			// null and only an error is logged.
			GameObject 			objPrefab 	= MTUIController.mcCurController.	InitWindowPrefab( curType );

			if ( objPrefab != null )
			{
				MTUIWindowRoot		rootScript = NGUITools.GetOneWidget< MTUIWindowRoot >( objPrefab.transform );

				if ( rootScript != null )
				{
					rootScript.InitWindow( false ); //low performance!
				}
			}
		}
		
		// 设置窗口
		Transform 	windowObj	= ( Transform ) UIWindowHash[ curType.ToString() ];
		
		if ( windowObj != null ) 
		{
			// 查看状态改变是否需要初始化窗口
			if ( showWindow == true )
			{
				MTUIWindowRoot		rootScript = NGUITools.GetOneWidget< MTUIWindowRoot >( windowObj );
				if ( rootScript != null )
				{
					rootScript.InitWindow( showWindow, status );
				}
				else
				{
					print( "[SetWindowStatus err. root_script  not found]." );
				}
			} else {
				MTUIWindowRoot		rootScript = NGUITools.GetOneWidget< MTUIWindowRoot >( windowObj );
				if ( rootScript != null )
				{
					rootScript.InitWindow( showWindow, status );
				}
				else
				{
					print( "[SetWindowStatus err. root_script  not found]." );
				}
			}
		}
		else
		{
			print( "[SetWindowStatus err. window obj not found]:" + curType.ToString() );
		}
	}
	
	// 载入 window
	private GameObject 				InitWindowPrefab( EnumUIWindow curWindow )
	{
		// Windows can only be loaded after InitUIWindow has instantiated the root.
		if ( sUiObject == null )
			return null;
		
		Transform 		panelNode 				= NGUITools.GetTrans( sUiObject.transform, "UIPanel" );
		GameObject 		tempResElm			= null;
		GameObject 		tempPrefabItemObj 	= null;
		
		// For example, main_uiwindow loads from GetPrefabPath(UI_IPHONE4) +
		// "ui_window/main_uiwindow".
		tempResElm			= Resources.Load( GetPrefabPath( MTPrefabType.UI_IPHONE4 ) + "ui_window/" + curWindow ) as GameObject;
		if ( tempResElm != null )
		{
			tempPrefabItemObj	= Instantiate( tempResElm ) as GameObject;
			tempPrefabItemObj.name	= curWindow.ToString();
			
			tempPrefabItemObj.transform.parent	= panelNode;
			// The prefab's own position becomes the offset relative to UIPanel.
			tempPrefabItemObj.transform.localPosition = tempResElm.transform.position;	
			tempPrefabItemObj.transform.localScale	= Vector3.one;
			
			// Hashtable.Add throws on a duplicate key; SetWindowStatus only gets here after its
			// Contains check fails.
			UIWindowHash.Add( curWindow.ToString(), tempPrefabItemObj.transform );
		}
		
		return tempPrefabItemObj;
	}






	public bool 		mLogicLockFlag 	= false;
	public void 	LogicMutualSync( MutualType curType, string val )
	{
		// While a result check is pending, further calls return at once; CheckHandleSuc clears the
		// flag.
		if ( mLogicLockFlag ) return;
		mLogicLockFlag 	= true;

		int 	ret			= 0;

		print( "[val_array]:" + val + "," + curType );
		
		// The value is split on '&' and is saved, together with its type, as the last sync
		// request.
		string[] syncArray 			= val.Split( new char[]{ '&' } );
		mLastSyncVal 	= val;

		mLastMutualType 	= curType;
		MutualType valType 	= curType;

		// 请求配对结果状态
		StartCoroutine( "CheckHandleSuc", Time.realtimeSinceStartup );
	}

	
	// system common
	private void 		OnApplicationPause( bool pause )
	{
		// Only on resume (pause false) is ad data requested, and only when CAdData allows another
		// request.
		if ( !pause )
		{
			if(CAdData.AllowSendRequest())
			{
				MTProtocol.CDebug.LogError( "OnApplicationPause(bool pause):CAdData.RequestData();" );
				CAdData.RequestData();
			}
			else
			{
				MTProtocol.CDebug.LogError( "Time too short, not allow to send ad request" );
			}
		}
	}

	/// <summary>
	/// Parameterless callback type used for all four success and failure fields.
	/// </summary>
	public delegate void SucessFunc();
	
}
