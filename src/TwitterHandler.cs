/*
 * Builds share messages from the player's name or team and opens the Twitter tweet-intent page
 * with that text prefilled. Each message ends with the store link. All three methods build the
 * address the same way: the intent address, then the escaped text and language as query
 * parameters.
 */
using UnityEngine;

public class TwitterHandler
{
    private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    private const string TWEET_LANGUAGE = "en";

    public static void ShareToTwitterCowork()
    {
		string tweet = "Need teammate in Tricky Pilot Planes! My pilot name: "+((string)MultiPlayerCharacter.Name).ToUpperFirstLetter()+"\n\nhttps://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes";
		// Escaping keeps spaces, quotes and the line breaks intact inside the query string.
		Application.OpenURL(TWITTER_ADDRESS +
            "?text=" + WWW.EscapeURL(tweet) +
            "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));

    }

    public static void ShareToTwitterWrenches()
    {
		
		string share;
		// Without a character, the message leaves out the pilot name.
		if(MultiPlayerCharacter.hasCharacter()){
			share = "Try Tricky Pilot Planes. A VERY hard flying game. My pilot name: "+((string)MultiPlayerCharacter.Name).ToUpperFirstLetter()+"\n\nhttps://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes";
		} else {
			share = "Try Tricky Pilot Planes. A VERY hard flying game.\n\nhttps://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes";
		}
		Application.OpenURL(TWITTER_ADDRESS +
            "?text=" + WWW.EscapeURL(share) +
            "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
    }
	
	public static void ShareToTwitterTeam()
	{
		// The team name gets a capitalized first letter and is wrapped in quotes inside the
		// message.
		string share = "My Tricky Pilot Planes team \""+((string)MultiPlayerCharacter.TeamName).ToUpperFirstLetter()+"\" needs pilots!\n\nhttps://play.google.com/store/apps/details?id=com.lanlador.trickypilotplanes";
		Application.OpenURL(TWITTER_ADDRESS +
            "?text=" + WWW.EscapeURL(share) +
            "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}
}
