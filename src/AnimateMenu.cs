using UnityEngine;

/// <summary>
/// Closing animation of a menu screen. Disable shrinks the screen over Duration seconds of real
/// time (menus also close while the game is paused) and then hands back to the Menu: popups
/// (closed by ClosePopup) to EndClosePopup, other screens to EndCloseMenu.
/// </summary>
public class AnimateMenu : MonoBehaviour
{
	public Menu MenuBeh;
	public bool Popup;
	public float Duration = 0.5f;

	private Vector3 StartScale;
	private float Lerp = -1.0f;

	public void Disable()
	{
		if (Lerp < 0.0f)
		{
			StartScale = transform.localScale;
		}
		Lerp = 0.0f;
		// An inactive screen gets no Update, so it ends at once.
		if (!gameObject.activeInHierarchy)
		{
			End();
		}
	}

	void Update()
	{
		if (Lerp < 0.0f)
			return;

		Lerp += MenuBeh.RealDeltaTime / Duration;
		transform.localScale = StartScale * Mathf.Lerp(1.0f, 0.8f, Lerp);
		if (Lerp >= 1.0f)
		{
			End();
		}
	}

	void OnDisable()
	{
		// Hidden halfway (the whole menu closed): back to full size, nothing to hand back.
		if (Lerp >= 0.0f)
		{
			Lerp = -1.0f;
			transform.localScale = StartScale;
		}
	}

	private void End()
	{
		Lerp = -1.0f;
		transform.localScale = StartScale;
		if (Popup)
		{
			MenuBeh.EndClosePopup();
		}
		else
		{
			MenuBeh.EndCloseMenu();
		}
	}
}
