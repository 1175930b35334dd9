/*
 * Renders a medal leaderboard into two parallel NGUI labels, names with ranks in one and scores in
 * the other. It highlights the player's own row and scrolls the panel so that row is in view.
 * SetTopList records the own row's position in one of three static pointers, chosen by the
 * isGlobal and isWorldCup flags. ScrollToMe then turns that pointer into panel offsets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class GUITopList : MonoBehaviour
{
    /// <summary>
    /// Positions of the player's row in the global and language lists; 0 means no own row was
    /// found. WorldCupGUI.pointerTournament plays the same role for team lists.
    /// </summary>
    public static int pointerGlobal = 0;
    public static int pointerLocal;
    public UILabel topListLabel;
    public UILabel medalListLabel;
    public UILabel noNameLabel;
    public GameObject ScrollView;

    public void ResetLabels()
    {
        topListLabel.text = "Loading . . .";
        medalListLabel.text = string.Empty;
    }

    public void SetTopList(List<MedalEntry> ml, bool isGlobal, bool isWorldCup)
    {
        StringBuilder topListStringBuilder = new StringBuilder();
        StringBuilder medalListSb = new StringBuilder();
        int j = 1;
        // Only three flag pairs are handled; with isGlobal false and isWorldCup true, no pointer
        // is reset or used for scrolling.
        if (isGlobal && !isWorldCup)
        {
            GUITopList.pointerGlobal = 0;
        }
        else if (!isGlobal && !isWorldCup)
        {
            GUITopList.pointerLocal = 0;
        }
        else if (isGlobal && isWorldCup)
        {
            WorldCupGUI.pointerTournament = 0;
        }
        bool hasAddedSelf = false;
        // A nameless player with medals gets a prompt, and setting hasAddedSelf here stops any row
        // from being highlighted.
        if (MultiPlayerCharacter.Name == null && MultiPlayerCharacter.GetTotalMedalCount() > 0)
        {
            hasAddedSelf = true;
            noNameLabel.text = "Name your pilot to compete in Leaderboard";
        }
        else
        {
            noNameLabel.text = string.Empty;
        }

        // number counts every entry, while j counts only entries with a score above zero, so the
        // pointer is the list position and the shown rank skips empty scores. Example: with scores
        // 5, 0, 3 and the player third, the shown rank is 2 and the pointer is 3.
        int number = 1;

        if (ml.Count > 0)
        {
            topListStringBuilder.Append("\n");
            medalListSb.Append("\n");
        }

        foreach (MedalEntry medalEntry in ml)
        {
            if (medalEntry.MedalScore > 0)
            {
                if (!hasAddedSelf)
                {
                    // In world-cup mode, either the team name or the player's own name marks the
                    // row; only the first match is highlighted.
                    if ((isWorldCup && MultiPlayerCharacter.TeamName == (ObscuredString)medalEntry.Name))
                    {
                        hasAddedSelf = true;
                    }
                    else if (MultiPlayerCharacter.Name == (ObscuredString)medalEntry.Name)
                    {
                        hasAddedSelf = true;
                    }

                    if (hasAddedSelf)
                    {
                        if (isGlobal && !isWorldCup)
                        {
                            GUITopList.pointerGlobal = number;
                        }
                        else if (!isGlobal && !isWorldCup)
                        {
                            GUITopList.pointerLocal = number;
                        }
                        else if (isGlobal && isWorldCup)
                        {
                            WorldCupGUI.pointerTournament = number;
                        }

                        // [33FF33]...[-] is NGUI colour markup; both labels get a double newline
                        // per entry so their rows stay aligned.
                        topListStringBuilder.Append("[33FF33]" + j.ToString() + ". " + medalEntry.Name + " [-]" + "\n" + "\n");
                        medalListSb.Append("[33FF33]" + medalEntry.MedalScore + "  <- [-]" + "\n" + "\n");
                    }
                    else
                    {
                        topListStringBuilder.Append(j.ToString() + ". " + medalEntry.Name + " " + "\n" + "\n");
                        medalListSb.Append(medalEntry.MedalScore + "\n" + "\n");
                    }
                }
                else
                {
                    topListStringBuilder.Append(j.ToString() + ". " + medalEntry.Name + " " + "\n" + "\n");
                    medalListSb.Append(medalEntry.MedalScore + "\n" + "\n");
                }
                j++;
            }

            number++;
        }

        // Pads the bottom of both labels with ten blank lines.
        for (int i = 0; i < 10; i++)
        {
            topListStringBuilder.Append("\n");
            medalListSb.Append("\n");
        }

        topListLabel.text = topListStringBuilder.ToString();
        medalListLabel.text = medalListSb.ToString();

        if (isGlobal && !isWorldCup)
        {
            ScrollToMe(pointerGlobal);
        }
        else if (!isGlobal && !isWorldCup)
        {
            ScrollToMe(pointerLocal);
        }
        else if (isGlobal && isWorldCup)
        {
            ScrollToMe(WorldCupGUI.pointerTournament);
        }
    }

    void ScrollToMe(int pointer)
    {
        float y = 0f;

        // Pointers up to 9 keep the top position (y = 21); higher ones step 36.1 units per row,
        // starting five rows back. Example: pointer 12 gives 21 + 36.1 × 7 = 273.7.
        if (pointer > 9)
        {
            y = 21 + (36.1f * (pointer - 5));
        }
        else
        {
            y = 21;
        }

        ScrollView.transform.localPosition = new Vector2(0, y);
        // The clip offset moves opposite the panel position so the visible window follows the
        // move; with y at 273.7 it becomes -314.7.
        ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -y - 41);
    }
}
