/*
 * Drives the settings screen. A draggable mark sets brightness, which is saved to PlayerPrefs and
 * applied to the player's light and to two preview images. Control, music and sound choices are
 * shown by highlighting. Facebook login and logout buttons follow the login state; they are
 * refreshed on enable and on login, error and logout events, whose handlers are added in OnEnable
 * and removed in OnDisable.
 */
using UnityEngine;
using System;

public class SettingsBeh : MonoBehaviour 
{
	public PlayerBeh Player;
	
	public Transform BrightMark;
	Vector3 pos;
	public float LerpLight = 0;
	float Width = 1.6539f;
	
	public SpriteRenderer ImageLight;
	public SpriteRenderer ImageDark;
	
	public TextMesh ButTextStand;
	public TextMesh ButTextInv;
	
	public MenuButton ButStand;
	public MenuButton Butinv;
	
	public ScrollableMenu ScrollMenu;
	public GameObject[] Android;
	public GameObject[] Ios;
	
	public GameObject[] QualitySelected;
	public GameObject[] MusicSelected;
	
	public Color SelectedColor;
	public Color NormalColor;


    public GameObject[] facebookLoginButton_;
    public GameObject[] facebookLogoutButton_;
	
	void OnEnable() 
	{
		pos = BrightMark.localPosition;
		// Saved brightness 0..1 maps to -Width..+Width: 0.5 gives 0 and 1 gives 1.6539.
		pos.x = ((PreviewLabs.PlayerPrefs.GetFloat("Brightness", 0.5f) - 0.5f) / 0.5f) * Width;
		BrightMark.localPosition = pos;
		
		UpdateSettings();

        RefreshFacebookButtons();


        MassPackCorridorActions.eventsMassPackFacebookLoginSuccess_ += new Action(EventMassPackFacebookLoginSuccess);
        MassPackCorridorActions.eventsMassPackFacebookLoginError_ += new Action<int>(EventMassPackFacebookLoginError);
        MassPackCorridorActions.eventsMassPackFacebookLogoutSuccess_ += new Action(EventMassPackFacebookLogoutSuccess);


		foreach(GameObject it in Android)
			it.SetActive(true);
		
		foreach(GameObject it in Ios)
			it.SetActive(false);
		
		// Android objects are always shown and iOS ones hidden here, and the scroll end is set
		// before the scroll menu restarts.
		ScrollMenu.EndPivot.localPosition = Vector3.down * AndroidScrollSize;
		ScrollMenu.UpdateStart();
	}
	
	void OnDisable() 
	{
		MassPackCorridorActions.eventsMassPackFacebookLoginSuccess_ -= new Action(EventMassPackFacebookLoginSuccess);
		MassPackCorridorActions.eventsMassPackFacebookLoginError_ -= new Action<int>(EventMassPackFacebookLoginError);
		MassPackCorridorActions.eventsMassPackFacebookLogoutSuccess_ -= new Action(EventMassPackFacebookLogoutSuccess);
	}
	
	public void MoveBrightness(float move)
	{
		if(Screen.dpi > 0)
		{
			// Drag is turned into scene units: a move of 150 at 300 dpi gives 0.5 × 1.8 = 0.9;
			// when dpi is reported as 0 it is divided by 75 instead.
			move /= Screen.dpi;
			move *= 1.8f;
		}
		else
		{
			move /= 75;
		}
		
		pos.x += move;
		
		pos.x = Mathf.Clamp(pos.x, -Width, Width);
		
		// pos keeps the exact value so small drags add up, but the mark snaps to thirds, truncated
		// toward zero; the 1.01 lets the edge reach 5/3, as 1.6539 × 3.03 ≈ 5.01 while × 3 ≈ 4.96
		// would stop at 4/3.
		BrightMark.localPosition = new Vector3((int)(pos.x * 1.01f * 3) / 3.0f, pos.y, pos.z);
		
		UpdateSettings();
	}
	
