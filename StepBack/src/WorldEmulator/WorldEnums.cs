/*
 * Plain enums for the world: sides, core-battle phases and stances, directions, game contexts,
 * sector locations and entity flags, mostly numbered from 0 in listed order.
 */
using System;

namespace StepBack.WorldEmulator
{
    public enum CharacterSide
    {
        FRIENDLY,
        ENEMY,
    }

    public enum CoreBattleSide
    {
        None,
        Player,
        Core,
    }

    public enum CoreBattleStance
    {
        Attack,
        Defend,
    }

    public enum CoreBattleState
    {
        FirstStart,
        NewRound,
        Flow,
        FlowPreReturn,
        FlowReturn,
        Exit,
    }

    public enum Direction
    {
        CENTER,
        LEFT,
        RIGHT,
        UP,
        DOWN,
    }

    /// <summary>
    /// Explicit numbers keep each context's value fixed even if members are reordered; BIOS sits
    /// below MAINMENU at -1, and STANDALONE stands apart at 420.
    /// </summary>
    [Serializable]
    public enum GameContext
    {
        BIOS = -1,
        MAINMENU = 0,
        INTRO = 1,
        WORLD = 2,
        BATTLE = 3,
        COREBATTLE = 4,
        /// <summary>
        /// Looking through a drone's eyes instead of the party's.
        /// </summary>
        DRONE = 5,
        /// <summary>
        /// Making the party's characters; time does not flow.
        /// </summary>
        CHAR_CREATION = 6,
        STANDALONE = 420,
    }

    /// <summary>
    /// CENTRAL is 0, and the eight compass sectors follow it as 1 to 8.
    /// </summary>
    [Serializable]
    public enum SectorLocation
    {
        CENTRAL,
        N,
        NE,
        NW,
        E,
        W,
        S,
        SE,
        SW,
    }

    /// <summary>
    /// Numbered 0 to 3 with no Flags attribute, so POI is 0 and the members are not separate bits
    /// that can be combined.
    /// </summary>
    public enum WorldEntityFlags
    {
        POI,
        BLOCKING,
        POCKETABLE,
        INTERACTABLE,
    }
}
