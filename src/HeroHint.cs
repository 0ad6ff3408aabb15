/*
 * Animates one hint panel shared by three player slots, sliding its Pivot in and out and keeping a
 * pending hint in NextHintId. ChangeHint picks the hint through StoryConfig and decides whether to
 * show, swap or hide it. Show and Hide only set state, while Update moves Lerp between 0 and 1 at
 * 5 per second and chains the queued hint after each finished slide.
 */
using System;
using UnityEngine;

public class HeroHint : MonoBehaviour
{
	public void Restart()
	{
		this.PlayerHintClosed[0] = false;
		this.PlayerHintClosed[1] = false;
		this.PlayerHintClosed[2] = false;
		this.PlayerHintShowed[0] = false;
		this.PlayerHintShowed[1] = false;
		this.PlayerHintShowed[2] = false;
		this.InfoButton.SetActive(false);
	}

	public void ChangeHint(int player)
	{
		if (this.Story.Data.Event1)
		{
			this.Pivot.gameObject.SetActive(false);
			return;
		}
		int num = this.Story.HintId(player);
		bool flag = this.Story.IsHintAtStart(player);
		// A hint shows when one exists, the player hasn't closed it, and it is either an at-start
		// hint or one the player opened. While a slide is running, a new id is only queued. A
		// fully shown hint is hidden first, and Update then shows the queued id.
		if (num >= 0 && !this.PlayerHintClosed[player] && (flag || this.PlayerHintShowed[player]))
		{
			if (num != this.LastHintId)
			{
				if (this.Animating && !this.Active)
				{
					this.NextHintId = num;
				}
				else if (this.Animating && this.Active)
				{
					this.NextHintId = num;
				}
				else if (this.Active)
				{
					this.NextHintId = num;
					this.Hide();
				}
				else
				{
					this.PlayerHintShowed[player] = true;
					this.NextHintId = -1;
					this.Show(num);
				}
			}
			this.InfoButton.SetActive(false);
		}
		else
		{
			if (this.Lerp > 0f && !this.Animating)
			{
				this.PlayerHintShowed[player] = false;
				this.NextHintId = -1;
				this.LastHintId = -1;
				this.Hide();
			}
			// When no hint is shown, the info button is visible only if a hint id exists for this
			// player.
			if (num >= 0)
			{
				this.InfoButton.SetActive(true);
			}
			else
			{
				this.InfoButton.SetActive(false);
			}
		}
	}

	public void ShowHint(int player)
	{
		this.PlayerHintClosed[player] = false;
		this.PlayerHintShowed[player] = true;
		this.ChangeHint(player);
	}

	public void HideHint(int player)
	{
		this.PlayerHintClosed[player] = true;
		this.ChangeHint(player);
	}

	public void Show(int id = 0)
	{
		this.Desc.String = this.LocText.MissionsHint[this.LocText.LangId].Texts[id];
		this.Desc.UpdateText();
		this.Pivot.localPosition = Vector3.up * 1f;
		this.Lerp = 0f;
		this.Active = true;
		this.Animating = true;
		this.LastHintId = id;
		this.Pivot.gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Past the halfway point, the slide-out restarts from fully shown; otherwise it reverses
		// from its current position.
		if (this.Lerp > 0.5f)
		{
			this.Lerp = 1f;
		}
		this.Active = false;
		this.Animating = true;
		foreach (GameObject gameObject in this.Attentions)
		{
			gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		if (this.InfoButton)
		{
			this.InfoButton.SetActive(false);
		}
		foreach (GameObject gameObject in this.Attentions)
		{
			if (gameObject)
			{
				gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (this.Active && this.Lerp < 1f)
		{
			this.Lerp += Time.deltaTime * 5f;
			// SmoothStep eases y from 1.05 down to 0, so Lerp 0.5 gives 0.525. Mathf.SmoothStep
			// clamps Lerp, so overshooting 1 or 0 still keeps the end position.
			this.Pivot.localPosition = Vector3.up * Mathf.SmoothStep(1.05f, 0f, this.Lerp);
			if (this.Lerp >= 1f)
			{
				this.Animating = false;
				if (this.NextHintId >= 0)
				{
					this.Hide();
					return;
				}
			}
		}
		else if (!this.Active && this.Lerp > 0f)
		{
			this.Lerp -= Time.deltaTime * 5f;
			this.Pivot.localPosition = Vector3.up * Mathf.SmoothStep(1.05f, 0f, this.Lerp);
			if (this.Lerp <= 0f)
			{
				this.Pivot.gameObject.SetActive(false);
				this.Animating = false;
				if (this.NextHintId >= 0)
				{
					this.Show(this.NextHintId);
				}
				this.NextHintId = -1;
			}
		}
	}

	public StoryConfig Story;

	public TextConfig LocText;

	public GameObject InfoButton;

	public Transform Pivot;

	public TextLines Desc;

	public float Lerp;

	public bool Active;

	public bool Animating;

	public GameObject[] Attentions;

	public int NextHintId;

	public int LastHintId;

	public bool[] PlayerHintShowed;

	public bool[] PlayerHintClosed;
}
