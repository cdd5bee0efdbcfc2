/*
 * Holds a player or friend profile with a lazily downloaded avatar and a pipe-separated string
 * form stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using ZergRush;
using System;

[Serializable]
public class UserData
{
	public string id;
	public string name;
	public string avatarUrl;
	public Texture2D avatarTexture;
	public int? currentLevel;
	public bool isInvited;

	private bool isLoadingAvatar;
	private Action<Texture2D> avatarCallback;

	public void Clear()
	{
		UnityEngine.Object.Destroy(avatarTexture);
	}

	/// <summary>
	/// Callers that arrive during a download are chained onto avatarCallback and served by that
	/// download. A cached texture answers at once.
	/// </summary>
	public void GetAvatarTexture(Action<Texture2D> callback)
	{
		if (avatarTexture == null)
		{
			avatarCallback += callback;
			if (!isLoadingAvatar)
			{
				new PMonad().Add(LoadAvatarTexture()).Execute();
			}
		}
		else
		{
			callback(avatarTexture);
		}
	}

	private IEnumerable LoadAvatarTexture()
	{
		yield return null;
		isLoadingAvatar = true;
		var www = new WWW(avatarUrl);
		while (!www.isDone)
		{
			yield return null;
		}

		// On a download error, the queued callbacks are dropped without being called.
		if (www.error.IsNullOrEmpty() && avatarCallback != null)
		{
			avatarCallback(avatarTexture = www.texture);
		}

		avatarCallback = null;
		isLoadingAvatar = false;
		yield break;
	}

	public override string ToString()
	{
		return string.Format("{0} {1} {2}", name, avatarUrl, currentLevel.HasValue ? currentLevel.Value : -1);
	}

	public string Serialize()
	{
		// Requires avatarTexture, and id and isInvited are not written. A null level prints as
		// empty, giving "A|u|<png>|", and Deserialize maps the empty field back to null.
		return string.Format("{0}|{1}|{2}|{3}", name, avatarUrl, Convert.ToBase64String(avatarTexture.EncodeToPNG()), currentLevel);
	}

	public void Deserialize(string source)
	{
		var components = source.Split('|');
		name = components[0];
		avatarUrl = components[1];
		if (!components[2].IsNullOrEmpty())
		{
			// LoadImage resizes the 0x0 texture to the decoded image.
			var texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
			texture.LoadImage(Convert.FromBase64String(components[2]));
			avatarTexture = texture;
		}
		currentLevel = components[3].IsNullOrEmpty() ? (int?)null : Convert.ToInt32(components[3]);
	}

	public UserData()
	{
	}
}
