/*
 * Builds a vertical list of Facebook friend score rows under this object. While enabled, it
 * subscribes to the static login, logout and summary events, and it unsubscribes and clears the
 * rows when disabled. Scores are requested only after a login succeeds or a summary finishes
 * showing. The success and cached callbacks both rebuild every row from the list they receive. The
 * login and invite buttons are toggled to match the current login state.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookScoreScrollList : MonoBehaviour {

	public GameObject	elementPrefab_		= null;
    
	public GameObject	facebookLoginButton_	= null;
	public GameObject	facebookInviteButton_	= null;
	
    public Camera HudCamera;

    /// <summary>
    /// ScreenSize is the HUD camera's visible width in world units, and each row uses it to stretch
    /// its bars and place its columns.
    /// </summary>
    private float ScreenSize = 0;

    public Transform PositionUp;
    public Transform PositionDown;

    /// <summary>
    /// Vertical spacing between rows, in local units.
    /// </summary>
    public float distance_ = 1.0f;
		
	private	List<FacebookScoreScrollListElement> elements_	= new List<FacebookScoreScrollListElement>();

	void OnEnable() {
		MassPackCorridorActions.eventsMassPackFacebookLoginSuccess_	+= EventMassPackFacebookLoginSuccess;
		MassPackCorridorActions.eventsMassPackFacebookLoginError_	+= EventMassPackFacebookLoginError;
		MassPackCorridorActions.eventsMassPackFacebookLogoutSuccess_	+= EventMassPackFacebookLogoutSuccess;
        MassPackCorridorActions.eventsShowSummaryFinishShow_ += ShowSummaryFinishShow;

        // Size is measured and old rows cleared before the buttons are refreshed; no scores are
        // requested on enable.
        SetSize();
        RemoveMenu();
		RefreshButtons();
	}

    private void SetSize() {
        ScreenSize = HudCamera.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x - HudCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
    }

	void OnDisable() {
		MassPackCorridorActions.eventsMassPackFacebookLoginSuccess_	-= EventMassPackFacebookLoginSuccess;
		MassPackCorridorActions.eventsMassPackFacebookLoginError_	-= EventMassPackFacebookLoginError;
		MassPackCorridorActions.eventsMassPackFacebookLogoutSuccess_	-= EventMassPackFacebookLogoutSuccess;
        MassPackCorridorActions.eventsShowSummaryFinishShow_ -= ShowSummaryFinishShow;

        RemoveMenu();
	}
		
	private void RefreshButtons() {
		// The buttons are changed only when both are assigned; logging in hides the login button
		// and shows the invite button.
		if(facebookLoginButton_ != null && facebookInviteButton_ != null) {
			if(MassPack.isFacebookLoggedIn()) {
				facebookLoginButton_.SetActive(false);
				facebookInviteButton_.SetActive(true);
			}
			else {
				facebookLoginButton_.SetActive(true);
				facebookInviteButton_.SetActive(false);
			}
		}
	}
	
	private void GenerateMenu(List<MassPackCorridor.FacebookLocalScoreCache> _friendScoreListCache) {
		if(_friendScoreListCache == null) {
			return;
		}
		
		// Rows follow the order of the cache list, and each one is filled, laid out and stored
		// before it is parented.
		for(int cc=0; cc<_friendScoreListCache.Count; ++cc) {
			GameObject _go = Instantiate(elementPrefab_) as GameObject;
			
			if(_go != null) {
				FacebookScoreScrollListElement _element = _go.GetComponent<FacebookScoreScrollListElement>();
				
				_element.facebookPosition_				= _friendScoreListCache[cc].position_;
				_element.facebookId_					= _friendScoreListCache[cc].id_;
				_element.facebookName_					= _friendScoreListCache[cc].name_;
				_element.facebookScore_					= _friendScoreListCache[cc].score_;
				_element.facebookProfileImageTexture_	= _friendScoreListCache[cc].profileImageTexture_;
					
				_element.RefreshElement();
                // This object's transform is passed as the left edge, and the row reads its local
                // x to place its columns.
                _element.RepaintElements(ScreenSize, transform);
				
				elements_.Add(_element);
				
				_go.transform.parent		= gameObject.transform;
				// Rows stack downward from this object's origin; with distance_ 1, the third row
				// (cc = 2) sits at y = -2.
				_go.transform.localPosition = Vector3.zero - Vector3.up * distance_ * cc;
				_go.transform.localRotation	= Quaternion.identity;
			}
		}
    }
	
	private void RemoveMenu() {
		for(int xx=0; xx<elements_.Count; ++xx) {
			// Rows whose objects were already destroyed compare equal to null in Unity and are
			// skipped.
			if(elements_[xx].gameObject != null) {
				Destroy(elements_[xx].gameObject);
			}
		}
		
		elements_.Clear();
	}
	
	private void RefreshFacebookScore() {
		// Both the success callback and the cached callback rebuild the list, so either path
		// replaces the current rows.
		MassPackCorridor.GetFacebookLocalScoreCache(3600,
			EventMassPackCorridorGetFacebookLocalScoreCacheSuccess,
			EventMassPackCorridorGetFacebookLocalScoreCacheError,
			EventMassPackCorridorGetFacebookLocalScoreCacheCached
		);
	}
		
	void EventMassPackCorridorGetFacebookLocalScoreCacheSuccess(List<MassPackCorridor.FacebookLocalScoreCache> _facebookLocalScoreCache) {
		RemoveMenu();
		GenerateMenu(_facebookLocalScoreCache);
	}

	void EventMassPackCorridorGetFacebookLocalScoreCacheCached(List<MassPackCorridor.FacebookLocalScoreCache> _facebookLocalScoreCache) {
		RemoveMenu();
		GenerateMenu(_facebookLocalScoreCache);
	}

	/// <summary>
	/// A failed score request leaves the current rows as they are.
	/// </summary>
	void EventMassPackCorridorGetFacebookLocalScoreCacheError(int _errorCode) {
	}
	
	void EventMassPackFacebookLoginSuccess() {
		RefreshButtons();
        RefreshFacebookScore();
	}
	
	void EventMassPackFacebookLoginError(int _errorCode) {
		// A failed login only refreshes the button states.
		RefreshButtons();
	}
	
	void EventMassPackFacebookLogoutSuccess() {
		RefreshButtons();
	}

    void ShowSummaryFinishShow() {
        RefreshFacebookScore();
    }
}
