/*
 * Static event hub: each public static method raises the matching static event with its arguments,
 * so the code that raises an event and the code that handles it never reference each other.
 * Handlers attach with += and stay attached for the life of the program until removed with -=,
 * because the events are static. Every raise checks for null first, so raising an event with no
 * handlers does nothing. Handlers run synchronously in subscription order on the raising thread,
 * and an exception thrown by one handler reaches the raiser and skips the handlers after it.
 */
using UnityEngine;

public class MassPackCorridorActions
{
	//Menu events
	public static event System.Action<bool> startSummaryMenu_;
	/// <summary>
	/// The flag is passed through unchanged; this class never reads it, so its meaning comes only
	/// from the handlers.
	/// </summary>
	public static void StartSummaryMenu(bool _canShowAds)
	{
		if (startSummaryMenu_ != null)
		{
			startSummaryMenu_(_canShowAds);
		}
	}

	public static event System.Action<bool> startMainMenu_;
	public static void StartMainMenu(bool _canShowAds)
	{
		if (startMainMenu_ != null)
		{
			startMainMenu_(_canShowAds);
		}
	}

	public static event System.Action startGameCenterAchievements_;
	public static void StartGameCenterAchievements()
	{
		if (startGameCenterAchievements_ != null)
		{
			startGameCenterAchievements_();
		}
	}

	public static event System.Action startRun_;
	public static void StartRun()
	{
		if (startRun_ != null)
		{
			startRun_();
		}
	}

	public static event System.Action endRun_;
	public static void EndRun()
	{
		if (endRun_ != null)
		{
			endRun_();
		}
	}

	public static event System.Action<int> catchedByZombies_;
	/// <summary>
	/// The int is forwarded as-is with no range check, so every handler must cope with any value it
	/// receives.
	/// </summary>
	public static void CatchedByZombies(int _type)
	{
		if (catchedByZombies_ != null)
		{
			catchedByZombies_(_type);
		}
	}

	public static event System.Action<PlayerStatistics> sendStatistics_;
	public static void SendStatistics(PlayerStatistics _stats)
	{
		if (sendStatistics_ != null)
		{
			sendStatistics_(_stats);
		}
	}

	public static event System.Action destroyMainMenuLamp_;
	public static void DestroyMainMenuLamp()
	{
		if (destroyMainMenuLamp_ != null)
		{
			destroyMainMenuLamp_();
		}
	}

	public static event System.Action<bool[]> startRunWithPerks_;
	/// <summary>
	/// Arrays are reference types, so every handler gets the same array; a change made by one
	/// handler is seen by later handlers and by the caller.
	/// </summary>
	public static void StartRunWithPerks(bool[] _perks)
	{
		if(startRunWithPerks_ != null)
		{
			startRunWithPerks_(_perks);
		}
	}

	public static event System.Action<int> advancePlayersToNextClass_;
	public static void AdvancePlayersToNextClass(int _classNumber)
	{
		if(advancePlayersToNextClass_ != null)
		{
			advancePlayersToNextClass_(_classNumber);
		}
	}

	public static event System.Action<GenerateStorePage> generateStorePage_;
	/// <summary>
	/// The page object is passed by reference, so handlers can fill or change it in place and the
	/// caller sees the result after this returns.
	/// </summary>
	public static void GenerateStorePage(GenerateStorePage _storePage)
	{
		if(generateStorePage_ != null)
		{
			generateStorePage_(_storePage);
		}
	}

	public static event System.Action<GenerateStoreKitsPage> generateStoreKitsPage_;
	public static void GenerateStoreKitsPage(GenerateStoreKitsPage _storeKitsPage)
	{
		if(generateStoreKitsPage_ != null)
		{
			generateStoreKitsPage_(_storeKitsPage);
		}
	}

	public static event System.Action<GenerateSkinsPage> generateStoreSkinsPage_;
	public static void GenerateStoreSkinsPage(GenerateSkinsPage _storeSkinsPage)
	{
		if(generateStoreSkinsPage_ != null)
		{
			generateStoreSkinsPage_(_storeSkinsPage);
		}
	}

	public static event System.Action<GunsList> generateGunsList_;
	public static void GenerateGunsList(GunsList _gunsList)
	{
		if(generateGunsList_ != null)
		{
			generateGunsList_(_gunsList);
		}
	}

	//other events
	public static event System.Action eventsPlayerBuyAdFree_;
	/// <summary>
	/// From here on the null check guards a single call without braces; a second statement added
	/// under the if would need braces to stay guarded.
	/// </summary>
	public static void EventPlayerBuyAdFree()
	{
		if(eventsPlayerBuyAdFree_ != null)
			eventsPlayerBuyAdFree_();
	}

	public static event System.Action eventsPlayerBuyDoubleRations_;
	public static void EventPlayerBuyDoubleRations()
	{
		if(eventsPlayerBuyDoubleRations_ != null)
			eventsPlayerBuyDoubleRations_();
	}

	//facebook events
	public static event System.Action eventsMassPackFacebookLoginSuccess_;
	public static void EventMassPackFacebookLoginSuccess()
	{
		if (eventsMassPackFacebookLoginSuccess_ != null)
			eventsMassPackFacebookLoginSuccess_();
	}

	public static event System.Action<int> eventsMassPackFacebookLoginError_;
	public static void EventMassPackFacebookLoginError(int _errorCode)
	{
		if (eventsMassPackFacebookLoginError_ != null)
			eventsMassPackFacebookLoginError_(_errorCode);
	}

	public static event System.Action eventsMassPackFacebookLogoutSuccess_;
	public static void EventMassPackFacebookLogoutSuccess()
	{
		if (eventsMassPackFacebookLogoutSuccess_ != null)
			eventsMassPackFacebookLogoutSuccess_();
	}

	public static event System.Action<string, Texture> eventsMassPackFacebookGetProfilePhotoSuccess_;
	/// <summary>
	/// The id travels with the texture so a handler can match the photo to the profile it belongs
	/// to; null values are not filtered here.
	/// </summary>
	public static void EventMassPackFacebookGetProfilePhotoSuccess(string _id, Texture _photo)
	{
		if (eventsMassPackFacebookGetProfilePhotoSuccess_ != null)
			eventsMassPackFacebookGetProfilePhotoSuccess_(_id, _photo);
	}

	public static event System.Action<string, int> eventsMassPackFacebookGetProfilePhotoError_;
	/// <summary>
	/// The id tells handlers which profile request failed, so one failure can be handled without
	/// affecting other profiles.
	/// </summary>
	public static void EventMassPackFacebookGetProfilePhotoError(string _id, int _errorCode)
	{
		if (eventsMassPackFacebookGetProfilePhotoError_ != null)
			eventsMassPackFacebookGetProfilePhotoError_(_id, _errorCode);
	}

	public static event System.Action eventsShowSummaryFinishShow_;
	public static void ShowSummaryFinishShow()
	{
		if (eventsShowSummaryFinishShow_ != null)
			eventsShowSummaryFinishShow_();
	}

	/// <summary>
	/// Declared apart from its raiser, but it works the same way: with no handlers attached,
	/// CompleteTutorial does nothing.
	/// </summary>
	public static event System.Action completeTutorial_;

	//COMPLETE TUTORIAL
	public static void CompleteTutorial()
	{
		if(completeTutorial_ != null)
		{
			completeTutorial_();
		}
	}
}
