/*
 * Parses a tournament leaderboard reply: json[0] holds scores, json[1] holds names, and json[2]
 * holds the maximum list size. Each entry is added both to this list and to the cleared cache
 * list.
 */
using System.Collections.Generic;
using SimpleJSON;

public class TournamentList
{
    private List<MedalEntry> medalEntrys = new List<MedalEntry>();

    public TournamentList(string serverString, List<MedalEntry> cacheList)
    {
        cacheList.Clear();
        JSONNode json = JSON.Parse(serverString);
        GlobalStates.MAXLISTAMOUNTTORUNAMENT = json[2].AsInt;
        for (int i = 0; i < json[0].Count; i++)
        {
            MedalEntry entry = new MedalEntry();
            entry.MedalScore = json[0][i].AsInt;
            entry.Name = json[1][i].ToString();
            // Drops the leading quote that ToString adds, along with the last five characters.
            entry.Name = entry.Name.Substring(1, entry.Name.Length - 6);
            medalEntrys.Add(entry);
            cacheList.Add(entry);
        }
    }

    public List<MedalEntry> MedalEntrys
    {
        get
        {
            return medalEntrys;
        }
        set { medalEntrys = value; }
    }
}
