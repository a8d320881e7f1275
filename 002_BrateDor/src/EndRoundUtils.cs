/*
 * Decides at each check whether the current round has ended and, once it has, scores it.
 * CheckAndStoreRoundOver is the entry point. It first runs ProcessKotObjective, which updates each
 * player's KOT status from the variant's KOT condition and adds KOT bonuses and penalties. Then,
 * unless some KOT is still in progress, it runs ProcessBasicObjective, which marks player and team
 * targets as reached and, when the round is to end, calls ProcessBasicPointsFinal to pick the
 * winning team and add basic, bonus and penalty points. All state is shared through statics: round
 * stats from Round.curRound, players from Game.curGame and rules from Game.novaSystem.
 */
using System;
using System.Linq;
using static NovaBasicObjective;

/// <summary>
/// Holds no fields of its own. Every method reads and writes the shared round, game and rule
/// objects, so calls only make sense while Round.curRound is the round being checked.
/// </summary>
public static class EndRoundUtils
{
    /// <summary>
    /// Per-player KOT state kept in the round stats: NA when no KOT condition applies to the
    /// player, IN_PROGRESS while the condition can still be met, REACHED once it is met and
    /// UNREACHABLE once it can no longer be met. CheckAndStoreRoundOver folds the players' values
    /// into one, and REACHED outranks IN_PROGRESS.
    /// </summary>
    public enum ObjectiveKotStatus { NA, REACHED, IN_PROGRESS, UNREACHABLE };

    /// <summary>
    /// Decides whether the current round is over. A reached KOT ends the round; otherwise the
    /// basic objective is checked, unless a KOT is still in progress. Variants that are played
    /// till the end only finish once no cards are left.
    /// </summary>
    public static bool CheckAndStoreRoundOver()
    {
        Round round = Round.curRound;
        // Once the flag is set, later calls return at once, so KOT and basic points are not scored
        // again for the same round.
        if (round.isRoundOver)
        {
            return true;
        }

        // Variants played to the end ignore early targets. Nothing is decided while cards remain;
        // once every card is gone, both objectives are scored, with shouldEndGame true so that
        // final points are worked out.
        if (Game.novaSystem.curVariant.playTillEnd == true)
        {
            if (Round.curRound.cards.Count > 0)
            {
                /// This Variant is played until the end of the Round and 
                /// yet some hands are unplayed. Hence the round is not over.
                return false;
            }

            // The flag is set before scoring, so the result of ProcessBasicObjective is not needed
            // here. The round ends whether or not anyone reached a target.
            Round.curRound.isRoundOver = true;
            ProcessKotObjective();
            ProcessBasicObjective(true, false);
            return true;
        }

        // KOT statuses are updated first; the scan below then decides from the status held in each
        // player's round stats.
        ProcessKotObjective();
        ObjectiveKotStatus objStatus = ObjectiveKotStatus.NA;
        // Folds all players into one status. Any REACHED ends the round and wins over IN_PROGRESS
        // whatever the player order: IN_PROGRESS then REACHED gives REACHED, and REACHED then
        // IN_PROGRESS stays REACHED. UNREACHABLE and NA on their own leave the result at NA.
        foreach (Player plr in Game.curGame.players)
        {
            RoundStats rs = Round.curRound.plrStats(plr);
            if (rs.objKotStatus == ObjectiveKotStatus.REACHED)
            {
                Round.curRound.isRoundOver = true;
                LCLog.Debug("Its a KOT by " + plr.logName + "'s Team");
                objStatus = ObjectiveKotStatus.REACHED;
            }
            if (rs.objKotStatus == ObjectiveKotStatus.IN_PROGRESS && objStatus != ObjectiveKotStatus.REACHED)
            {
                objStatus = ObjectiveKotStatus.IN_PROGRESS;
            }
        }
        
        // The basic objective is checked whenever no KOT is in progress, including when one was
        // reached. Passing ifAnyPlReachedTargetEndGame true lets a reached basic target end and
        // score the round. If a KOT was reached but no basic target was, the round still ends
        // through the flag set above, but ProcessBasicPointsFinal does not run.
        if (objStatus != ObjectiveKotStatus.IN_PROGRESS)
        {
            if (ProcessBasicObjective(false, true))
            {
                Round.curRound.isRoundOver = true;
            }
        }
        else
        {
            LCLog.Debug("Kot In Progress. Ignore Basic objective");
        }

        // Returns the stored flag rather than a local value, so the result matches what later
        // calls see at the early return.
        return Round.curRound.isRoundOver;
    }

    /// <summary>
    /// This doesn't include pointsPenalty deducted for hand-bid less
    /// </summary>
    static bool OpponentsScoredAnyPoint(Player plr)
    {
        // An opponent counts if either their team's stats or their own stats hold positive scrap
        // points. With no opponents the result is false. The ALL_POINTS and TARGET_POINTS KOT
        // conditions use this.
        foreach (Player opp in plr.OpponentPlayers())
        {
            if (Round.curRound.TeamStats(opp.team).scrapPoints > 0)
            {
                return true;
            }
            if (Round.curRound.plrStats(opp).scrapPoints > 0)
            {
                return true;
            }
        }
        return false;
    }

