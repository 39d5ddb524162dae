/*
 * A game selection menu that only forwards clicks. The two game buttons raise their own events,
 * and both rank buttons share On_Click_btn_Rank, which tells them apart by a number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityBase.UI;

public class FormGameSelect : FormBase
{
    Button btn_PuzzleGame, btn_BlikGame, btn_Puzzle_Rank, btn_Blik_Rank;

    /// <summary>
    /// The empty default handlers let a click raise its event without error before anyone has
    /// subscribed.
    /// </summary>
    public event System.Action On_Click_btn_Puzzle = () => { };
    public event System.Action On_Click_btn_Blik = () => { };
    public event System.Action<int> On_Click_btn_Rank = (int m_gameType) => { };

    public override void Init()
    {
        if(!InitState)
        {
            InitState = true;

            btn_PuzzleGame = transform.Find("btn_PuzzleGame").GetComponent<Button>();
            btn_BlikGame = transform.Find("btn_BlikGame").GetComponent<Button>();
            btn_Puzzle_Rank = transform.Find("btn_Puzzle_Rank").GetComponent<Button>();
            btn_Blik_Rank = transform.Find("btn_Bilk_Rank").GetComponent<Button>();

            btn_PuzzleGame.onClick.AddListener(() => On_Click_btn_Puzzle());
            btn_BlikGame.onClick.AddListener(() => On_Click_btn_Blik());
            // Rank type 2 is sent for the Blik game and 1 for the puzzle game.
            btn_Blik_Rank.onClick.AddListener(() => On_Click_btn_Rank(2));
            btn_Puzzle_Rank.onClick.AddListener(() => On_Click_btn_Rank(1));

           
        }
    }

    public void FormClose()
    {
        Close();
    }
}
