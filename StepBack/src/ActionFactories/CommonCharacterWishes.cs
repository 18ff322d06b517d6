/*
 * Decides, once per call, whether a character that is not already fighting engages the player it
 * can see. The character's mission list works as a priority list, with new missions inserted at
 * index 0. A neighbouring player triggers a battle-slot request, and success swaps in
 * MISSION_Fight. Otherwise a step path toward the player is planned under MISSION_MoveSteps, or an
 * existing chase is re-planned now and then.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories
{
    public static class CommonCharacterWishes
    {
        public static bool FindAndAttackPlayer(OperationContext ocx, int deviance = 0, int visionLevel = 1)
        {
            CharacterEntity characterIdentity = ocx.Input.CharacterIdentity;
            Random rnd = ocx.ctx_Rationale.State.rnd;

            if (characterIdentity == null)
                return false;

            // Once MISSION_Fight is set, later calls end here until that mission is removed
            // elsewhere.
            if (characterIdentity.Missions.Contains("MISSION_Fight"))
                return false;
        
            //-- find entity in view
            Vision vision = LocalWorldWorkFlow.GetVision( ocx.ctx_Rationale, ocx.Input, visionLevel );
            WorldEntity player = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            if(player == null)
                return false;

            var pos = vision.FindEntity(player);
            bool enemy = (characterIdentity.Side != player.CharacterIdentity.Side);
            // The 10L literal makes the product a long, so large Value numbers cannot overflow
            // int. Example: Value 5 gives 50, and a player value of 60 makes strong true.
            bool strong = (characterIdentity.Value * 10L) < player.GetValue();
            bool isEnemy = enemy && strong;
            bool isPlayerGhost = (player.CharacterIdentity?.Name == "Ghost");

            // The chase goes ahead when the player is in view, is not named "Ghost", and is either
            // on the same side or not stronger than ten times this character's value.
            if (pos != null && isEnemy == false && isPlayerGhost == false)
            {
                Point point = pos.Value;
                int posX = point.X;
                int posY = point.Y;

                //deciding to battle
                if (WorldManipulation.isNeighborEntity(ocx.Input, player))
                {
                        //RequestBattle
                    bool hasBattleWork = BattleWorkFlow.RequestBattleSlot(ocx.Input, 6, false, false, ocx.ctx_Rationale);
                        
                    // When the request fails, or the player is not adjacent, control falls through
                    // to path planning below.
                    if (hasBattleWork)
                    {
                        // MISSION_MoveSteps is removed before MISSION_Fight is put first, so the
                        // fight outranks any pending walk.
                        characterIdentity.Missions.Remove("MISSION_MoveSteps");
                        characterIdentity.Missions.Insert( 0,  "MISSION_Fight");
                        return true;
                    }
                }

                                
                if (!characterIdentity.Missions.Contains("MISSION_MoveSteps"))
                {
                    //request steps
                    characterIdentity.Steps = vision.GetSteps( posX, posY, deviance );

                    // The mission is added only for a non-empty path, so no empty chase is queued.
                    if (characterIdentity.Steps != null && characterIdentity.Steps.Count > 0)
                            characterIdentity.Missions.Insert(0, "MISSION_MoveSteps");
                }
                else
                {
                    //keep chasing
                    var nr = rnd.Next(100);
                    // Next(100) returns 0 to 99, so the path is recomputed on about 25% of calls
                    // during a chase.
                    if (nr < 25)
                    {
                        characterIdentity.Steps = vision.GetSteps( posX, posY, deviance );
                    }
                }
            }

            // True is returned only when a battle slot was obtained; every other path returns
            // false.
            return false;
        }
    }
}
