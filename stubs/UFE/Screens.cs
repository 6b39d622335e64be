// Stand-in for the fighting engine's screens: the screen base class, connection lost, and the
// character selection bookkeeping (hover indexes, choosing and taking back fighters).
using UnityEngine;

public class UFEScreen : MonoBehaviour
{
    public bool wrapInput = true;

    public virtual void OnShow() { }

    public virtual void DoFixedUpdate() { }
}

public class ConnectionLostScreen : UFEScreen
{
    public virtual void GoToMainMenu()
    {
        UFE.StartMainMenuScreen();
    }
}

public class CharacterSelectionScreen : UFEScreen
{
    public int p1HoverIndex;
    public int p2HoverIndex;
    public bool closing;

    /// <summary>The configured fighters.</summary>
    protected CharacterInfo[] selectableCharacters { get { return UFE.config.characters; } }

    public CharacterInfo[] GetSelectableCharacters() { return selectableCharacters; }

    public int GetHoverIndex(int player) { return player == 1 ? p1HoverIndex : p2HoverIndex; }

    protected virtual int GetMaxCharacterIndex() { return selectableCharacters.Length - 1; }

    public virtual void SetHoverIndex(int player, int characterIndex)
    {
        if (characterIndex < 0 || characterIndex > GetMaxCharacterIndex()) return;
        if (player == 1) p1HoverIndex = characterIndex;
        else if (player == 2) p2HoverIndex = characterIndex;
    }

    /// <summary>Chooses for player 1, then, outside story mode, for player 2.</summary>
    public void TrySelectCharacter()
    {
        if (UFE.config.player1Character == null)
            TrySelectCharacter(p1HoverIndex, 1);
        else if (UFE.config.player2Character == null && UFE.gameMode != GameMode.StoryMode)
            TrySelectCharacter(p2HoverIndex, 2);
    }

    public void TrySelectCharacter(int characterIndex, int player)
    {
        if (!closing && characterIndex >= 0 && characterIndex <= GetMaxCharacterIndex())
            OnCharacterSelectionAllowed(characterIndex, player);
    }

    /// <summary>Takes back the last choice.</summary>
    public void TryDeselectCharacter()
    {
        TryDeselectCharacter(UFE.config.player2Character != null ? 2 : 1);
    }

    public void TryDeselectCharacter(int player)
    {
        if (closing) return;
        if (player == 1) UFE.config.player1Character = null;
        else if (player == 2) UFE.config.player2Character = null;
    }

    /// <summary>Sets the player's fighter; once all are chosen (player 1 alone in story mode) the battle loads.</summary>
    public virtual void OnCharacterSelectionAllowed(int characterIndex, int player)
    {
        if (player == 1) UFE.config.player1Character = selectableCharacters[characterIndex];
        else if (player == 2) UFE.config.player2Character = selectableCharacters[characterIndex];

        if (UFE.config.player1Character != null && (UFE.gameMode == GameMode.StoryMode || UFE.config.player2Character != null))
        {
            closing = true;
            UFE.StartLoadingBattleScreen();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UFE.config.player1Character = null;
        UFE.config.player2Character = null;
    }
}
