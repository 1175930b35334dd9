/*
 * Wraps the Facebook SDK calls for sending app invites and posting feed stories, and exposes one
 * shared instance through the static fbBridge field set in Start. The invite and team actions
 * first check that the SDK is initialized and only retry Init if it is not. When the user is not
 * logged in, they log in and continue in the login callback. Message text comes from the player's
 * name or team in MultiPlayerCharacter.
 */
using UnityEngine;


public class FaceBookBridge : MonoBehaviour {
	
	//accessor for the listener to make it easier to communicate with this class
	public static FaceBookBridge fbBridge;
	
	// Start function from Unity's MonoBehavior
	void Start () {
		
		//gets the instance of the object that this script is attached to
		fbBridge = GameObject.Find("ListInvoker").GetComponent<FaceBookBridge>();	
		
		// Completion is reported to OnInitComplete, which only logs, so other methods check
		// FB.IsInitialized themselves.
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	private void OnInitComplete () {
        Logger.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
    }

    private void OnHideUnity (bool isGameShown) {
        Logger.Log("Is game showing? " + isGameShown);
    }
	
	public void Logout(){
		FB.Logout();
		// Logout is followed by a fresh Init with the same logging callbacks.
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	public void SendInvites() {
		if(FB.IsInitialized){
			if(FB.IsLoggedIn){
				CreateInvites();
			} else {
				// Logs in with an empty permission scope; the invite is created from the callback.
				FB.Login("", OnInviteLoginComplete);
			}
		} else {
			// When the SDK is not initialized, nothing is sent on this call; only Init is retried,
			// so the action must be triggered again.
			FB.Init(OnInitComplete, OnHideUnity);
		}	
	}
	
	/// <summary>
	/// The login result is not inspected, so invites are attempted whether or not login succeeded.
	/// </summary>
	private void OnInviteLoginComplete(FBResult fbResult){
		CreateInvites();
	}
	
	void CreateInvites(){
		string inviteText;
		
		// Without a character, the invite text leaves out the pilot name.
		if(MultiPlayerCharacter.hasCharacter()){
			inviteText = "Tricky Pilot Planes! VERY hard! I am: "+MultiPlayerCharacter.Name;
		} else {
			inviteText = "Tricky Pilot Planes! VERY hard flying game!";
		}
		
		// Only the message and a logging callback are supplied; the other request options are null
		// or empty.
		FB.AppRequest(inviteText, null, null, null, null, string.Empty, string.Empty, LogCallback);
	}
	
	      private void LogCallback(FBResult response)
    {
        Logger.Log(response.Text);
    }
	
	public void TeamFeedPost(){
		if(FB.IsInitialized){
			if(FB.IsLoggedIn){
				CreateTeamFeedPost();
			} else {
				FB.Login("", OnTeamFeedLoginComplete);
			}
		} else {
			FB.Init(OnInitComplete, OnHideUnity);
		}
	}
	
	void CreateTeamFeedPost(){
		FB.Feed(string.Empty, "https://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes", "Tricky Pilot Planes", string.Empty, "Tricky Pilot Planes is a VERY hard flying game and my team \""+((string)MultiPlayerCharacter.TeamName).ToUpperFirstLetter()+"\" needs more pilots!", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null);
	}
	
	private void OnTeamFeedLoginComplete(FBResult fbResult){
		CreateTeamFeedPost();
	}
	
	/// <summary>
	/// Unlike the other two actions, this one skips the FB.IsInitialized check and goes straight to
	/// the login state.
	/// </summary>
	public void CoworkFeedPost(){
		if(FB.IsLoggedIn){
				CreateCoworkFeedPost();
			} else {
				FB.Login("", OnCoworkFeedLoginComplete);
			}
	}
	
	void CreateCoworkFeedPost(){
		FB.Feed(string.Empty, "https://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes", "Tricky Pilot Planes", string.Empty, "Tricky Pilot Planes is a VERY hard flying game and I need a teammate for some of the harder levels. My pilotname is "+((string)MultiPlayerCharacter.Name).ToUpperFirstLetter(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null);
	}
	
	private void OnCoworkFeedLoginComplete(FBResult fbResult){
		CreateCoworkFeedPost();
	}
	
}
