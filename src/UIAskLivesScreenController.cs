/*
 * Lets the player pick friends and send them lives requests, keeping the ids still awaiting a
 * reply in friends and marking them as invited in the friend list. A lives reply from a user
 * removes that id. With no connection, asking opens the transaction-failed window instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Monads;
using UnityEngine;

using callback = System.Action<string,AppRequestType>;

public class UIAskLivesScreenController : WindowEventListener {

	public dfButton askButton;
	public UIFriendList friendList;

	/// <summary>
	/// Ids with a sent lives request and no reply yet; List.Remove drops only the first match, so
	/// an id asked twice stays until two replies.
	/// </summary>
	private List<string> friends = new List<string>();

	private void Start() {
		askButton.Click += AskButtonOnClick;
		FacebookAppRequestManager.AppRequestReply += OnAppRequestReply;
	}

	public override void OnWillAppear() {
		friendList.Setup(new List<string>());
	}

	private void OnAppRequestReply(string userId, AppRequestType appRequestType) {
		this.Log(userId, appRequestType);
		if (appRequestType == AppRequestType.LivesReply) {
			friends.Remove(userId);
			NotifyInvitedFriendsChange();
		} // end if
	}

	private void AskButtonOnClick(dfControl control, dfMouseEventArgs mouseEvent) {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			var failedWindow = WindowManager.GetWindow(WindowType.TransactionFailed);
			failedWindow.userData.OfType<UITransactionFailedController>().Setup(BillingErrorCode.NoWifi);
			failedWindow.Show();
			return;
		} // end if

		// Materialized once so the same selection feeds both the invited list and the sent
		// requests.
		var selectedEntries = friendList.GetSelectedEntries().ToArray();
		var selectedFriendIds = selectedEntries.Select(a => a.userId);
		friends.AddRange(selectedFriendIds);
		NotifyInvitedFriendsChange();
		FacebookAppRequestManager.SendLivesRequests(selectedEntries.Select(a => a.userId));
	}

	private void NotifyInvitedFriendsChange() {
		friendList.SetEntriesInvited(friends);
	}

}
