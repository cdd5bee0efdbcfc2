/*
 * Shows a marker that follows an anchor object in the scene for one or more friends. The first
 * friend's name and avatar are shown directly, and every other friend gets a smaller avatar in a
 * grid panel that a click on the root opens and closes. Setup must run before any click, since the
 * click handler reads the friend list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Monads;

[RequireComponent( typeof( dfFollowObject ) )]
public class UIFriendProgressMarker : AObject
{
	public dfControl root;
	public dfLabel name;
	public dfTextureSprite avatarMain;
	public dfSlicedSprite avatarContainer;
	public dfScrollPanel avatarContainerGrid;
	public float containerAvatarScale = 0.8f;

	[SerializeField] private dfFollowObject dfFollow;

	private IList<UserData> friendData;

	private void Reset()
	{
		// Caches the required follower and leaves it disabled until Setup gives it an anchor.
		GetComponent( out dfFollow );
		dfFollow.enabled = false;
	}

	private void OnEnable()
	{
		root.Click += OnRootClick;
	}

	private void OnDisable()
	{
		root.Click -= OnRootClick;
	}

	private void OnRootClick( dfControl control, dfMouseEventArgs mouseEvent )
	{
		// With one friend, a click keeps the grid hidden; with more, each click flips it.
		avatarContainer.IsVisible = friendData.Count > 1 && !avatarContainer.IsVisible;
	}

	public void Setup( IList<UserData> friendData, GameObject anchorPoint )
	{
		this.friendData = friendData;
		dfFollow.Setup( anchorPoint, Camera.main );

		name.Do( a => a.Text = friendData.FirstOrDefault().name );
		friendData.FirstOrDefault().GetAvatarTexture( texture => avatarMain.Do( avatar => avatar.Texture = texture ) );

		avatarContainer.IsVisible = false;

		foreach ( var d in friendData.Skip( 1 ) )
			d.GetAvatarTexture( CreateGridAvatar );
	}

	private void CreateGridAvatar( Texture2D avatarTexture )
	{
		var t = avatarContainerGrid.AddControl<dfTextureSprite>();
		t.Texture = avatarTexture;
		// Grid avatars scale from the main avatar, e.g. a 100x100 main avatar with scale 0.8 gives
		// 80x80.
		t.Size = avatarMain.Size * containerAvatarScale;
		t.canChangeTransformManually = true;
	}
}