	public void EndMoveBrightness()
	{
		UpdateSettings();
	}
	
	public void UpdateSettings()
	{
		// Brightness is read back from the snapped mark, so the saved value follows the steps
		// rather than the raw drag.
		LerpLight = (BrightMark.localPosition.x + Width) / (Width * 2);
		
		
		// Color.Lerp clamps its factor, so ImageLight stays black up to 0.5 then brightens to
		// gray, while ImageDark goes gray to white over 0 to 0.5.
		ImageLight.color = Color.Lerp(new Color(0, 0, 0, 1), new Color(0.5f, 0.5f, 0.5f, 1), (LerpLight - 0.5f) / 0.5f);
		ImageDark.color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1), new Color(1, 1, 1, 1), (LerpLight) / 0.5f);
		
		PreviewLabs.PlayerPrefs.SetFloat("Brightness", LerpLight);
		
		// At brightness 0.5 the light gets intensity 0.4 and range 8.25.
		Player.PlayerLight.light.intensity = Mathf.Lerp(0.25f, 0.55f, LerpLight);
		Player.PlayerLight.light.range = Mathf.Lerp(7, 9.5f, LerpLight);
	
		
		// A stored InverseControls of 1, also the default, highlights the Stand button; any other
		// value highlights the inv button.
		if(PreviewLabs.PlayerPrefs.GetInt("InverseControls", 1) == 1)
		{
			ButTextStand.color = SelectedColor;
			ButStand.TextIdleColor = SelectedColor;
			
			ButTextInv.color = NormalColor;
			Butinv.TextIdleColor = NormalColor;
		}
		else
		{
			ButTextStand.color = NormalColor;
			ButStand.TextIdleColor = NormalColor;
			
			ButTextInv.color = SelectedColor;
			Butinv.TextIdleColor = SelectedColor;
		}
	}


    // --------------------------------------------------------
    // Facebook
    // --------------------------------------------------------

    private void RefreshFacebookButtons()
    {

        if (MassPack.isFacebookLoggedIn())
        {
            for (int i = 0; i < facebookLoginButton_.Length; i++)
            {
                if (facebookLoginButton_[i] != null) facebookLoginButton_[i].SetActive(false);
            }

            for (int i = 0; i < facebookLogoutButton_.Length; i++)
            {
                if (facebookLogoutButton_[i] != null) facebookLogoutButton_[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < facebookLoginButton_.Length; i++)
            {
                if (facebookLoginButton_[i] != null) facebookLoginButton_[i].SetActive(true);
            }

            for (int i = 0; i < facebookLogoutButton_.Length; i++)
            {
                if (facebookLogoutButton_[i] != null) facebookLogoutButton_[i].SetActive(false);
            }
        }

    }

    private void EventMassPackFacebookLoginSuccess()
    {
        this.RefreshFacebookButtons();
    }


    /// <summary>
    /// The error code is not used; the buttons are simply redrawn from the current login state.
    /// </summary>
    private void EventMassPackFacebookLoginError(int _errorCode)
    {
        this.RefreshFacebookButtons();
    }


    private void EventMassPackFacebookLogoutSuccess()
    {
        this.RefreshFacebookButtons();
    }




	public void UpdateMusicSelected(bool on)
	{
		// Indices 0–1 show the on state and 2–3 the off state; UpdateSfxSelected uses 4–7 of this
		// same array, so it needs at least eight entries.
		MusicSelected[0].SetActive(on);
		MusicSelected[1].SetActive(on);
		MusicSelected[2].SetActive(!on);
		MusicSelected[3].SetActive(!on);
	}
	
	public void UpdateSfxSelected(bool on)
	{
		MusicSelected[4].SetActive(on);
		MusicSelected[5].SetActive(on);
		MusicSelected[6].SetActive(!on);
		MusicSelected[7].SetActive(!on);
	}
	
	static float AndroidScrollSize = 9.659f;
}
