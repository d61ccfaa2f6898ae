using UnityEngine;

/// <summary>
/// Table list of poker and xì tố (ScenePokerTables). It works as the other games' list; the game
/// code chooses the players' class and the game scene.
/// </summary>
public class TablesPokerScene : TablesScene
{
    /// <summary>
    /// The poker tutorial (GambPokerHelp), whose back button returns here.
    /// </summary>
    public void ButtonTutorialClick()
    {
        Application.LoadLevel("SceneGamePokerHelp");
    }
}
