/*
 * Moves a world entity one step, choosing from the moves that WorldManipulation.GetPossibleMoves
 * returns and drawing randomness from the shared generator in the rationale state. RoamAround
 * picks uniformly among all moves. MoveAway first keeps going in the game context's last direction
 * key, unless that neighbour's name contains "DOOR", and otherwise falls back to a random move.
 */
using System;
using StepBack.WorldEmulator;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.ActionFactories
{
    public static class CommonCharacterMissions
    {
        public static void RoamAround(OperationContext ocx, bool stayInArea = false)
        {
            WorldEntity entity = ocx.Input;
            WLoc posA = entity.Location;
            Rationale rat = ocx.ctx_Rationale;
            Random rand = rat.State.rnd;

            // The stayInArea flag is passed straight through, so any area limit is applied by
            // GetPossibleMoves and not here.
            var moves = WorldManipulation.GetPossibleMoves(rat, posA, stayInArea);

            if(moves.Count == 0)
                return;

            // Uniform pick: with 4 moves, Next(4) yields an index from 0 to 3.
            var move = moves[rand.Next(moves.Count)];

            WorldManipulation.Move(rat, entity, move.Item2, entity.Location);
        }

        public static void MoveAway(OperationContext ocx)
        {
            WorldEntity entity = ocx.Input;
            WLoc posA = entity.Location;
            Rationale rat = ocx.ctx_Rationale;
            Random rand = rat.State.rnd;

            var moves = WorldManipulation.GetPossibleMoves(rat, posA, false);

            if(moves.Count == 0)
                return;
            // Item2 holds a move's direction, compared with the last direction key; Item1 holds
            // what lies at the destination, whose name is checked below.
            var moveContinue = moves.Where(it => it.Item2 == ocx.ctx_Rationale.GameCtx.LastDirectionKey).ToList();

            if(moveContinue.Count > 0)
            {
                var move = moveContinue.First();
                var entityPos = move.Item1;
                // ToUpper makes the match case-insensitive, so "Door" and "door" both block
                // continuing.
                if(! entityPos.GetName().ToUpper().Contains("DOOR"))
                {
                    WorldManipulation.Move(rat, entity, move.Item2, entity.Location);
                    //keep exploring the preferred direction
                    return;
                }
                else
                {
                    // Dropping the door move keeps the random fallback from choosing it.
                    moves.Remove(move);
                }
            }

            // This check is needed again because the removal can empty the list when the door move
            // was the only option.
            if(moves.Count == 0)
                return;
            
            var step = moves[rand.Next(moves.Count)];
            WorldManipulation.Move(rat, entity, step.Item2, entity.Location);
        }        
    }
}
