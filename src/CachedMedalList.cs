/*
 * Holds static in-memory copies of the global, local and tournament medal lists and patches the
 * player's own row into them. The row's position comes from GUITopList.pointerGlobal,
 * GUITopList.pointerLocal or WorldCupGUI.pointerTournament; these are 1-based, and 0 means the
 * player is not listed. Each setter either overwrites the row at that position or appends the
 * player, re-sorts by descending score and trims the tail to the GlobalStates maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CachedMedalList : MonoBehaviour
{
    public static List<MedalEntry> medalEntrysLocal = new List<MedalEntry>();
    public static List<MedalEntry> medalEntrysGlobal = new List<MedalEntry>();
    public static List<MedalEntry> tournamentList = new List<MedalEntry>();

    public static readonly float SlowReset = 60f;
    public static readonly float FastReset = 15f;
    public static readonly float TournamentReset = 60f;

    /// <summary>
    /// These flags are read elsewhere. ResetCachedList clears the global and local flags, and
    /// ResetTournamentList clears only the tournament flag.
    /// </summary>
    public static bool useCachedListGlobal { get; set; }

    public static bool useCachedListLocal { get; set; }

    public static bool useCachedListTorunament { get; set; }

    public static void ResetCachedList()
    {
        useCachedListGlobal = false;
        useCachedListLocal = false;
    }

    public static void ResetTournamentList()
    {
        useCachedListTorunament = false;
    }

    // Uppdaterar värdet på den markerade scoren om den finns i listan, har högre värde och listan är inaktiverad.
    public static void SetMyGlobalEntry()
    {
        // The pointer must lie in 1..Count; for example, pointerGlobal 3 with 5 entries updates
        // index 2. The list is then reordered by score alone, and the pointer is not recomputed.
        if (medalEntrysGlobal.Count > GUITopList.pointerGlobal - 1 && GUITopList.pointerGlobal > 0)
        {
            medalEntrysGlobal[GUITopList.pointerGlobal - 1].MedalScore = MultiPlayerCharacter.GetTotalMedalCount();
            medalEntrysGlobal =
                medalEntrysGlobal.OrderByDescending(x => x.MedalScore).ToList();
        }
        else if (GUITopList.pointerGlobal == 0 && medalEntrysGlobal.Count > 0)
        {
            // With pointer 0, the player is added only if their count ties or beats the last row,
            // or if the list is below its maximum. For example, with a maximum of 10, ten rows and
            // a last score of 5, a count of 5 is added and sorted into 11 rows, and then the last
            // row is removed, which may be the player. An empty list is left unchanged.
            if (MultiPlayerCharacter.GetTotalMedalCount() >= medalEntrysGlobal[medalEntrysGlobal.Count - 1].MedalScore || (medalEntrysGlobal.Count < GlobalStates.MAXLISTAMOUNTMEDALLIST))
            {
                medalEntrysGlobal.Add(new MedalEntry { Name = MultiPlayerCharacter.Name, MedalScore = MultiPlayerCharacter.GetTotalMedalCount() });
                medalEntrysGlobal = medalEntrysGlobal.OrderByDescending(x => x.MedalScore).ThenBy(x => x.Name).ToList();

                if (medalEntrysGlobal.Count > GlobalStates.MAXLISTAMOUNTMEDALLIST)
                {
                    medalEntrysGlobal.RemoveAt(medalEntrysGlobal.Count - 1);
                }
            }
        }
    }

    // Uppdaterar värdet på den markerade scoren om den finns i listan, har högre värde och listan är inaktiverad.
    public static void SetMyLocalEntry()
    {
        // Follows the same rules as SetMyGlobalEntry, using pointerLocal and the local list.
        if (medalEntrysLocal.Count > GUITopList.pointerLocal - 1 && GUITopList.pointerLocal > 0)
        {
            medalEntrysLocal[GUITopList.pointerLocal - 1].MedalScore = MultiPlayerCharacter.GetTotalMedalCount();
            medalEntrysLocal =
                medalEntrysLocal.OrderByDescending(x => x.MedalScore).ToList();
        }
        else if (GUITopList.pointerLocal == 0 && medalEntrysLocal.Count > 0)
        {
            if (MultiPlayerCharacter.GetTotalMedalCount() >= medalEntrysLocal[medalEntrysLocal.Count - 1].MedalScore || (medalEntrysLocal.Count < GlobalStates.MAXLISTAMOUNTMEDALLIST))
            {
                medalEntrysLocal.Add(new MedalEntry { Name = MultiPlayerCharacter.Name, MedalScore = MultiPlayerCharacter.GetTotalMedalCount() });
                medalEntrysLocal = medalEntrysLocal.OrderByDescending(x => x.MedalScore).ThenBy(x => x.Name).ToList();

                if (medalEntrysLocal.Count > GlobalStates.MAXLISTAMOUNTMEDALLIST)
                {
                    medalEntrysLocal.RemoveAt(medalEntrysLocal.Count - 1);
                }
            }
        }
    }

    // Uppdaterar värdet på den markerade scoren om den finns i listan, har högre värde och listan är inaktiverad.
    public static void SetMyTournamentEntry(int newScore)
    {
        if (tournamentList.Count > WorldCupGUI.pointerTournament - 1 && WorldCupGUI.pointerTournament > 0)
        {
            // The entry object is kept so its new position can be found after sorting rebuilds the
            // list.
            MedalEntry myEntry = tournamentList[WorldCupGUI.pointerTournament - 1];
            myEntry.MedalScore = newScore;
            tournamentList =
                tournamentList.OrderByDescending(x => x.MedalScore).ThenBy(x => x.Name).ToList();
            WorldCupGUI.pointerTournament = tournamentList.IndexOf(myEntry) + 1;
        }
        else if (WorldCupGUI.pointerTournament == 0 && tournamentList.Count > 0)
        {
            if (newScore >= tournamentList[tournamentList.Count - 1].MedalScore || (tournamentList.Count < GlobalStates.MAXLISTAMOUNTTORUNAMENT))
            {
                MedalEntry medalEntry = new MedalEntry { Name = MultiPlayerCharacter.TeamName, MedalScore = newScore };
                tournamentList.Add(medalEntry);
                tournamentList = tournamentList.OrderByDescending(x => x.MedalScore).ThenBy(x => x.Name).ToList();

                if (tournamentList.Count > GlobalStates.MAXLISTAMOUNTTORUNAMENT)
                {
                    tournamentList.RemoveAt(tournamentList.Count - 1);
                }
                // If the trim removed the new entry, IndexOf returns -1 and the pointer becomes 0.
                WorldCupGUI.pointerTournament = tournamentList.IndexOf(medalEntry) + 1;
            }
        }
        else if (WorldCupGUI.pointerTournament == 0 && tournamentList.Count == 0)
        {
            // Unlike the global and local setters, an empty tournament list gets the team as its
            // only row, at position 1.
            MedalEntry medalEntry = new MedalEntry { Name = MultiPlayerCharacter.TeamName, MedalScore = newScore };
            tournamentList.Add(medalEntry);
            WorldCupGUI.pointerTournament = 1;
        }
    }

    // Uppdaterings värdet när man lämnar banan
    public static void SetMyTournamentEntryWhenQuting(int myScore)
    {
        // Subtracts this run's score from the team's row, and drops a row that reaches exactly 0.
        // For example, a row of 40 with myScore 15 leaves 25, and the row stays. The pointer must
        // index an existing row on entry; it is cleared before the re-sort.
        if (WorldCupGUI.pointerTournament > 0)
        {
            tournamentList[WorldCupGUI.pointerTournament - 1].MedalScore = tournamentList[WorldCupGUI.pointerTournament - 1].MedalScore - myScore;

            if (tournamentList[WorldCupGUI.pointerTournament - 1].MedalScore == 0)
            {
                tournamentList.RemoveAt(WorldCupGUI.pointerTournament - 1);
            }

            WorldCupGUI.pointerTournament = 0;
            tournamentList = tournamentList.OrderByDescending(x => x.MedalScore).ThenBy(x => x.Name).ToList();
        }
    }
}
