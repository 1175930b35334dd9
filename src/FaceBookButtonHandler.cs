/*
 * Routes a button release to a Facebook or Twitter share action chosen by the GameObject's name;
 * names that are not listed do nothing.
 */
using UnityEngine;

public class FaceBookButtonHandler : MonoBehaviour
{
    private void OnPress(bool isDown)
    {
        // Calls with isDown true are ignored, so the action runs on release.
        if (isDown)
            return;
		switch(gameObject.name) {
			case "InviteProfile":
				// Depends on FaceBookBridge.fbBridge having been set in that component's Start.
				FaceBookBridge.fbBridge.SendInvites();
				break;
			case "FeedTeam":
				FaceBookBridge.fbBridge.TeamFeedPost();
				break;
			case "FeedCowork":
				FaceBookBridge.fbBridge.CoworkFeedPost();
				break;
			case "TwitterProfile":
				TwitterHandler.ShareToTwitterWrenches();
				break;
			case "TwitterTeam":
				TwitterHandler.ShareToTwitterTeam();
				break;
			case "TwitterCowork":
				TwitterHandler.ShareToTwitterCowork();
				break;
		}
    }
}