    static bool OpponentScoreAnyHand(Player plr)
    {
        // True as soon as any opponent has won at least one hand this round. The hand-based KOT
        // conditions treat that as the KOT being lost for this player's side.
        foreach (Player opp in plr.OpponentPlayers())
        {
            if (Round.curRound.plrStats(opp).handsNum > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets each player's KOT status for the variant's KOT condition and
    /// applies the KOT bonus and penalty points to players, teams and opponents.
    /// </summary>
    static void ProcessKotObjective()
    {
        // Same guard as in CheckAndStoreRoundOver. It is repeated so that no KOT status or point
        // changes while cards remain in a play-to-end variant.
        if (Game.novaSystem.curVariant.playTillEnd == true)
        {
            if (Round.curRound.cards.Count > 0)
            {
                /// This Variant is played until the end of the Round and 
                /// yet some hands are unplayed. Hence the round is not over.
                return;
            }
        }

        /// Check for kotEnabled variant
        if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.NA)
        {
            // With no KOT condition set, statuses keep their previous values and no KOT points are
            // given.
            return;
        }

        // Each player is judged separately, but team and opposing-team points are added only
        // through a team's first member, so each team is counted once per check.
        foreach (Player plr in Game.curGame.players)
        {
            // True when this player or their partner is the recorded KOT player. The BID_NONE_AND_SCORE_NONE branch
            // below overrides it for players who bid zero.
            bool didPlrWillOffer = Round.curRound.kotPlayer != null && (Round.curRound.kotPlayer == plr || Round.curRound.kotPlayer == plr.PartnerPlayer());
            // The first entry of the team's player list stands for the team whenever team-level
            // points are added, so these are not added once per member.
            bool isTeamMember1 = plr.team.players[0] == plr;
            // Mastership, like the offer, is shared with the partner, so both members of the
            // master's team get the master bonus values.
            bool isMasterPlayer = Round.curRound.master == plr || Round.curRound.master == plr.PartnerPlayer();
            
            // Player-level KOT status, bonuses and penalties are written to rs; team-level bonuses
            // and penalties go to ts.
            RoundStats rs = plr.bidCurRound;
            RoundStats ts = Round.curRound.TeamStats(plr.team);
            // The status from the previous check of this round, so a lost KOT is penalised once.
            ObjectiveKotStatus prevKotStatus = rs.objKotStatus;

            // Team totals are read once per player, before any status changes. The conditions
            // below compare them with the variant's targets.
            int plrTeamHands = RndStatsUtils.TeamHands(Round.curRound, plr.team);
            int plrTeamScrapPointsInt = RndStatsUtils.TeamScrapPointsInt(Round.curRound, plr.team);
            
            // ALL_HANDS means the side must take every hand. The status stays IN_PROGRESS while
            // cards remain and no opponent has a hand. It becomes REACHED only when all of the
            // round's cards are played, and UNREACHABLE on the first opponent hand.
            if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.ALL_HANDS)
            {
                if (OpponentScoreAnyHand(plr) == false)
                {
                    if (Round.curRound.cards.Count == 0)
                    {
                        rs.objKotStatus = ObjectiveKotStatus.REACHED;
                    }
                    else
                        rs.objKotStatus = ObjectiveKotStatus.IN_PROGRESS;
                }
                else
                {
                    rs.objKotStatus = ObjectiveKotStatus.UNREACHABLE;
                }
            }
            else if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.ALL_POINTS)
            {
                // ALL_POINTS is reached once the team's scrap points cover all the points in the
                // cards. For example, with 250 points in the cards, a team on 250 whose opponents
                // have 0 reaches it. Any opponent point makes it UNREACHABLE.
                if (OpponentsScoredAnyPoint(plr) == false)
                {
                    if (Game.curGame.totalPointsInCards <= plrTeamScrapPointsInt)
                    {
                        rs.objKotStatus = ObjectiveKotStatus.REACHED;
                    }
                    else
                        rs.objKotStatus = ObjectiveKotStatus.IN_PROGRESS;
                }
                else
                {
                    rs.objKotStatus = ObjectiveKotStatus.UNREACHABLE;
                }
            }
            else if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.BID_NONE_AND_SCORE_NONE)
            {
                // Only players who bid zero take part in this condition, and their status is
                // decided at once, never IN_PROGRESS. Zero hands so far (or zero scrap points
                // under a points objective) gives REACHED. Under any other primary objective the
                // status keeps its earlier value.
                if (rs.bidNum == 0)
                {
                    didPlrWillOffer = true; //Because its based on didPlrBidNil
                    if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.HANDS)
                    {
                        if (rs.handsNum == 0)
                        {
                            rs.objKotStatus = ObjectiveKotStatus.REACHED;
                        }
                        else
                            rs.objKotStatus = ObjectiveKotStatus.UNREACHABLE;
                    }
                    else if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.POINTS)
                    {
                        if (rs.scrapPoints == 0)
                        {
                            rs.objKotStatus = ObjectiveKotStatus.REACHED;
                        }
                        else
                            rs.objKotStatus = ObjectiveKotStatus.UNREACHABLE;
                    }
                }
                else
                {
                    // Players with a non-zero bid are outside this condition.
                    rs.objKotStatus = ObjectiveKotStatus.NA;
                }
            }
            else if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.TARGET_HANDS_AND_NO_OPPONENT_HANDS)
            {
                // For example, with roundTargetHands 7: a team on 7 hands whose opponents have
                // none is REACHED, a team on 5 is IN_PROGRESS, and a single opponent hand makes it
                // UNREACHABLE.
                if (OpponentScoreAnyHand(plr) == false)
                {
                    if (plrTeamHands >= Game.novaSystem.curVariant.roundTargetHands)
                    {
                        rs.objKotStatus = ObjectiveKotStatus.REACHED;
                        LogEndRound("KOT Reached", plr);
                    }
                    else
                    {
                        rs.objKotStatus = ObjectiveKotStatus.IN_PROGRESS;
                        LogEndRound("KOT IN Progress", plr);
                    }
                }
                else
                {
                    rs.objKotStatus = ObjectiveKotStatus.UNREACHABLE;
                    LogEndRound("KOT Unrechable", plr);
                }
            }
            else if (Game.novaSystem.kotObjective.kotIs == NovaKotObjective.KotCondition.TARGET_POINTS_AND_NO_OPPONENT_POINTS)
            {
                // Works like the hands condition, but compares the team's scrap points with
                // roundTargetPoints and checks opponent points instead of hands.
                if (OpponentsScoredAnyPoint(plr) == false)
                {
                    if (plrTeamScrapPointsInt >= Game.novaSystem.curVariant.roundTargetPoints)
                    {
                        rs.objKotStatus = ObjectiveKotStatus.REACHED;
                    }
                    else
                        rs.objKotStatus = ObjectiveKotStatus.IN_PROGRESS;
                }
                else
                {
                    rs.objKotStatus = ObjectiveKotStatus.UNREACHABLE;
                }
            }


            // Bonus
            if (rs.objKotStatus == ObjectiveKotStatus.REACHED)
            {
                // The side that offered the KOT gets two player bonuses: one chosen by master
                // status and one chosen by whether the bid was blind. For example,
                // plrBonusPreDecNonMaster 50 and plrBonusPreDecNonBlind 20 give a non-master,
                // non-blind offerer 70. A side that did not offer gets only the master-based
                // bonus.
                if (didPlrWillOffer)
                {
                    rs.bonusPoints += isMasterPlayer == false ? Game.novaSystem.kotObjective.plrBonusPreDecNonMaster : Game.novaSystem.kotObjective.plrBonusPreDecMaster;
                    rs.bonusPoints += rs.isBidBlind == false ? Game.novaSystem.kotObjective.plrBonusPreDecNonBlind : Game.novaSystem.kotObjective.plrBonusPreDecBlind;
                }
                else
                {
                    rs.bonusPoints += isMasterPlayer == false ? Game.novaSystem.kotObjective.plrBonusNonDecNonMaster : Game.novaSystem.kotObjective.plrBonusNonDecMaster;
                }


                // The team bonus is added only through the team's first member. It uses the same
                // offer and master choice as the player bonus.
                if (isTeamMember1)
                {
                    if (didPlrWillOffer)
                    {
                        ts.bonusPoints += isMasterPlayer == false ? Game.novaSystem.kotObjective.teamBonusPreDecNonMaster : Game.novaSystem.kotObjective.teamBonusPreDecMaster;
                    }
                    else
                    {
                        ts.bonusPoints += isMasterPlayer == false ? Game.novaSystem.kotObjective.teamBonusNonDecNonMaster : Game.novaSystem.kotObjective.teamBonusNonDecMaster;
                    }
                }
            }
            // Penalty: only once the KOT can no longer be reached, and only at the check where that
            // became so.
            else if (didPlrWillOffer && rs.objKotStatus != ObjectiveKotStatus.IN_PROGRESS && rs.objKotStatus != prevKotStatus)
            {
                // A lost KOT costs only the offering side: a fixed penalty plus one chosen by
                // whether the bid was blind. For example, plrPenaltyLostKotPreBid 30 and
                // plrPenaltyPreDecNonBlind 10 cost a non-blind bidder 40. Comparing with
                // prevKotStatus charges this at most once per status change.
                rs.penaltyPoints += Game.novaSystem.kotObjective.plrPenaltyLostKotPreBid;
                rs.penaltyPoints += rs.isBidBlind == false ? Game.novaSystem.kotObjective.plrPenaltyPreDecNonBlind : Game.novaSystem.kotObjective.plrPenaltyPreDecBlind;


                // The team penalty and the opponents' rewards are given once per losing team,
                // through its first member.
                if (isTeamMember1)
                {
                    ts.penaltyPoints += Game.novaSystem.kotObjective.teamPenaltyLostKotPreBid;

                    // WIN_ADDITION gives every opponent the flat oppPlrBonusLostKotBid. Each
                    // opposing team, through its first member, gets oppTeamBonusLostKotBid.
                    if (Game.novaSystem.kotObjective.oppPlrLostKotBonusType == NovaKotObjective.OpponentLostKotBonus.WIN_ADDITION)
                    {
                        foreach (Player opp in plr.OpponentPlayers())
                        {
                            bool isOppTeamMember1 = opp.team.players[0] == opp;
                            RoundStats orso = Round.curRound.plrStats(opp);
                            RoundStats ortso = Round.curRound.TeamStats(opp.team);

                            // only preBid loss kot can cause bonus to opponents
                            orso.bonusPoints += Game.novaSystem.kotObjective.oppPlrBonusLostKotBid;
                            LogEndRound("Opp " + opp.logName + " Bonus: " + orso.bonusPoints);

                            if (isOppTeamMember1)
                            {
                                // only preBid loss kot can cause bonus to opponents
                                ortso.bonusPoints += Game.novaSystem.kotObjective.oppTeamBonusLostKotBid;
                                LogEndRound("Opp Team Bonus: " + ortso.bonusPoints);
                            }
                        }
                    }
                    else if (Game.novaSystem.kotObjective.oppPlrLostKotBonusType == NovaKotObjective.OpponentLostKotBonus.WIN_MULTIPLIER)
                    {
                        /// Will only work for TARGET_HANDS_AND_NO_OPPONENT_HANDS & TARGET_POINTS_AND_NO_OPPONENT_POINTS
                        foreach (Player opp in plr.OpponentPlayers())
                        {
                            // WIN_MULTIPLIER scales the same settings by what each opponent took
                            // this round. For example, oppPlrBonusLostKotBid 10 and an opponent
                            // with 3 hands in a hand-bid game adds 30.
                            bool isOppTeamMember1 = opp.team.players[0] == opp;
                            RoundStats orso = Round.curRound.plrStats(opp);
                            RoundStats ortso = Round.curRound.TeamStats(opp.team);

                            // With bidDefines NA neither branch runs, so the WIN_MULTIPLIER type gives
                            // no opponent bonus in non-bidding games.
                            if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.POINTS)
                            {
                                orso.bonusPoints += Game.novaSystem.kotObjective.oppPlrBonusLostKotBid * orso.scrapPoints;
                            }
                            else if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS)
                            {
                                orso.bonusPoints += Game.novaSystem.kotObjective.oppPlrBonusLostKotBid * orso.handsNum;
                                LogEndRound("Opp " + opp.logName + " Bonus: " + orso.bonusPoints);
                            }


                            if (isOppTeamMember1)
                            {
                                // only preBid loss kot can cause bonus to opponents
                                if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.POINTS)
                                {
                                    // The team bonus is multiplied by the opposing team's combined
                                    // totals and added once per team, through its first member.
                                    ortso.bonusPoints += Game.novaSystem.kotObjective.oppTeamBonusLostKotBid * RndStatsUtils.TeamScrapPointsInt(Round.curRound, opp.team);
                                    LogEndRound("Opp Team Bonus: " + ortso.bonusPoints);
                                }
                                else if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS)
                                {
                                    ortso.bonusPoints += Game.novaSystem.kotObjective.oppTeamBonusLostKotBid * RndStatsUtils.TeamHands(Round.curRound, opp.team);
                                    LogEndRound("Opp Team Bonus: " + ortso.bonusPoints);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks which players and teams reached the round target (the bid, or the variant's
    /// target in non-bidding games) and, when the round ends, works out the final points.
    /// </summary>
    static bool ProcessBasicObjective(bool shouldEndGame, bool ifAnyPlReachedTargetEndGame)
    {
        // Stays true throughout, so each reachedTarget flag below simply equals the computed
        // result.
        bool plrReachedStatus = true;
        // Set when any player or team reaches its target. When the caller passes
        // ifAnyPlReachedTargetEndGame true, this ends the round.
        bool anyPlrReachedStatus = false;
        foreach (Player plr in Game.curGame.players)
        {
            // Each objective below only runs while its flag is still false, so the listed
            // objectives combine as OR and the first one met decides.
            bool targetAchievedPlr = false;
            bool targetAchievedTeam = false;

            RoundStats rs = plr.bidCurRound;
            RoundStats trs = Round.curRound.TeamStats(plr.team);

            int plrBid = rs.bidNum;
            int plrTeamBid = RndStatsUtils.TeamBid(Round.curRound, plr.team);

            int plrHands = rs.handsNum;
            int plrTeamHands = RndStatsUtils.TeamHands(Round.curRound, plr.team);

            int plrScrapPoints = rs.scrapPoints;
            int plrTeamScrapPoints = RndStatsUtils.TeamScrapPointsInt(Round.curRound, plr.team);

            // In games without bidding the target is the variant's round target; otherwise it is
            // the player's or team's bid. Hand bids and point bids set it the same way; the
            // objective checked below decides whether hands or points are compared. In a
            // non-bidding game with a primary objective other than HANDS or POINTS, the target
            // stays 0, so any ATLEAST check passes for counts of zero or more.
            int plrTargetCheck = 0;
            int plrTeamTargetCheck = 0;

            if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.NA)
            {
                if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.HANDS)
                {
                    plrTargetCheck = Game.novaSystem.curVariant.roundTargetHands;
                    plrTeamTargetCheck = Game.novaSystem.curVariant.roundTargetHands;
                }
                else if (Game.novaSystem.primObjective == NovaEnums.PrimaryObjective.POINTS)
                {
                    plrTargetCheck = Game.novaSystem.curVariant.roundTargetPoints;
                    plrTeamTargetCheck = Game.novaSystem.curVariant.roundTargetPoints;
                }
            }
            else
            {
                if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS)
                {
                    plrTargetCheck = plrBid;
                    plrTeamTargetCheck = plrTeamBid;
                }
                else if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.POINTS)
                {
                    plrTargetCheck = plrBid;
                    plrTeamTargetCheck = plrTeamBid;
                }
            }

            // Example with a target of 4 and 5 hands: ATLEAST_TARGET_HANDS sets the flag true, so
            // a later EXACT_TARGET_HANDS check is skipped and cannot undo it.
            if (Game.novaSystem.basicObjective.objs.Contains(NovaEnums.RoundObjectives.ATLEAST_TARGET_HANDS))
            {
                if (targetAchievedPlr == false)
                    targetAchievedPlr = plrHands >= plrTargetCheck;
                if (targetAchievedTeam == false)
                    targetAchievedTeam = plrTeamHands >= plrTeamTargetCheck;
            }

            if (Game.novaSystem.basicObjective.objs.Contains(NovaEnums.RoundObjectives.ATLEAST_TARGET_POINTS))
            {
                if (targetAchievedPlr == false)
                    targetAchievedPlr = plrScrapPoints >= plrTargetCheck;
                if (targetAchievedTeam == false)
                    targetAchievedTeam = plrTeamScrapPoints >= plrTeamTargetCheck;
            }

            if (Game.novaSystem.basicObjective.objs.Contains(NovaEnums.RoundObjectives.EXACT_TARGET_HANDS))
            {
                if (targetAchievedPlr == false)
                    targetAchievedPlr = plrHands == plrTargetCheck;
                if (targetAchievedTeam == false)
                    targetAchievedTeam = plrTeamHands == plrTeamTargetCheck;
            }

            // Compares scrap points with the same target, which is the same test as
            // ATLEAST_TARGET_POINTS.
            if (Game.novaSystem.basicObjective.objs.Contains(NovaEnums.RoundObjectives.PlrPointsOverPlrHands))
            {
                if (targetAchievedPlr == false)
                    targetAchievedPlr = plrScrapPoints >= plrTargetCheck;
                if (targetAchievedTeam == false)
                    targetAchievedTeam = plrTeamScrapPoints >= plrTeamTargetCheck;
            }

            // Ignores bids and needs both the variant's minimum points and its target hands. For
            // example, with roundMinPoints 30 and roundTargetHands 6, 35 points and 6 hands pass,
            // but 35 points and 5 hands do not.
            if (Game.novaSystem.basicObjective.objs.Contains(NovaEnums.RoundObjectives.MIN_POINTS_AND_TARGET_HANDS))
            {
                if (targetAchievedPlr == false)
                    targetAchievedPlr = rs.scrapPoints >= Game.novaSystem.curVariant.roundMinPoints && plrHands >= Game.novaSystem.curVariant.roundTargetHands;
                if (targetAchievedTeam == false)
                    targetAchievedTeam = plrTeamScrapPoints >= Game.novaSystem.curVariant.roundMinPoints && plrTeamHands >= Game.novaSystem.curVariant.roundTargetHands;
            }

            // Player flags are written only when the rules judge players, and team flags only when
            // they judge teams. A flag that is not written keeps its earlier value.
            if (Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.PLAYER_ONLY || Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.PLAY_AND_TEAM_BOTH)
            {
                rs.reachedTarget = targetAchievedPlr == plrReachedStatus;
                if (rs.reachedTarget)
                {
                    anyPlrReachedStatus = true;
                    LCLog.Debug("ProcessBasicObjective(): " + plr.logName + " : Target Achieved " + Game.novaSystem.basicObjective.basicPlayerPointsEarned.ToString());
                }
                    

            }
            if (Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.TEAM_ONLY || Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.PLAY_AND_TEAM_BOTH)
            {
                // Both members of a team compute the same team result from team totals, so the
                // flag holds the same value whichever member writes it last.
                trs.reachedTarget = targetAchievedTeam == plrReachedStatus;
                if (trs.reachedTarget)
                {
                    anyPlrReachedStatus = true;
                    LCLog.Debug("ProcessBasicObjective(): " + plr.logName + " : Target Achieved " + Game.novaSystem.basicObjective.basicTeamPointsEarned.ToString());
                }
                    
            }
        }


        // shouldEndGame forces scoring at the end of a play-to-end variant. Otherwise the round
        // ends only when some target was reached and the caller allowed that to end it.
        if (shouldEndGame || (anyPlrReachedStatus == true && ifAnyPlReachedTargetEndGame == true))
        {
            //Check if all points are to be counted for gameOver
            if (Game.novaSystem.allPointsForGameOver == true)
            {
                // With allPointsForGameOver set, any card left in the round that carries points
                // keeps the round going even though a target was reached. Scoring then waits for a
                // later check.
                if (Round.curRound.cards.Find(x => x.pointsVal != 0) != null)
                {
                    LCLog.Debug("AllPointsForGameOver(): Continue Game");
                    return false;
                }
            }

            ProcessBasicPointsFinal();
            return true;
        }

        /// Continue with the round
        return false;
    }

    /// <summary>
    /// Picks the winning or penalised team and awards the basic, bonus and penalty points.
    /// </summary>
    static void ProcessBasicPointsFinal()
    {
        // Set when the bidding side fails its obligation. It then decides the winner below and
        // limits who is penalised.
        Team penaltyTeam = null;
        string logStr = "ProcessBasicPointsFinal> ";

        // A single winning team is picked only when multiple winners are off. Otherwise winTeam is
        // left as it was for the scoring below.
        if (Game.novaSystem.multipleWinners == false)
        {
            foreach (Player plr in Game.curGame.players)
            {
                RoundStats rs = plr.bidCurRound;
                RoundStats trs = Round.curRound.TeamStats(plr.team);

                // Without bidding, the first player in game order whose own or team target was
                // reached gives the winning team, and the loop stops.
                if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.NA)
                {
                    if (rs.reachedTarget || trs.reachedTarget)
                    {
                        logStr += "Win Team1> " + plr.logName + "'s Team"; ;
                        Round.curRound.winTeam = plr.team;
                        break;
                    }
                }
                else
                {
                    /// In bid games, First check if current player's team
                    /// Was the bid winner, this is because that team is obliged
                    /// To win at least the bid amount, Unlike in non-bid games
                    /// where there is no bid criteria for winning
                    if (Round.curRound.BiddingHostPlayer().team == plr.team)
                    {
                        // Only the bid host's team is judged: JUSTME bids by each member's own
                        // flag, TEAM bids by the team flag. The loop does not stop, so every
                        // member of the host team is checked, and any failure sets penaltyTeam. A
                        // set penaltyTeam then overrides winTeam with the team of its first
                        // player's first opponent.
                        if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.JUSTME)
                        {
                            if (rs.reachedTarget)
                            {
                                Round.curRound.winTeam = plr.team;
                                logStr += "Win Team2> " + plr.logName + "'s Team";
                            }
                            else
                            {
                                /// Obligation failed, save as penalty team
                                logStr += "Penalty Team2> " + plr.logName + "'s Team"; ;
                                penaltyTeam = plr.team;
                            }
                        }
                        else if (Game.novaSystem.bidding.bidFor == NovaBid.BidIsFor.TEAM)
                        {
                            if (trs.reachedTarget)
                            {
                                logStr += "Win Team3> " + plr.logName + "'s Team";
                                Round.curRound.winTeam = plr.team;
                            }
                            else
                            {
                                ///Obligation failed, save as penalty team
                                logStr += "Penalty Team3> " + plr.logName + "'s Team"; ;
                                penaltyTeam = plr.team;
                            }
                        }
                    }
                }
            }
        }
        
        // If Penalty applies
        if (penaltyTeam != null)
        {
            ///Enemy team is the team of the penalty team's first opponent
            Round.curRound.winTeam = penaltyTeam.players[0].OpponentPlayers()[0].team;
        }

        // Only builds summary text; the scoring below reads winTeam and penaltyTeam directly.
        if (Round.curRound.winTeam != null)
        {
            logStr += " Win Team Final> " + Round.curRound.winTeam.index;
        }
        else
            logStr += " Win Team Final > None";

        if (penaltyTeam != null)
        {
            logStr += " Penalty Team > " + penaltyTeam.index;
        }
        else
            logStr += " Penalty Team > None";


        // Each player either scores or may be penalised. A player scores when their target was
        // reached under the rule's toBeAchBy and they are on winTeam, or no winner is set.
        // Otherwise they may be penalised.
        foreach (Player plr in Game.curGame.players)
        {
            logStr += "\n" + plr.logName + "> ";

            RoundStats rs = plr.bidCurRound;
            RoundStats trs = Round.curRound.TeamStats(plr.team);

            // Team-level amounts are added only through the first member, so each team receives
            // them once.
            bool isTeamMember1 = plr.team.players[0] == plr;
            bool targetAchievedPlr = rs.reachedTarget;
            bool targetAchievedTeam = trs.reachedTarget;

            int plrTeamBid = RndStatsUtils.TeamBid(Round.curRound, plr.team);
            int plrTeamScrapPoints = RndStatsUtils.TeamScrapPointsInt(Round.curRound, plr.team);
            int plrTeamHands = RndStatsUtils.TeamHands(Round.curRound, plr.team);

            // PLAY_AND_TEAM_BOTH tracks both flags, and either one scores, as either one ends the
            // round in ProcessBasicObjective and picks the winning team above.
            if ((targetAchievedPlr == true && Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.PLAYER_ONLY)
                || (targetAchievedTeam == true && Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.TEAM_ONLY)
                || ((targetAchievedPlr == true || targetAchievedTeam == true) && Game.novaSystem.basicObjective.toBeAchBy == ObjectiveToBeAchievedBy.PLAY_AND_TEAM_BOTH)
                )
            {
                // A player who met the target but is on a team other than winTeam gets neither
                // points nor a penalty.
                if ((Round.curRound.winTeam == null) || (Round.curRound.winTeam == plr.team))
                {
                    // The options form one chain checked in this order, and the first match
                    // applies to both player and team even if only one of the two settings names
                    // it. For example, player BID_HANDS with team NUM_HANDS scores both by bid.
                    if (Game.novaSystem.basicObjective.basicPlayerPointsEarned == BasicPointsEarned.BID_HANDS
                        || Game.novaSystem.basicObjective.basicTeamPointsEarned == BasicPointsEarned.BID_HANDS
                        || Game.novaSystem.basicObjective.basicPlayerPointsEarned == BasicPointsEarned.BID_POINTS
                        || Game.novaSystem.basicObjective.basicTeamPointsEarned == BasicPointsEarned.BID_POINTS

                        )
                    {
                        ///Game's Rule to Award Points
                        float basicPlr = (rs.bidNum * Game.novaSystem.basicObjective.basicPlayerMultiplier);
                        // For example, a bid of 4 with basicPlayerMultiplier 10 adds 40. The team
                        // adds its combined bid times basicTeamMultiplier.
                        rs.basicPoints += basicPlr;
                        logStr += " Basic Points Player1> " + basicPlr;
                        if (isTeamMember1)
                        {
                            float basicTeam = (plrTeamBid * Game.novaSystem.basicObjective.basicTeamMultiplier);
                            trs.basicPoints += basicTeam;
                            logStr += " Basic Points Team1> " + basicTeam;

                            if (Game.novaSystem.basicObjective.basicTeamPenaltyPoints == PenltyPointsLost.MULTIPLY_EXTRA_HANDS)
                            {
                                // Overtricks cost the team: 6 hands on a team bid of 4 with a
                                // multiplier of 5 adds 10 penalty points.
                                float penltyPoints = (plrTeamHands - plrTeamBid) * Game.novaSystem.basicObjective.basicTeamPenaltyMultiplier;
                                trs.penaltyPoints += penltyPoints;
                                logStr += " Basic Penalty Points Team1> " + penltyPoints;
                            }

                            // Bag penalties apply only when both settings are positive, which also
                            // keeps the divisions below from dividing by zero.
                            if (Game.novaSystem.basicObjective.roundsBagsPenaltyAt > 0
                                && Game.novaSystem.basicObjective.roundsBagsTeamPenalty > 0
                                )
                            {
                                int totalBags = RndStatsUtils.AllRoundsTotalBagsInt(plr.team);
                                int curRoundBags = RndStatsUtils.TeamBagsInt(Round.curRound, plr.team);

                                // bagX - bagY counts how many multiples of roundsBagsPenaltyAt the
                                // team's bag total crossed this round. For example,
                                // roundsBagsPenaltyAt 10 with 23 bags in all and 5 this round
                                // gives 2 - 1 = 1, so the team pays roundsBagsTeamPenalty once.
                                // Integer division drops the remainders.
                                int bagX = totalBags / Game.novaSystem.basicObjective.roundsBagsPenaltyAt;
                                int bagY = (totalBags - curRoundBags) / Game.novaSystem.basicObjective.roundsBagsPenaltyAt;

                                // Assigned rather than added, so it holds only this round's bag
                                // penalty.
                                trs.bagsPenalty = Game.novaSystem.basicObjective.roundsBagsTeamPenalty * (bagX - bagY);
                                logStr += Game.novaSystem.basicObjective.roundsBagsPenaltyAt + " Bags Penalty> " + Game.novaSystem.basicObjective.roundsBagsTeamPenalty;
                                LCLog.Debug("totalBags: " + totalBags + " curRoundBags: " + curRoundBags + " bagX: " + bagX + " bagY: " + bagY);
                            }
                        }
                    }
                    else if (Game.novaSystem.basicObjective.basicPlayerPointsEarned == BasicPointsEarned.NUM_HANDS
                        || Game.novaSystem.basicObjective.basicTeamPointsEarned == BasicPointsEarned.NUM_HANDS
                        )
                    {
                        float basicPlr = (rs.handsNum * Game.novaSystem.basicObjective.basicPlayerMultiplier);
                        rs.basicPoints += basicPlr;
                        logStr += " Basic Points Player2> " + basicPlr;
                        if (isTeamMember1)
                        {
                            float basicTeam = plrTeamHands * Game.novaSystem.basicObjective.basicTeamMultiplier;
                            trs.basicPoints += basicTeam;
                            logStr += " Basic Points Team2> " + basicTeam;
                        }
                    }
                    else if (
                        Game.novaSystem.basicObjective.basicPlayerPointsEarned == BasicPointsEarned.NUM_POINTS
                        || Game.novaSystem.basicObjective.basicTeamPointsEarned == BasicPointsEarned.NUM_POINTS
                        )
                    {
                        // Scores the player's own scrap points with no multiplier and adds nothing
                        // at team level.
                        float basicPlr = (rs.scrapPoints);
                        rs.basicPoints += basicPlr;
                        logStr += " Basic Points Player3> " + basicPlr;
                    }
                    else if (Game.novaSystem.basicObjective.basicPlayerPointsEarned == BasicPointsEarned.STATIC_POINTS
                        || Game.novaSystem.basicObjective.basicTeamPointsEarned == BasicPointsEarned.STATIC_POINTS
                        )
                    {
                        // Adds the configured flat amounts whatever was bid or taken.
                        float basicPlr = Game.novaSystem.basicObjective.basicPlayerPoints;
                        rs.basicPoints += basicPlr;
                        logStr += " Basic Points Player4> " + basicPlr;
                        if (isTeamMember1)
                        {
                            float basicTeam = Game.novaSystem.basicObjective.basicTeamPoints;
                            trs.basicPoints += basicTeam;
                            logStr += " Basic Points Team4> " + basicTeam;
                        }
                    }
                    logStr += "\n";


                    if (Game.novaSystem.basicObjective.bonusPlayerPointsEarned == BonusPointsEarned.MULTIPLY_EXTRA_WITH_MULTIPLIER
                        || Game.novaSystem.basicObjective.bonusTeamPointsEarned == BonusPointsEarned.MULTIPLY_EXTRA_WITH_MULTIPLIER)
                    {
                        // In this option the player bonus always counts hands over the bid. For
                        // example, 6 hands on a bid of 4 with a multiplier of 2 gives 4. Fewer
                        // hands than the bid makes it negative.
                        float bonusPlr = ((rs.handsNum) - (rs.bidNum)) * Game.novaSystem.basicObjective.bonusPlayerMultiplier;

                        rs.bonusPoints += bonusPlr;
                        logStr += " Bonus Points Player1> " + bonusPlr;
                        if (isTeamMember1)
                        {
                            // Hand bids compare team hands with the team bid, and point bids
                            // compare team scrap points. Non-bidding games get no team bonus here.
                            if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.HANDS)
                            {
                                float bonustTeam = (plrTeamHands - plrTeamBid) * Game.novaSystem.basicObjective.bonusTeamMultiplier;

                                trs.bonusPoints += bonustTeam;
                                logStr += " Bonus Points Team11> " + bonustTeam;
                            }
                            else if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.POINTS)
                            {
                                float bonustTeam = (plrTeamScrapPoints - plrTeamBid) * Game.novaSystem.basicObjective.bonusTeamMultiplier;

                                trs.bonusPoints += bonustTeam;
                                logStr += " Bonus Points Team12> " + bonustTeam;
                            }
                            else if (Game.novaSystem.bidding.bidDefines == NovaBid.BidDefination.NA)
                            {
                                logStr += " Bonus Points Team13> NONE. Not a bidding Game";
                            }
                        }
                    }
                    else if (Game.novaSystem.basicObjective.bonusPlayerPointsEarned == BonusPointsEarned.STATIC_POINTS
                        || Game.novaSystem.basicObjective.bonusTeamPointsEarned == BonusPointsEarned.STATIC_POINTS)
                    {
                        float bonusPlr = Game.novaSystem.basicObjective.plrBonusPoints;
                        rs.bonusPoints += bonusPlr;
                        logStr += " Bonus Points Player2> " + bonusPlr;

                        // As with the other options, only the team's first member adds the team
                        // bonus, so a team gets it once.
                        if (isTeamMember1)
                        {
                            float bonustTeam = Game.novaSystem.basicObjective.teamBonusPoints;
                            trs.bonusPoints += bonustTeam;
                            logStr += " Bonus Points Team2> " + bonustTeam;
                        }
                    }
                    else if (Game.novaSystem.basicObjective.bonusPlayerPointsEarned == BonusPointsEarned.NA
                        || Game.novaSystem.basicObjective.bonusTeamPointsEarned == BonusPointsEarned.NA)
                    {
                        // Only logs; NA adds no bonus.
                        logStr += " Bonus Points Player5> NA";
                        logStr += " Bonus Points Team5> NA";
                    }
                }
                else
                {
                    logStr += " Bonus Points Team/Player> None. Did not win";
                }
            }
            else
            {
                ///Calculate penalty points
                if (((penaltyTeam == null) || (penaltyTeam == plr.team)))
                {
                    // Missing the target is penalised only when no penalty team was set or the
                    // player belongs to it, so after a failed bid only the host team pays.
                    float penaltyPlr = 0f;
                    float penaltyTeam_ = 0f;
                    // For example, MULTIPLY_BID_NUM with a bid of 5 and a multiplier of 10 gives
                    // 50. MULTIPLY_EXTRA_HANDS uses hands minus bid, which is negative for a
                    // player short of the bid: 3 hands on 5 gives -2 times the multiplier.
                    if (Game.novaSystem.basicObjective.penaltyTeamPoints == PenltyPointsLost.MULTIPLY_BID_NUM)
                    {
                        penaltyTeam_ = (rs.bidNum) * Game.novaSystem.basicObjective.penaltyTeamMultiplier;
                    }
                    else if (Game.novaSystem.basicObjective.penaltyTeamPoints == PenltyPointsLost.MULTIPLY_EXTRA_HANDS)
                    {
                        penaltyTeam_ = (rs.handsNum - rs.bidNum) * Game.novaSystem.basicObjective.penaltyTeamMultiplier;
                    }
                    if (Game.novaSystem.basicObjective.penaltyPlayerPoints == PenltyPointsLost.MULTIPLY_BID_NUM)
                    {
                        penaltyPlr = (rs.bidNum) * Game.novaSystem.basicObjective.penaltyPlayerMultiplier;
                    }
                    else if (Game.novaSystem.basicObjective.penaltyPlayerPoints == PenltyPointsLost.MULTIPLY_EXTRA_HANDS)
                    {
                        penaltyPlr = (rs.handsNum - rs.bidNum) * Game.novaSystem.basicObjective.penaltyPlayerMultiplier;
                    }

                    // The team amount is worked out from the player's own bid and hands, and both
                    // amounts go to the player's stats, not the team's.
                    rs.penaltyPoints += penaltyTeam_;
                    logStr += " Penalty Points Team1> " + penaltyTeam_;

                    rs.penaltyPoints += penaltyPlr;
                    logStr += " Penalty Points Player1> " + penaltyPlr;
                }
                else
                {
                    logStr += " Penalty Points Player1> Nil";
                }
            }

        }

        // The whole per-player summary is passed in one call at the end.
        LogEndRound(logStr);
    }

    /// <summary>
    /// Overload that also takes the player the message concerns. Neither overload's body uses its
    /// arguments, so these calls record nothing.
    /// </summary>
    static void LogEndRound(string msg, Player player)
    {
    }

    static void LogEndRound(string msg)
    {
    }
}
