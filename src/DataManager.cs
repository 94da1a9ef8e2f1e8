/*
 * Declares three enums and no logic: a long list of named analytics events covering menus, arcade
 * views, minigames, achievements, news feed, device and purchase outcomes, plus a three-way
 * frequency setting and a three-way news feed phase. None of the members has an explicit value, so
 * each member's number is its position counting from zero. Inserting or reordering members shifts
 * the number of every member after it.
 */
using UnityEngine;

/// <summary>
/// Members take implicit values in declaration order, so _Initial_Start_Since_Install_ is 0 and
/// Arcade_TitleScreen_Show is 1. Appending new events at the end keeps existing numbers unchanged,
/// which matters wherever these values are stored or compared as integers.
/// </summary>
public enum AnalyticsEvents {
	_Initial_Start_Since_Install_,
	Arcade_TitleScreen_Show,
	Arcade_TitleScreen_Tapped,
	Arcade_MainMenu_Show,
    Arcade_MainMenu_PlayArcade_Tapped,
    Arcade_MainMenu_DLCStore_Tapped,
    Arcade_MainMenu_Leaderboards_Tapped,
    Arcade_MainMenu_Jukebox_Tapped,
    Arcade_MainMenu_UnlockedLoot_Tapped,
    Arcade_MainMenu_Achievements_Tapped,
    Arcade_MainMenu_ListAllGames_Tapped,
    Arcade_MainMenu_ListAllGamesBack_Tapped,
    Arcade_MainMenu_Credits_Tapped,
    Arcade_MainMenu_CreditsBack_Tapped,
    Arcade_Back_Tapped,
	Arcade_UnlockedLoot_Show,
	Arcade_UnlockedLoot_Back_Tapped,
	Arcade_GoToMachine,
	Arcade_SnappedView_Show,
	Arcade_SnappedView_MainMenu_Tapped,
	Arcade_SnappedView_SwitchView_Tapped,
    Arcade_SnappedView_ToLeftMachine_Tapped,
    Arcade_SnappedView_ToLeftMachine_Swipped,
    Arcade_SnappedView_ToLeftMachine_iCade,
    Arcade_SnappedView_ToRightMachine_Tapped,
    Arcade_SnappedView_ToRightMachine_Swipped,
    Arcade_SnappedView_ToRightMachine_iCade,
	Arcade_SnappedView_ScoreDisplay_Tapped,
    Arcade_SnappedView_InspectMachine_Tapped,
    Arcade_SnappedView_ArcadeGameStarted,
    Arcade_SnappedView_ListGames,
	Arcade_FreeRoamView_Show,
	Arcade_FreeRoamView_MainMenu_Tapped,
	Arcade_FreeRoamView_SwitchView_Tapped,
	Arcade_FreeRoamView_ScoreDisplay_Tapped,
	Arcade_FreeRoamView_InspectMachine_Tapped,
	Arcade_FreeRoamView_ArcadeGameStarted,
    Arcade_FreeRoamView_WalkedByMachine,
	Arcade_InspectView_Show,
	Arcade_InspectView_Inspecting,
	Arcade_InspectView_MainMenu_Tapped,
	Arcade_InspectView_SwitchView_Tapped,
	Arcade_InspectView_ScoreDisplay_Tapped,
	Arcade_InspectView_RotateCCW_Pressed,
	Arcade_InspectView_RotateCW_Pressed,
	Arcade_InspectView_Play_Tapped,
    Arcade_InspectView_Play_iCade,
	Arcade_InspectView_Buy_Tapped,
	Arcade_InspectView_MoreWB_Tapped,
	Arcade_InspectView_Gallery_Tapped,
	Arcade_InspectView_Leaderboards_Tapped,
	Arcade_InspectView_Achievements_Tapped,
	Arcade_InspectView_Back_Tapped,
	Arcade_InspectView_ArcadeGameStarted,
	Gallery_Show,
	Gallery_Back_Tapped,
	Skip_Splash,
	Download_Finished,
	MovementAnimation_Skip,
	MovementAnimation_Reverse,
    MidwayScoreIncrease,
    IAM_Poster_Tapped,
    IAM_ExitedToSafari,
    IAM_DidNotExitToSafari,
    IAM_TrailerWatched,
	IAM_JukeBox_Tapped,
    IAM_Ham_Tapped,
    Minigame_Played_Pool,
    Minigame_Played_Basketball,
    Minigame_Played_AirHockey,
    Minigame_Played_RollBall,
    Minigame_Pool_PlayTime,
    Minigame_Basketball_PlayTime,
    Minigame_AirHockey_PlayTime,
    Minigame_RollBall_PlayTime,
    
    Achievement_Earned,
    GameCenter_LogIn,
    GameCenter_FailedLogIn,
    GameCenter_LogOut,

    NewsFeed_Viewed,
    NewsFeed_Tapped,
    NewsFeed_Skipped,

    Unknown_Device,

    IAP_Success,
    IAP_Fail,
    IAP_Attempt


}


/// <summary>
/// None is 0, so a default-initialized FrequencyEnum field reads as None; Once is 1 and Repeat is
/// 2.
/// </summary>
public enum FrequencyEnum {
	None,
	Once,
	Repeat
};

/// <summary>
/// Startup is 0 and is therefore the default value of an uninitialized NewsFeedPhase; MultiTask is
/// 1 and Interstitial is 2.
/// </summary>
public enum NewsFeedPhase
{
    Startup,
    MultiTask,
    Interstitial
}
