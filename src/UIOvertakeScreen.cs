/*
 * Fills a winner entry and a loser entry with name, level and avatar, and reports the screen as
 * showable only once both have been set up since it last appeared.
 */
using UnityEngine;

public class UIOvertakeEntity : MonoBehaviour
{
	public string levelFormat = "Level {0}";
	public dfLabel name;
	public dfLabel level;
	public dfTextureSprite avatar;
	public bool isSetUp;

	public void Setup( UserData userData )
	{
		if ( name != null )
			name.Text = userData.name;

		if ( level != null )
			level.Text = string.Format( levelFormat, userData.currentLevel );

		userData.GetAvatarTexture( a => { avatar.Texture = a; } );
		this.isSetUp = true;
	}

	public void Reset()
	{
		isSetUp = false;
	}
}

public class UIOvertakeScreen : WindowEventListener, IWindowDisplayCondition
{
	public UIOvertakeEntity winner;
	public UIOvertakeEntity loser;

	public void Setup( UserData winnerData, UserData loserData )
	{
		this.winner.Setup( winnerData );
		this.loser.Setup( loserData );
	}

	public bool CanBeShown()
	{
		return this.winner.isSetUp && this.loser.isSetUp;
	}

	public override void OnWillAppear()
	{
		// Clearing both flags on appear means each new showing needs a fresh Setup before
		// CanBeShown returns true again.
		winner.Reset();
		loser.Reset();
	}
}
