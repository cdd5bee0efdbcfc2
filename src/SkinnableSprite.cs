/*
 * Shows a sprite chosen by SpriteType, looked up first in an optional overrideSkin and then in the
 * BallSkinInfo from Setup. When viewPrefab is set, Start creates a child copy that takes over the
 * display and hides this object's own renderer. Visibility, CopyType and Compare pass through to
 * that child.
 */
using UnityEngine;
using System.Monads;

public class SkinnableSprite : AObject
{
    public SkinnableSprite viewPrefab;

    [SerializeField]
    private SpriteRenderer spriteRenderer;

    public SpriteType spriteType;

    public BallSkinInfo overrideSkin;

    private SkinnableSprite overrideView;

    private BallSkinInfo ballSkinInfo;

    /// <summary>
    /// Only the child's renderer is toggled when one exists, because this renderer was already
    /// hidden in Start.
    /// </summary>
    public bool isVisible
    {
        set
        {
            if (overrideView != null)
            {
                overrideView.isVisible = value;
            } else {
                spriteRenderer.enabled = value;
            }
        }
    }

    public Color color
    {
        get { return spriteRenderer.color; }
        set { spriteRenderer.color = value; }
    }

    /// <summary>
    /// Unity calls Reset in the editor, filling the renderer from this object's own component.
    /// </summary>
    void Reset()
    {
        GetComponent(out spriteRenderer);
    }

    void Start()
    {
        if (viewPrefab != null)
        {
            overrideView = Instantiate(viewPrefab) as SkinnableSprite;
            overrideView.transform.parent = transform;
            overrideView.transform.ResetLocalTransform();
            spriteRenderer.enabled = false;
        }
    }

    public void Setup(BallSkinInfo ballSkinInfo)
    {
        this.ballSkinInfo = ballSkinInfo;

        // With a viewPrefab, Setup only stores the skin info, and the sprite is left unset.
        if (viewPrefab == null) {
            SetSpriteType(spriteType);
        }
    }
    public void CopyType(SkinnableSprite source)
    {
        spriteType = source.spriteType;
        // Keeps the current skin info when the source has none.
        ballSkinInfo = source.ballSkinInfo ?? ballSkinInfo;
        // Custom sprites have no type to look up, so the source's sprite is copied directly.
        spriteRenderer.sprite = spriteType == SpriteType.Custom ?
            source.spriteRenderer.sprite :
            overrideSkin.With(a => a.GetSpriteOrNull(spriteType)).Recover(() => ballSkinInfo.GetSprite(spriteType));

        if (overrideView != null)
        {
            overrideView.CopyType(this);
        }
    }

    public bool Compare(SkinnableSprite other)
    {
        if (other == null)
            return false;

        // Compares spriteType when neither has a child; otherwise the comparison is made against
        // the child view. For two plain sprites of the same type, the result is true.
        return
            overrideView.Return(other.Compare, spriteType == other.spriteType)
            ||
            other.overrideView.Return(Compare, spriteType == other.spriteType);
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
        // Marking the sprite Custom makes SetSpriteType leave it alone later.
        spriteType = SpriteType.Custom;
    }

    public void SetSpriteType(SpriteType spriteType)
    {
        if (spriteType != SpriteType.Custom)
        {
            spriteRenderer.sprite = overrideSkin.With(a => a.GetSpriteOrNull(spriteType)).Recover(() => ballSkinInfo.GetSprite(spriteType));
            this.spriteType = spriteType;
        }
    }

    public SpriteRenderer GetRenderer()
    {
        return spriteRenderer;
    }

    public Sprite GetSprite()
    {
        // Reads only ballSkinInfo, so overrideSkin and any Custom sprite on the renderer are
        // ignored here.
        return ballSkinInfo == null ? null : ballSkinInfo.GetSprite(spriteType);
    }
}
