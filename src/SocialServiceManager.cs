/*
 * Keeps one shared PlatformGameServiceCommand and registers it as the game's achievement service;
 * Initialize creates it on first use or whenever forced.
 */
using Jackpot.Social.GameService;
using UnityEngine;

public class SocialServiceManager {

	public static PlatformGameServiceCommand PlatformGameService;
	
	private static int? editorDebugModeValue;

	public static PlatformGameServiceDebugMode EditorDebugMode {
		
		get {
			if( editorDebugModeValue == null )
			{
				// Read once from PlayerPrefs, with a default of 1, then cached.
				editorDebugModeValue = PlayerPrefs.GetInt( "PlatformGameServiceDebugMode", 1 );
			}
			return (PlatformGameServiceDebugMode)editorDebugModeValue;
		}
		set {
					editorDebugModeValue = (int)value;
					// Forces a new command to be created before the mode is saved.
					Initialize( true );
					PlayerPrefs.SetInt( "PlatformGameServiceDebugMode", (int)editorDebugModeValue );
					PlayerPrefs.Save();
		}
	}
	
	public static void Initialize( bool isForce = false ) {
		if( isForce || PlatformGameService == null ) {
				PlatformGameService = new PlatformGameServiceCommand();
				DataModelImplements.G.platformAchievementService = PlatformGameService;
		}
	}
}
