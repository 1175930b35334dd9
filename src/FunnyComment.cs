/*
 * Supplies a random one-line remark after a crash, grouped by how the plane died.
 * CreateAllComments fills six static lists, one per death type, and must run before GetComment,
 * which otherwise finds empty lists and falls back to a fixed line. GetComment first rolls for a
 * general remark, so most results come from the default list whatever the cause, and only then
 * uses the list for the given death type. All state is static and shared, and a flag stops later
 * CreateAllComments calls from adding entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FunnyComment
{
    /// <summary>
    /// Set only at the end of CreateAllComments; while it is false CreateComment builds comments,
    /// and once it is true CreateComment ignores them.
    /// </summary>
    private static bool haveCreatedComments = false;

    private string CommentText { get; set; }

    private DeathType Death { get; set; }

    /// <summary>
    /// One list per death type; the constructor and CreateComment fill them and GetComment reads
    /// them.
    /// </summary>
    private static List<FunnyComment> commentListPole = new List<FunnyComment>();
    private static List<FunnyComment> commentListTower = new List<FunnyComment>();
    private static List<FunnyComment> commentListScreenEnd = new List<FunnyComment>();
    private static List<FunnyComment> commentListNotEnoughThrottle = new List<FunnyComment>();
    private static List<FunnyComment> commentListTime = new List<FunnyComment>();
    private static List<FunnyComment> commentListDefault = new List<FunnyComment>();

    /// <summary>
    /// Picks the index within a list, while the default-or-specific roll in GetComment uses
    /// UnityEngine.Random instead.
    /// </summary>
    private static System.Random rnd = new System.Random();

    /// <summary>
    /// Percent chance that GetComment ignores the death type and draws from the default list.
    /// </summary>
    private static int chanceForDeafult = 65;

    /// <summary>
    /// Builds a general remark, filed under the default list.
    /// </summary>
    public FunnyComment(string comment)
        : this(comment, DeathType.Default)
    {

    }

    /// <summary>
    /// Registers the new comment in the list matching its death type; a type with no branch here is
    /// kept in no list.
    /// </summary>
    public FunnyComment(string comment, DeathType deathType)
    {
            this.CommentText = comment;
            this.Death = deathType;

            if (deathType == DeathType.Default)
            {
                commentListDefault.Add(this);
            }
            else if (deathType == DeathType.Pole)
            {
                commentListPole.Add(this);
            }
            else if (deathType == DeathType.Tower)
            {
                commentListTower.Add(this);
            }
            else if (deathType == DeathType.ScreenEnd)
            {
                commentListScreenEnd.Add(this);
            }
            else if (deathType == DeathType.NoTime)
            {
                commentListTime.Add(this);
            }
            else if (deathType == DeathType.NotEnoughThrottle)
            {
                commentListNotEnoughThrottle.Add(this);
            }
    }

    public static string GetComment(DeathType deathType)
    {

        // Range(0, 100) on ints yields 0 to 99, so 65 of its 100 values pick the default list,
        // which is about 65% of calls even for a specific death type; only the other 35% reach the
        // per-type choice below.
        if (UnityEngine.Random.Range(0, 100) < chanceForDeafult)
        {
            return GetCommentFromList(commentListDefault);
        }

        // Draws from the same list as the roll above.
        if (deathType == DeathType.Default)
        {
            return GetCommentFromList(commentListDefault);
        }
        else if (deathType == DeathType.Pole)
        {
            return GetCommentFromList(commentListPole);
        }
        else if (deathType == DeathType.Tower)
        {
            return GetCommentFromList(commentListTower);
        }
        else if (deathType == DeathType.ScreenEnd)
        {
            return GetCommentFromList(commentListScreenEnd);
        }
        else if (deathType == DeathType.NoTime)
        {
            return GetCommentFromList(commentListTime);
        }
        else if (deathType == DeathType.NotEnoughThrottle)
        {
            return GetCommentFromList(commentListNotEnoughThrottle);
        }
        else 
        {
            // Reached for a death type that has no list of its own.
            return "I'm speechless";
        }
    }

    private static string GetCommentFromList(List<FunnyComment> list)
    {
        // An empty list, as before CreateAllComments has run, gives a fixed fallback instead of a
        // random index.
        if (list.Count > 0)
        {
            // Next(Count) returns 0 to Count-1, so with 5 entries the index is 0 to 4 and each
            // entry is equally likely.
            int index = rnd.Next(list.Count);
            return list[index].CommentText;
        }
        else
        {
            return "I'm really speechless";
        }
    }

    public static void CreateAllComments()
    {
        //MULTIPURPOSE
        CreateComment("*Sigh*", DeathType.Default);
        // Default remarks can appear for any death type through the 65% roll in GetComment.
        CreateComment("\"Not even Quidditch was this rough.\"", DeathType.Default);
        CreateComment("\"I'm not paying for these planes am I?\"", DeathType.Default);
        CreateComment("\"Noooooooo!\"", DeathType.Default);
        CreateComment("\"You know. I'm afraid of flying.\"", DeathType.Default);
        CreateComment("\"THERE WAS A SPIDER ON MY GLASSES.\"", DeathType.Default);
        CreateComment("\"What goes up ...\"", DeathType.Default);
        CreateComment("\"Up, up and awa.. no.\"", DeathType.Default);
        CreateComment("\"For crying out loud!\"", DeathType.Default);
        CreateComment("\"It wasn't me. It was that mind controlling chicken again.\"", DeathType.Default);
        CreateComment("\"Ikaros is my brother.\"", DeathType.Default);
        CreateComment("\"Why ...? How ...?\"", DeathType.Default);
        CreateComment("\"No. No. No. No. No. No. No. No. No.\"", DeathType.Default);
        CreateComment("\"Come on!\"", DeathType.Default);
        CreateComment("\"Stop it. No more crashing.\"", DeathType.Default);
        CreateComment("\"Just press restart and let me try again.\"", DeathType.Default);
        CreateComment("\"I need coffee before flying.\"", DeathType.Default);
        CreateComment("\"Sometimes I just want to ... use a car.\"", DeathType.Default);
        CreateComment("\"My dad told me to get a boat.\"", DeathType.Default);
        CreateComment("\"I don't even like the color red.\"", DeathType.Default);
        CreateComment("\"Mmfnnnushj ... not again.\"", DeathType.Default);
        CreateComment("\"Blruuuprscomonestopit.\"", DeathType.Default);
        CreateComment("\"Am I insured?\"", DeathType.Default);

        //NotEnoughThrottle
        CreateComment("\"To Slow.\"", DeathType.NotEnoughThrottle);
        CreateComment("\"But I like going slow ...\"", DeathType.NotEnoughThrottle);
        CreateComment("\"Maybe a little more throttle next time.\"", DeathType.NotEnoughThrottle);
        CreateComment("\"Just a tiny bit more gas.\"", DeathType.NotEnoughThrottle);
        CreateComment("\"This is not a helicopter.\"", DeathType.NotEnoughThrottle);

        //ScreenEnd
        CreateComment("\"I can't go off screen?\"", DeathType.ScreenEnd);
        CreateComment("\"But I want to go there.\"", DeathType.ScreenEnd);
        CreateComment("\"I shall not pass.\"", DeathType.ScreenEnd);

        //Pole
        CreateComment("\"Who put that pole there?\"", DeathType.Pole);
        CreateComment("\"I guess you could say I'm in POLE position.\"", DeathType.Pole);
        CreateComment("\"That Pole was not there yesterday.\"", DeathType.Pole);
        CreateComment("\"Hey, I'm getting the hang of th... pole.\"", DeathType.Pole);

        //Time
        CreateComment("\"I don't have time for this.\"", DeathType.NoTime);
        CreateComment("\"Slow and steady wins the race! Well. Not this race.\"", DeathType.NoTime);
        CreateComment("\"Something is fishy with that clock.\"", DeathType.NoTime);
        CreateComment("\"Just a few more seconds ...\"", DeathType.NoTime);
        CreateComment("\"Tick Tock Clarice.\"", DeathType.NoTime);
        CreateComment("\"Need more speed.\"", DeathType.NoTime);
        CreateComment("\"Hurry! Please.\"", DeathType.NoTime);

        //Tower
        CreateComment("\"Hey, I'm getting the hang of th... radio tower.\"", DeathType.Tower);
        CreateComment("\"I did not touch that.\"", DeathType.Tower);
        CreateComment("\"I did not touch that tower.\"", DeathType.Tower);
        CreateComment("\"I did not touch that tower. Really.\"", DeathType.Tower);
        CreateComment("\"That is not a radio tower. It's a tower of doom.\"", DeathType.Tower);
        CreateComment("\"The fog made me not see that.\"", DeathType.Tower);
        CreateComment("\"I'm Towerphobic.\"", DeathType.Tower);

        // Set after every remark is created, so a second call passes no CreateComment check and
        // adds nothing.
        haveCreatedComments = true;
    }

    /// <summary>
    /// Does nothing once CreateAllComments has completed; before that it builds the comment and
    /// files it in the list for its type, using Default when no type is given, and a type with no
    /// branch creates nothing.
    /// </summary>
    private static void CreateComment(string comment, DeathType deathType = DeathType.Default)
    {
        if (!haveCreatedComments)
        {
            if (deathType == DeathType.Default)
                commentListDefault.Add(new FunnyComment(comment, deathType));
            else if (deathType == DeathType.Pole)
                commentListPole.Add(new FunnyComment(comment, deathType));
            else if (deathType == DeathType.Tower)
                commentListTower.Add(new FunnyComment(comment, deathType));
            else if (deathType == DeathType.ScreenEnd)
                commentListScreenEnd.Add(new FunnyComment(comment, deathType));
            else if (deathType == DeathType.NoTime)
                commentListTime.Add(new FunnyComment(comment, deathType));
            else if (deathType == DeathType.NotEnoughThrottle)
                commentListNotEnoughThrottle.Add(new FunnyComment(comment, deathType));
        }
    }
}
