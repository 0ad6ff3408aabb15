/*
 * Drives a touch button that cross-fades between its Normal and Press sprites and text colours,
 * and dispatches named functions to a Menu, a Hud or a Reciver object. OnTouchDown sets IsPress
 * and enables the component, so Update ramps OnProgress up. OnTouchUp snaps OnProgress to 1, and
 * Update then ramps it back to 0 and disables itself. OnTouchUp(true) fires Function with a click
 * sound, while OnTouchUp(false) releases without firing, except for two functions that still need
 * the release. If MENU or HUD is unset, Awake finds it by tag, depending on HudButton.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
	/// <summary>
	/// none plays nothing, because neither sound switch has a case for it.
	/// </summary>
	public enum ButtonSounds
	{
		click,
		click2,
		error,
		none,
	}

	public bool    HudButton;
	public bool    IgnoreMoveing;
	public GameObject Reciver;
	
	public Menu    MENU;
	public Hud     HUD;
	
	public string  Function;
	public string  BeginFunction;
	public string  InvokeFunc;
	public string  InvokePressFunc;
	
	/// <summary>
	/// 0 is the idle look and 1 the fully pressed look; the value is clamped to 0–1 when applied.
	/// </summary>
	private float OnProgress;
	
	public SpriteRenderer[] Press;
	public SpriteRenderer[] Normal;
	/// <summary>
	/// When false, the Normal sprites stay opaque and only the Press sprites fade in over them.
	/// </summary>
	public bool HideBase = true;
	
	public TextMesh Text;
	
	public Color TextPressColor;
	public Color TextIdleColor;
	
	public ButtonSounds Sound;
	
	private bool IsPress;
	
	void OnEnable()
	{
		// Cancelling first keeps repeated enables from stacking duplicate repeating calls on MENU.
		if (InvokeFunc.Length > 0 && !HudButton)
		{
			MENU.CancelInvoke(InvokeFunc);
			MENU.InvokeRepeating(InvokeFunc, 0.0f, 0.02f);
		}
	}

	/// <summary>
	/// Applies the idle look, since OnProgress is 0: Press sprites transparent, Normal sprites
	/// opaque and text in TextIdleColor.
	/// </summary>
	void Awake()
	{
		if (!MENU && !HudButton)
		{
			MENU = GameObject.FindGameObjectWithTag("Menu").GetComponent<Menu>();
		}
		else if (!HUD && HudButton)
		{
			HUD = GameObject.FindGameObjectWithTag("HUD").GetComponent<Hud>();
		}
		
		OnProgress = 0.0f;
		
		if (Press.Length > 0)
		{
			foreach (SpriteRenderer P in Press)
			{
				P.color = new Color(P.color.r, P.color.g, P.color.b, Mathf.Clamp01(OnProgress));
			}
		}
		if (Normal.Length > 0 && HideBase)
		{
			foreach (SpriteRenderer N in Normal)
			{
				N.color = new Color(N.color.r, N.color.g, N.color.b, 1.0f - Mathf.Clamp01(OnProgress));
			}
		}
		if (Text)
		{
			Text.color = Color.Lerp(TextIdleColor, TextPressColor, Mathf.Clamp01(OnProgress));
		}
	}
	
	public void OnTouchDown()
	{
		// Stops pending invokes on this button; enabling lets Update start the press ramp from the
		// current OnProgress.
		CancelInvoke();
		enabled = true;
		IsPress = true;

		if (BeginFunction.Length > 0)
		{
			if (Reciver)
			{
				Reciver.SendMessage("RunFunction", BeginFunction, SendMessageOptions.RequireReceiver);
			}
			else
			{
				MENU.RunFunction(BeginFunction);
			}
		}
	}
	
	/// <summary>
	/// Parameterless overload that releases the button without firing its function.
	/// </summary>
	public void OnTouchUp()
	{
		OnTouchUp(false);
	}
	
	/// <summary>
	/// Jumping to the full pressed look first means even an instant tap shows complete feedback
	/// before fading out.
	/// </summary>
	public void OnTouchUp(bool prs = true)
	{
		CancelInvoke();
		OnProgress = 1.0f;
		GoToPress();
		enabled = true;
		IsPress = false;

		if (HudButton)
		{
			if (prs)
			{
				HUD.ButtonFunction(Function);
				switch (Sound)
				{
				case ButtonSounds.click:
					HUD.Player.SFXManager.PlayClick(0);
					break;
				case ButtonSounds.click2:
					HUD.Player.SFXManager.PlayClick(1);
					break;
				case ButtonSounds.error:
					HUD.Player.SFXManager.PlayClick(2);
					break;
				}
			}
		}
		else
		{
			if (prs)
			{
				// DiaryPage buttons pass their DiaryPageBtn Id to the menu before RunFunction, so
				// that component must sit on the same GameObject.
				if (Function == "DiaryPage")
				{
					MENU.DiaryId = gameObject.GetComponent<DiaryPageBtn>().Id;
				}				

				if (Reciver)
				{
					Reciver.SendMessage("RunFunction", Function, SendMessageOptions.RequireReceiver);
				}
				else
				{
					MENU.RunFunction(Function);
				}
				switch (Sound)
				{
				case ButtonSounds.click:
					MENU.SFXManager.PlayClick(0);
					break;
				case ButtonSounds.click2:
					MENU.SFXManager.PlayClick(1);
					break;
				case ButtonSounds.error:
					MENU.SFXManager.PlayClick(2);
					break;
				}
			}
			else if (Function == "MenuMapRel" || Function == "SkinStoreStopRot")
			{
				// MenuMapRel and SkinStoreStopRot still run on a cancelled release, but without a
				// sound.
				if (Reciver)
				{
					Reciver.SendMessage("RunFunction", Function, SendMessageOptions.RequireReceiver);
				}
				else
				{
					MENU.RunFunction(Function);
				}
			}
		}
	}

	/// <summary>
	/// Sets sprite alphas and text colour from the clamped OnProgress; GoToIdle has the identical
	/// body.
	/// </summary>
	private void GoToPress()
	{
		if (Press.Length > 0)
		{
			foreach (SpriteRenderer P in Press)
			{
				P.color = new Color(P.color.r, P.color.g, P.color.b, Mathf.Clamp01(OnProgress));
			}
		}
		if (Normal.Length > 0 && HideBase)
		{
			foreach (SpriteRenderer N in Normal)
			{
				N.color = new Color(N.color.r, N.color.g, N.color.b, 1.0f - Mathf.Clamp01(OnProgress));
			}
		}
		if (Text)
		{
			Text.color = Color.Lerp(TextIdleColor, TextPressColor, Mathf.Clamp01(OnProgress));
		}
	}
	private void GoToIdle()
	{
		if (Press.Length > 0)
		{
			foreach (SpriteRenderer P in Press)
			{
				P.color = new Color(P.color.r, P.color.g, P.color.b, Mathf.Clamp01(OnProgress));
			}
		}
		if (Normal.Length > 0 && HideBase)
		{
			foreach (SpriteRenderer N in Normal)
			{
				N.color = new Color(N.color.r, N.color.g, N.color.b, 1.0f - Mathf.Clamp01(OnProgress));
			}
		}
		if (Text)
		{
			Text.color = Color.Lerp(TextIdleColor, TextPressColor, Mathf.Clamp01(OnProgress));
		}
	}
	
	/// <summary>
	/// At 60 fps each frame moves OnProgress by about 0.083, so a full ramp takes 0.2 s; unscaled
	/// time keeps it moving when Time.timeScale is 0.
	/// </summary>
	private void Update()
	{
		if (IsPress && OnProgress < 1.0f)
		{
			OnProgress += Time.unscaledDeltaTime * 5.0f;
			GoToPress();
			if (OnProgress >= 1.0f)
			{
				// Once a ramp finishes the component disables itself, so Update stops until the
				// next touch re-enables it.
				enabled = false;
			}
		}
		else if (!IsPress && OnProgress > 0.0f)
		{
			OnProgress -= Time.unscaledDeltaTime * 5.0f;
			GoToIdle();
			if (OnProgress <= 0.0f)
			{
				enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Resets to the idle look at once without firing Function or playing a sound.
	/// </summary>
	public void ForceFree()
	{
		IsPress = false;
		OnProgress = 0.0f;
		GoToIdle();
		enabled = false;
	}
}
