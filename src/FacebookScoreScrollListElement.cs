/*
 * Shows a single friend's position, name, score and profile picture in a score row. The list sets
 * the public fields, then calls RefreshElement to write the text and swap in the picture, and
 * RepaintElements to fit the row to the screen width. The picture is scaled so its larger side,
 * relative to the original sprite, is shown at 0.4 of that sprite's size.
 */
using UnityEngine;

public class FacebookScoreScrollListElement : MonoBehaviour {
    /// <summary>
    /// Size of the profile picture relative to the original sprite rect.
    /// </summary>
    const float ICON_SCALE = 0.4f;

	public TextMesh	positionText_				= null;
	public TextMesh	nameText_					= null;
    public TextMesh scoreText_;
	public SpriteRenderer profileImageSprite_					= null;

    public Transform[] SnapToLeft_;
    public Transform[] SnapToCenter_;
    public Transform[] SnapToRight_;

    public Transform[] BarScale_;

    [HideInInspector]
	public int		facebookPosition_	= 1;
	
    [HideInInspector]
	public string	facebookId_			= string.Empty;
	
    [HideInInspector]
    public string	facebookName_		= string.Empty;
	
    [HideInInspector]
    public int		facebookScore_		= 20;
	
    [HideInInspector]
	public Texture	facebookProfileImageTexture_	= null;


	private Rect	profileImageRect_				= new Rect(0, 0, 0, 0);
		
	void OnEnable() {
        // Stores the placeholder sprite's rect, which the scale calculations compare the
        // downloaded texture against.
        profileImageRect_		= profileImageSprite_.sprite.rect;
    }
	
	void OnDisable() {
	}

    public void RefreshElement() {
        // The position is shown with a trailing period, for example "3.".
        positionText_.text     = facebookPosition_.ToString() + ".";
        nameText_.text          = facebookName_;
        scoreText_.text = facebookScore_.ToString();

        // If no profile texture was set, the current sprite is kept.
        SetFacebookProfileImage();
    }

    /// <summary>
    /// Bars are stretched to the screen width, and the snap groups are placed at the left edge, the
    /// middle and the right edge measured from _left's local x.
    /// </summary>
    public void RepaintElements(float _screenSize, Transform _left) {
        foreach (Transform T in BarScale_) {
            // A screen width of 10.8 gives bars scaled to 2 on x.
            T.localScale = new Vector3(_screenSize/5.4f, 1f, 1f);
        }
        Vector3 Pos;
        foreach (Transform T in SnapToLeft_) {
            Pos = T.localPosition;
            Pos.x = _left.localPosition.x;
            T.localPosition = Pos;
        }
        foreach (Transform T in SnapToCenter_) {
            Pos = T.localPosition;
            Pos.x = _left.localPosition.x + Vector3.right.x * _screenSize / 2f;
            T.localPosition = Pos;
        }
        foreach (Transform T in SnapToRight_) {
            Pos = T.localPosition;
            Pos.x = _left.localPosition.x + Vector3.right.x * _screenSize;
            T.localPosition = Pos;
        }
    }

	/// <summary>
	/// Divides by the smaller of the two texture-to-rect ratios, so the returned rect covers the
	/// original rect in both dimensions: a 200×100 texture against a 50×50 rect gives ratios 4 and
	/// 2, so a 100×50 rect.
	/// </summary>
	private Rect GetFacebookImageRect() {
		float	widthScale		= facebookProfileImageTexture_.width / profileImageRect_.width;
		float	heightScale		= facebookProfileImageTexture_.height / profileImageRect_.height;
		float	scale			= 1.0f;
		
		if(widthScale < heightScale) {
			scale = widthScale;
		}
		else {
			scale = heightScale;
		}
		
		return new Rect(0, 0, facebookProfileImageTexture_.width/scale, facebookProfileImageTexture_.height/scale);
	}
		
	/// <summary>
	/// Uses the larger ratio so the whole picture fits: a 200×100 texture against a 50×50 rect
	/// gives 4, divided by 0.4 gives 10, so the sprite is scaled to 0.1.
	/// </summary>
	private float GetFacebookImageScale() {
		float	widthScale		= facebookProfileImageTexture_.width / profileImageRect_.width;
		float	heightScale		= facebookProfileImageTexture_.height / profileImageRect_.height;
		float	scale			= 1.0f;
		
		if(widthScale > heightScale) {
			scale = widthScale;
		}
		else {
			scale = heightScale;
		}
		
		return scale / ICON_SCALE;
	}
	
	private bool SetFacebookProfileImage() {
		if(facebookProfileImageTexture_ != null) {
			QuaneRen.Log("rect1: " + profileImageSprite_.sprite.rect + " rect2: " + new Rect(0, 0, facebookProfileImageTexture_.width, facebookProfileImageTexture_.height));
			// The rect is read again here so the ratios are measured against the sprite currently
			// shown, before it is replaced.
			profileImageRect_						= profileImageSprite_.sprite.rect;
			
            // The new sprite uses the whole texture and is centered on its pivot.
            profileImageSprite_.sprite				= Sprite.Create(
														facebookProfileImageTexture_ as Texture2D,
														new Rect(0, 0, facebookProfileImageTexture_.width, facebookProfileImageTexture_.height),
                                                        new Vector2(0.5f, 0.5f));

            float erm = GetFacebookImageScale();
            profileImageSprite_.transform.localScale = Vector3.one / erm;

			return true;
		}
		
		return false;
	}
}
