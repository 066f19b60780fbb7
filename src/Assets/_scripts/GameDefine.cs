// GameDefine.cs: the game's shared enums and state values.
using System;

// Open sides of a board cell, and move directions (GSeatProperty.SeatPass builds it with |=).
[Flags]
public enum GSeatPass
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 4,
    Right = 8,
    UpLeft = 16,
    UpRight = 32,
    DownLeft = 64,
    DownRight = 128
}

// How a tutorial step is shown: a UI banner only, or highlighted cells on the board.
public enum TutorialStyle
{
    TutorialStyleClone,
    tutorialFowrad
}

// Kinds of MgrGame.bombEffectPools (the values are the pool indices GBombs uses).
public enum TObjectBomb
{
    VERTICAL_BOMB_V = 2,
    VERTICAL_BOMB_H = 3,
    VERTICAL_BOMB_END = 4,
    VERTICAL_COMPOUND_BOMB_V = 5,
    VERTICAL_COMPOUND_BOMB_H = 6,
    VERTICAL_COMPOUND_BOMB_END = 7
}

// What a score pop-up shows.
public enum ScoreEffectType
{
    normal,
    combo,
    bomb
}

// Values of MgrGame.GameState, as the river compares them.
public enum GGameState
{
    GS_FAILED = -2,     // tutorial play: the board still runs
    GS_PLAYING = 1
}

// Values of MgrGame.GameState assigned without a cast.
public static class EmGameState
{
    public const int load = -3;
    public const int normal = 1;
}

public class GameDefine
{
    public enum MgrGameState
    {
        OtherState = -2,    // tutorial play
        OnGame = 1
    }

    // Values of MgrGame.tutorialStatus.
    public enum Tutorial
    {
        TutorialEnd = 2
    }

    // Indices into SaUIMgr.gameSound (GData.SoundCombo1..9).
    public enum SoundIndex
    {
        combo_2 = GData.SoundCombo1,
        combo_3 = GData.SoundCombo2,
        combo_4 = GData.SoundCombo3,
        combo_5 = GData.SoundCombo4,
        combo_6 = GData.SoundCombo5,
        combo_7 = GData.SoundCombo6,
        combo_8 = GData.SoundCombo7,
        combo_9 = GData.SoundCombo8,
        combo_10 = GData.SoundCombo9
    }

    // Bomb made by a match (GElement.cBombIndex, 0 = none); GBombs.typeIndex = value - 1.
    public enum EbombType
    {
        BlastSingeLine = 1,
        BlastButterfly = 2,
        BlastSameKind = 3,
        BlastAddSingle = 4
    }

    // ElememtUi.UiElementDoAnimate actions.
    public enum AnimateAction
    {
        ScaleTo = 0,
        MoveTo = 1,
        MoveToThenBomb = 2,
        MoveAndScaleToThenBomb = 3
    }

    // Collect icons (ElememtUi) and task ids.
    public enum GameObjectType
    {
        SquareBrickSpade = 9,   // icon of the peanut block
        TaskTooth = 9           // task id of the dwarf (tooth)
    }
}
