/*
 * Runs a card-table screen as a state machine that advances once per frame. Update first advances
 * a join timeout for remote players who have not joined, then runs ExecuteStateOperations. That
 * method detects entry into a state by comparing curState with the static nextState, then
 * dispatches on it. States move on by setting nextState, and the shared fields bufferState and
 * postExecState tell the passing states (Realign, FlashCardAnimation, ExecGeneric) where to go
 * next. In multiplayer, the acting or hosting device sends decks, trumps, bids and moves through a
 * message queue; other devices wait for a queued message that matches the current round, trick,
 * bid count or deck. Card objects are built per deal with drag handlers that feed the local
 * player's move into the same state machine.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using BrateDor.Multiplayer;
using static GamesDatabase;
using Facebook.Unity;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Messaging;

public class GamePage : MonoBehaviour
{
	/// <summary>
	/// Tag passed to analytics and exception logging; SwitchToLocalGameDueToError declares a local
	/// of the same name, so it reaches this one as GamePage.category.
	/// </summary>
	private static string category = "GamePage";
		
	/// <summary>
	/// Seconds ExecGeneric can wait on a send before ShowMsgSendingConnectMsgIfNotVisible shows the
	/// connecting message.
	/// </summary>
	private const float mlpWaitTimeConnec = 3f;
	/// <summary>
	/// Number of random pair swaps SortCards makes on the round's card list.
	/// </summary>
	private static int SortCount = 60;
	public Sprite plrAnnSprite;	
    /// <summary>
    /// Set in Start; the static helpers PlrUIInfoObj, HideQuickSetupMode and ThemeChangedCards
    /// return null or do nothing while it is null.
    /// </summary>
    public static GamePage curInstance;
	
    //UI elements
	public Button debugBtn;
	public Button debugSystemBtn;
	public GameObject gameSoFar;
	
	/// <summary>
	/// Seats by UI position: PlrUIInfoObj maps Player.uiPosition 0, 1, 2, 3 onto plr1 to plr4.
	/// </summary>
	public PlrInfoDisplay plr1;
    public PlrInfoDisplay plr2;
    public PlrInfoDisplay plr3;
    public PlrInfoDisplay plr4;
	/// <summary>
	/// plrSystem shows system notices to the local player; mlpConnecting shows the connecting
	/// status while a send is pending.
	/// </summary>
	public PlrInfoDisplay plrSystem;
	public PlrInfoDisplay mlpConnecting;
	
	public Image scoreDisplay;
	public Text scoreText;
	public RectTransform headerContainer;
	
	/// <summary>
	/// Shows "+N" when the card just played carries points, set in RealignPlayerPostMove.
	/// </summary>
	public PlrInfoDisplay trickPointScore;	
		
	public GameObject prefabAlertToast;
	public GameObject prefabAlertUserMessage;
	                    
	/// <summary>
	/// Counts detected state changes; it is only written into the debug log line.
	/// </summary>
	public int stateChangeCounts = 0;
	
	public GameObject cardPrefab;	
	public Transform cardsContainerPanel;
	public Transform playedCardsContainer;
	
	/// <summary>
	/// Game returned by Game.NewGame in CreateNewGame; the state code reads the local and host
	/// player both through this field and through Game.curGame.
	/// </summary>
	private Game thisGame;
	/// <summary>
	/// Outgoing message queue returned by LCMultiMsging; ExecGeneric holds play until it is null,
	/// SUCCESS or FAILED. CleanupExistingQueueVariables drops this reference.
	/// </summary>
	private LCFireQueue curMsgQueue;
	/// <summary>
	/// Seconds spent in the current state: reset to 0 on the frame a change is detected, otherwise
	/// grown by Time.deltaTime each frame.
	/// </summary>
	private float stateTime;
	
	/// <summary>
	/// BlinkCard stops once its accumulated duration passes flashMaxDuration; flashSpeed is the
	/// wait between colour toggles in ALPHA mode.
	/// </summary>
	private float flashMaxDuration = 0.3f;
	private float flashSpeed = 0.05f;    
	/// <summary>
	/// Card the local player is dragging: set by BeginDrag, cleared by EndDrag, and checked by
	/// IsValidDragInputs.
	/// </summary>
	private Card dragCard;
	
	/// <summary>
	/// Drag handlers move this from NONE to BEGIN on BeginDrag, to DRAGGING on Drag, and back to
	/// NONE when EndDrag completes.
	/// </summary>
	private enum DragState {NONE, BEGIN, DRAGGING, END, ERROR};	
	private DragState dragState;
	/// <summary>
	/// Card of the move in progress, taken from a finished drag, the computer move or a queued
	/// message; MakingMoveAnimation plays it and ReversingMoveAnimation sends it back to the hand.
	/// </summary>
	public Card moveCard = null;
	
	/// <summary>
	/// After ExecuteStateOperations copies the states, curState != prevState holds only on the
	/// first frame of a state; every case uses that test as its "on enter" block.
	/// </summary>
	public Game.State prevState = Game.State.None;
	public Game.State curState = Game.State.None;
	/// <summary>
	/// State that ExecGeneric moves to once the pending send has finished.
	/// </summary>
	public Game.State postExecState = Game.State.None;		
    /// <summary>
    /// Backing store for nextState; being static, it is shared by every GamePage and by any code
    /// that drives transitions from outside.
    /// </summary>
    private static Game.State _nxtStatePvt;		    
	/// <summary>
	/// Target state; writing it ends the current state from the next frame on.
	/// </summary>
	public static Game.State nextState	    
	{
		get => _nxtStatePvt;
		set
		{
			_nxtStatePvt = value;
		}
	}
	
	/// <summary>
	/// State that Realign and FlashCardAnimation move to once their animation finishes.
	/// </summary>
	public Game.State bufferState = Game.State.None;
	
	public Image trumpIcon = null;
	public Animator animatorTrumpIcon = null;
	private int animatingCardIndex;
	
	private Player realigningPlayer = null;
	private int realigningCardIndex;
            
	//state times
	private float wtpcutState;
	private float wtpMasterSelected;
	private float wtpFlashCard;
	/// <summary>
	/// wtpStateGeneric times the two multiplayer failure states; wtpNewRound times the pause in
	/// NewRoundPostAnim.
	/// </summary>
	private float wtpStateGeneric;
	private float wtpNewRound;	
	/// <summary>
	/// Card animated by BlinkCard in FlashCardAnimation, set when the first-round ruler is found or
	/// when a move breaks trump.
	/// </summary>
	private Card flashCard = null;
			    
	/// <summary>
	/// ApplyBaseTheme sets the sprite of child 0 on every entry, so each element must be assigned.
	/// </summary>
	public Button[] headerBtns = new Button[7];
	//bg images
	public Image imgBG;
	public Button btnHome;
	public Button btnCards;
	public Button btnChat;
	public Button btnSetting;	
	public Button btnHelp;
	
	/// <summary>
	/// Records the last usage date whenever the app is paused or resumed, since pauseStatus is not
	/// checked.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		LCStorage.UpdateLastUsageDate();
	}
	
	private void OnApplicationQuit()
	{
		LCStorage.UpdateLastUsageDate();
	}
		    
	void Start() {
	   	// Set first so static helpers can reach this page as soon as it starts.
	   	curInstance = this;
	   	// Loads the background and header sprites before any game exists.
	   	ApplyBaseTheme(this);
	   	
	   	//always setup NovaSystem before anything else
    		if (Game.novaSystem == null)
    		{
    			Game.SetupNovaSystem();	    						    			
    		}	   	
		
		// With no game yet, this leaves the score as "Score\n-", every bid as "-" and the trump
		// icon blank.
		CleanupScreenDisplay();
		
		gameSoFar.SetActive(false);	
        debugBtn.gameObject.SetActive(false);				        
        debugSystemBtn.gameObject.SetActive(false);			        
	}
	
	//for correct header container rendering
	public void UpdateHeaderContainer()
	{
		// Places the header for a 100-unit button row centred at -110 when an ad is visible, else
		// at -50. Example without an ad: offsetMin.y = -50 - 50 = -100 and offsetMax.y = -100 +
		// 100 = 0; with an ad, -160 and -60.
		Debug.Log("headerContainer.offsetMax " + headerContainer.offsetMax.x + "," + headerContainer.offsetMax.y);
		
		float startPt = AdsPage.isAdVisible ? -110 : -50;
		float btnHeight = 100f;
		
		headerContainer.offsetMin = new Vector2(headerContainer.offsetMin.x, startPt - btnHeight/2);
		// offsetMax is set from the new offsetMin, so this line must run after the one above; the
		// Vector3 converts implicitly to Vector2, dropping z.
		headerContainer.offsetMax = new Vector3(headerContainer.offsetMax.x, headerContainer.offsetMin.y + btnHeight);
	}
	
	//reset resttings to default screen before startup of new game
    private void CleanupScreenDisplay() {
	   	// Resets score, bids, progress bars and trump icon to their default look; the chat button
	   	// is shown only outside LOCAL mode.
	   	UpdateScoreText();
	   	UpdateBidText();
	   	HideAllPlayersProgressBar();
	   	
	   	animatorTrumpIcon.gameObject.SetActive(false);
	   	UpdateTrumpIcon();
	   	
	   	btnChat.gameObject.SetActive(Game.gameMode != Game.GameMode.LOCAL);
    }
    	
	private void OnApplicationFocus(bool focusStatus)
	{
		// Reauthentication is attempted on both gaining and losing focus, because focusStatus is
		// not checked; it is skipped only when there is no internet.
		if (CardApp.haveInternet())
		{			
			LCPlayerAuth.EasyReauthenticateIfAlreadyLoggedIn(this);
		}
	}
			    	
	void Update() 
	{		
		//wait for mlp player to join time control
		UpdateMlpPlayersJoinStatus();
			    		    	
	    //main state master control operations        	    	
		ExecuteStateOperations();				    
	}
	
	//for cases when ads won't show
	public void StartAdTimer(AppPrefModel.AdsConfig config)
	{
		// A null config means "use the config for the current round count", with 0 when there is
		// no game; if that lookup also returns null, no ad is shown.
		if (config == null)
		{
			int curRndNum = Game.curGame != null ? Game.curGame.rounds.Count : 0;
			config = AppPrefModel.ConfigForRound(curRndNum);
		}
		
		if (config != null)
		{
			LCAds.ShowCachedAd(this, config);
		}
	}
	
	private void UpdateMlpPlayersJoinStatus()
	{
    		    	// Only in FirePlay mode: each human remote player whose mlpInfo is not yet set
    		    	// adds this frame's time to its own joinTimeKickTracker.
    		    	if (Game.gameMode == Game.GameMode.FirePlay && Game.curGame != null && Game.curGame.players != null)
    		    	{
    		    		foreach(Player pl in Game.curGame.players)
    		    		{
    		    			//only wait for those mlp players which havent joined yet
    		    			if (pl.isHuman() && pl != Game.curGame.localPlayer && !pl.mlpInfo)
    		    			{
    		    				pl.joinTimeKickTracker += Time.deltaTime;
    		    				// Once a player has waited over 15 seconds in total, the kick is
    		    				// logged with the current round count and the player is removed
    		    				// with KickOut(false).
    		    				if (pl.joinTimeKickTracker > 15)
    		    				{
    		    				    LCAnalytics.Event("KickUnreliable", null, new Dictionary<string, object>()
    		    				    {
    		    				        {"Round", Game.curGame.rounds.Count},
    		    				    });
    		    					  pl.KickOut(false);
    		    				}
    		    			}
    		    		}
    		    	}
	}
	
	private void ExecuteStateOperations() {
		// Change detection runs before the copy below. Example: a state sets nextState = NewRound
		// while curState = NewGame. On the next frame stateTime resets, prevState becomes NewGame
		// and curState NewRound, so the on-enter blocks run. On the frame after, both are NewRound
		// and those blocks are skipped.
		if (curState != nextState)
		{
	       LCLog.Debug("State Change [" + stateChangeCounts + "]" + curState + "->" + nextState);	       		        	
			   		
			stateChangeCounts++;
		    stateTime = 0;
		}
		else
		{
			stateTime += Time.deltaTime;
		}
		
		// prevState must take curState before curState is overwritten; in the other order the two
		// would always be equal and no on-enter block would run.
		prevState = curState;
		curState = nextState;
		
		// The invite flag is cleared as it is read, so the accept-invite popup opens only once per
		// invite.
		if (LCGoglMultiplayer.havePendingGameInvite)
		{
			LCGoglMultiplayer.havePendingGameInvite = false;
			AlertAcceptInvite.Show(this, transform);
		}
					
		// At this point nextState equals curState; cases that change nextState take effect on the
		// next frame, except where they return early.
		switch(nextState)
		{
		    	case Game.State.None: //do nothing
		    	    break;
		    	// Shows the new-game popup if it is not already open, leaves any multiplayer room,
		    	// then idles in None until the popup or other code sets nextState.
		    	case Game.State.WelcomePopUp:
					if (AlertNewGame.curInstance == null)
					{
				    	AlertNewGame.Show(this);	
				    	
				    	//set to normal
				    	LCMultiplayer.ClearAndLeave(PlayerLeaveMethod.BySelf, true);
					}
					nextState = Game.State.None;
		    	    break;
		    	case Game.State.NewGame:
		    	        // Queue state is dropped only on entry; the case runs a single frame
		    	        // anyway, because every path below sets nextState.
		    	        if (curState != prevState)
		    	        {
		    	            CleanupExistingQueueVariables();
		    	        }
		    	    
        		        // Reapplies the base theme when the stored theme was reloaded.
        		        if (LThemeBuilder.ReloadThemeFromPrefs())
		    	        {
	    		        	ThemeChangedBase(this);		       
    		        	}		    	    
		    	    
							HideAllPlayersProgressBar();
							LCAnalytics.Event(Game.category(), "New");					
						
		    				Debug.Log ("NewGame");
		    				// CreateNewGame replaces thisGame before teams and players are
		    				// created.
		    				CreateNewGame();//includes players creation too
		    				CreatePlayersAndTeams();								    			
							
							if (Game.gameMode == Game.GameMode.LOCAL)
							{
							    // In LOCAL mode seat 0 is both the local player and the host, so
							    // the host-only branches (AI moves, deck creation, sends) all run
							    // on this device.
							    thisGame.localPlayer = Game.curGame.players[0];
							    thisGame.hostPlayer = thisGame.localPlayer;

								nextState = Game.State.NewRound;
							}
							else
							{
				    			// In multiplayer the local and host players are unknown until the
				    			// room is set up, so both stay null while the multiplayer flow
				    			// loads.
				    			thisGame.hostPlayer = null;						
								thisGame.localPlayer = null;
								
								nextState = Game.State.MultiplayerWaitForGameStateToLoad;
							}
						
							// NewRound calls CleanupScreenDisplay itself, so the screen is reset
							// here only on the multiplayer path.
							if (nextState != Game.State.NewRound)
							{
								CleanupScreenDisplay();
							}
							
							// UpdatePlayerNamesDisplay returns at once while no round exists, so
							// on a fresh game this only takes effect after later rounds.
							UpdatePlayerNamesDisplay();
							
		    	    break;
		    	case Game.State.MultiplayerWaitForGameStateToLoad:
						// On entry: if an accepted invite is open, its match is joined directly;
						// otherwise the multiplayer chooser opens unless it already exists. Then
						// the page idles in MultiplayerWaitingForGameToStart until other code
						// moves it on.
						if (curState != prevState)
						{
							//if game is already material through an invite then back in game page show that message
							if (AlertAcceptInvite.curInstance != null)
							{
								AlertAcceptInvite.ClearMemoryClaims();								
								LCLog.Debug("Dont show multiplayer choose popup");
								LCGoglMultiplayer.curInstance.PlayInvitedMatch();
							}
							else if (AlertMultiPlayer.curInstance == null)
							{			
								var popup = AlertMultiPlayer.Show(this, transform);
								// If the chooser cannot be shown, the early return skips the
								// assignment below so that ExitNow stands.
								if (popup == null)
								{
								    nextState = Game.State.ExitNow;
								    return;
								}
							} 
							
							nextState = Game.State.MultiplayerWaitingForGameToStart; 
						}
						
		    	    break;    
		    	case Game.State.MultiplayerWaitingForGameToStart:  //do nothing    
		    	    break;    
		    	case Game.State.MultiplayerFailedToStart:    
		    	    // Shows the error toast once, then waits until more than 2 seconds of frame
		    	    // time have passed before leaving through ExitNow.
		    	    if (curState != prevState)
		    	    {
		    	        wtpStateGeneric = 0;
						AlertToast.Show(curInstance, "Error in starting multiplayer game", curInstance.transform, AlertToast.Position.Top, AlertToast.Duration.Normal);
	    	        }
	    	        else
	    	        {
						wtpStateGeneric += Time.deltaTime;
					
						if (wtpStateGeneric > 2.0)
						{
							nextState = Game.State.ExitNow;
						}	    	            
	    	        }
	    	        
		    	    break; 
		    	case Game.State.MultiplayerFailedToConnectRoom:    
		    	    // Same two-second toast-then-exit sequence as MultiplayerFailedToStart, with a
		    	    // room-connection message.
		    	    if (curState != prevState)
		    	    {
		    	        wtpStateGeneric = 0;
						AlertToast.Show(curInstance, "Error in connecting multiplayer game room", curInstance.transform, AlertToast.Position.Top, AlertToast.Duration.Normal);
	    	        }
	    	        else
	    	        {
						wtpStateGeneric += Time.deltaTime;
					
						if (wtpStateGeneric > 2.0)
						{
							nextState = Game.State.ExitNow;
						}	    	            
	    	        }
	    	        
		    	    break; 	    	    		    
		   		case Game.State.NewTrick:
						// The bid text is refreshed every frame this state runs, which is a single
						// frame because both branches below set nextState.
						UpdateBidText();
						
						if (curState != prevState)
						{
							//only in case of new trick from 0 hands then split cards as well					
		    		    	if (Round.curRound.tricks.Count == 0)
		    		    	{
								Round.curRound.CheckAndStoreKotDeclaration();
							
           						Player.BuildPlayersStrategy();        						           						
							}
							
							Game.curGame.localPlayer.ChangeCardsColorToDeactivate();
							
							//show ads
		    				if (Round.curRound.tricks.Count == 4)
		    				{
						    	AppPrefModel.AdsConfig config = AppPrefModel.ConfigForRound(Game.curGame.rounds.Count);
						    	if (config != null)
						    	{
									LCAds.InitiateAdConfig(this, config);
						    	}						    	
						    }
						}
						
						// A trick counts as finished only when it has a winner; the round-over
						// check is skipped when it does not.
						bool trickFinished = Trick.curTrick != null && Trick.curTrick.wonPlayer != null;
						if (trickFinished && EndRoundUtils.CheckAndStoreRoundOver())
						{
						    LCMicroAnalytics.LogLevelEnd();
							nextState = Game.State.InterRoundSummary;
						}
						else
						{						
							//if trick is successfully finished then winner will start the new trick
							Trick.NewTrick(trickFinished ? Trick.curTrick.wonPlayer : Round.curRound.master);
							
							//send trick update
							LCFireGame.MovePubRoomToAppropriateLocation();
							
							//start move
							nextState = Game.State.NewMove;
						}
						
		    	    break;
		    	case Game.State.InterRoundSummary:
							//for other processes which come before calculating cards
							bool exceptionSituation = false;
							
							//check for last round
							var roundSumQueue = Game.curGame.queueRoundSummary;
							// Looks for a queued summary whose round equals the current round
							// count.
							var curRndSumMsg = roundSumQueue.Find( x => x.round == Game.curGame.rounds.Count );
                        						
                        	if (Game.curGame.IsGameOver())
                        	{
                        	    exceptionSituation = true;
						    	LCMicroAnalytics.LogGameFinished();
						    			                        	
                        	    CleanupExistingQueueVariables();
						    	
						    	//set to normal
						    	LCMultiplayer.ClearAndLeave(PlayerLeaveMethod.BySelf, true);					
                        	}
                        	else if (Game.curGame.hostPlayer == Game.curGame.localPlayer && curRndSumMsg == null)
                        	{
								exceptionSituation = true;							
								
								// Clearing must come before the new queue is stored; in the other
								// order the send just started would be forgotten and ExecGeneric
								// would not wait for it.
								CleanupExistingQueueVariables();
								curMsgQueue = LCMultiMsging.SendSummary();          	    
                        	}
                        	else
                        	{           
								if (curState != prevState)
								{
									// On entry, the host's seat gets a waiting bar; when its timer
									// runs out, the kick button for the host appears.
									var pl = ShowWaitingBar(Game.curGame.hostPlayer);
									if (pl != null)
									{
								        pl.TimerFinished(() => {
								            PlrUIInfoObj(Game.curGame.hostPlayer).kickBtn.gameObject.SetActive(true);
                                        });
									}
								}
								
                                if (curRndSumMsg != null)
                                {
									CleanupExistingQueueVariables();
									
									//take latest local data
									Game.curGame.isExecQueuedMsg = true;
									
									exceptionSituation = true;
									
									Game.curGame.CleanOldRoundSummary();
                                }
                                else
                                {
									//this is called when player in myturn is removed from players list but still game continues
									if (curState != prevState)
									{
										HideQuickSetupMode();
									}
                                }
                        	}                    						                        	
                        	
                        	if (exceptionSituation)
                        	{
								mlpConnecting.HideMsg();								
                            	UpdateScoreText();		
							
                                HideAllPlayersProgressBar();

								nextState = Game.State.ExecGeneric;
								postExecState = Game.State.RoundSummary;
                        	}

		    	    break;	  
		    	case Game.State.RoundSummary:
						// The summary popup and ad start on entry; the state then stays here until
						// other code sets nextState.
						if (curState != prevState)
						{
							//show popup
							ShowRoundSummary(false);

		    				    	StartAdTimer(null);
						}
		    	    break;	   		    	   
				case Game.State.Distribute:	    
	    	        // On entry the deal order is built only when no forward distribution list
	    	        // exists; animation starts on the next frame.
	    	        if (curState != prevState)
	    	        {
						if (Round.curRound.distCardsForward == null || Round.curRound.distCardsForward.Count == 0)
						{
							DeckUtils.BuildGamePlayDistributionDeck();
						}
					}
					else
					{
					    DistributeCardsToPlayersUI();
					}
				    break;	
				case Game.State.InterTrump:
					    // Looks up a queued trump for the current round once, then chooses: the
					    // local trump player picks (or animates a trump already set); the host
					    // picks for an AI trump player; otherwise the page waits for a queued
					    // trump.
					    var foundQueMsg = ValidInterTrump();		
					    
					    if (Round.curRound.trumpPlayer == thisGame.localPlayer && foundQueMsg == null)
		    			{
							if (Round.curRound.trump == Suit.Color.None)
							{
					    		nextState = Game.State.LocalSelectTrump;
							}
							else
							{
								nextState = Game.State.TrumpSelectedAnim;
							}
		    			}
		    			else if (Game.curGame.hostPlayer == Game.curGame.localPlayer && 
		    			            (!Round.curRound.trumpPlayer.isHuman() && foundQueMsg == null))
		    			{
							if (Round.curRound.trump == Suit.Color.None)
							{							
								// The AI trump is proposed for the master, and trumpPlayer is
								// moved to the master so the send and the animation come from that
								// seat.
								Suit.Color bestAITrump = LCAITrump.ProposedAITrump(Round.curRound.master);

								Round.curRound.trump = bestAITrump;
								Round.curRound.trumpPlayer = Round.curRound.master;						
							}
		    			
					    	nextState = Game.State.TrumpSelectedAnim;
		    			}
						else
						{
				    	    if (curState != prevState)
				    	    {
								LCLog.Debug("Selecting Trump: "+ Round.curRound.trumpPlayer);
								
		    		    		//wait for input from player
					    		PlrUIInfoObj(Round.curRound.trumpPlayer).progressBar.ShowAndStart(LCPlayerProgress.PlProgBarStyle.TRUMP_SELECTION).TimerFinished(
					    		    () => {
					    		        // When the timer ends, the kick button goes on the trump
					    		        // player's seat if human, otherwise on the host's seat,
					    		        // since the host acts for AI players.
					    		        var pl = Round.curRound.trumpPlayer.isHuman() ? Round.curRound.trumpPlayer : Game.curGame.hostPlayer;
                                        PlrUIInfoObj(pl).kickBtn.gameObject.SetActive(true);
					    		    }
					    		);		    		           	    
				    	    }
		    		    	
		    				if (foundQueMsg != null)
		    				{
		    			    	CleanupExistingQueueVariables();
		    			    	Game.curGame.isExecQueuedMsg = true;
		    			    	
		    			    	// Older trump messages are dropped and the queued suit becomes
		    			    	// this round's trump.
		    			    	Game.curGame.CleanOldTrumps();
		    					
		    				    Round.curRound.trump = foundQueMsg.suit;

		    				    nextState = Game.State.TrumpSelectedAnim;
		    				}
		    				else
							{
                                //this is called when player in myturn is removed from players list but still game continues
								if (curState != prevState)
								{
									HideQuickSetupMode();
								}
							}
						}
		    	    break;	
		    	case Game.State.LocalSelectTrump:
								// Auto-play picks the local trump as the computer picks its own.
								if (LCDebugSetup.autoPlayGame)
								{
									Round.curRound.trump = LCAITrump.ProposedAITrump(Round.curRound.trumpPlayer);
									nextState = Game.State.TrumpSelectedAnim;
									return;
								}
								if (curState != prevState)
								{
									HideQuickSetupMode();
		    			
									VibrateIfOnlineDevice();	    
									AlertSelectTrump.Show(this, cardsContainerPanel.parent);									
									PlrUIInfoObj(Round.curRound.master).progressBar.ShowAndStart(LCPlayerProgress.PlProgBarStyle.TRUMP_SELECTION).TimerFinished(() => {
											if (Game.gameMode != Game.GameMode.LOCAL)
											{
                            					VibrateIfOnlineDevice();
												plrSystem.ShowMsgDef("Select your trump or you might be removed from game");
											}				                        	    
				                        });
								}
		    		    {
							//keep a watch if something else happens in between
							var aslqueMsg = ValidInterTrump();		
							if (aslqueMsg != null)
							{
						     	SwitchToLocalGameDueToError(curState.ToString(), "Trump Setup");
							}
						}
		    	    break;						
		    	case Game.State.TrumpSelectedAnim:
						// On entry the trump icon animates out from the trump player's seat and
						// the acting device sends the trump: the trump player itself, or the host
						// when that player is an AI.
						if (curState != prevState)
						{
						    HideAllPlayersProgressBar();
						    
						    //show anim now
						    if (animatorTrumpIcon != null)
						    {
                                animatorTrumpIcon.gameObject.SetActive(true);
                                animatorTrumpIcon.GetComponent<Image>().sprite = TrumpSprite();
                                // Trigger names are 1-based: uiPosition 2 gives "FromPl3".
                                animatorTrumpIcon.SetTrigger("FromPl" + (Round.curRound.trumpPlayer.uiPosition + 1));		    			    
							}
						
		    		    	//send msg to others	    		    	
		    		    	if (Round.curRound.trumpPlayer == Game.curGame.localPlayer || 
		    		    			(Game.curGame.hostPlayer == Game.curGame.localPlayer && !Round.curRound.trumpPlayer.isHuman()))
		    		    	{
		    		    		curMsgQueue = LCMultiMsging.SendTrump(Round.curRound.trumpPlayer);
		    		    	}					
						}
						else
						{
							// After toastWaitDuration the icon settles. The trump rule picks the
							// state that follows the send (NewTrick, Distribute or NewMove); for a
							// rule outside the four listed, postExecState keeps its previous
							// value.
							if (stateTime > CardApp.toastWaitDuration)
							{
							    animatorTrumpIcon.gameObject.SetActive(false);
							    UpdateTrumpIcon();
							    
		    		    	if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.BIDDER_HIGHEST)
		    		    	{
								postExecState = Game.State.NewTrick;
		    		    	}
		    		    	else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.RULER_5_CARDS ||
		    		    				Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.DehlaByOne)
		    		    	{
								postExecState = Game.State.Distribute;
		    		    	}
		    		    	else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN)
		    		    	{
		    		    		postExecState = Game.State.NewMove;		    		    		
		    		    	}
		    		    	else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.RULER_4_CARDS)
		    		    	{
								postExecState = Game.State.Distribute;
		    		    	}
							
						    nextState = Game.State.ExecGeneric;
							}
						}
		    	    break;
		    	case Game.State.Realign:
		    	    // On entry every hand is re-sorted; on later frames cards animate until all
		    	    // four hands are in place, then play goes to bufferState.
		    	    if (curState != prevState)
		    	    {
						RealignCardsForPlayersLogical();
		    	    }
		    	    else
		    	    {
		    	        RealignCardsForPlayersUI();
		    	    }
				    break;
		    	case Game.State.RealignPlayerPostMove:
		    	    if (curState != prevState)
		    	    {
						// Only the hand of the player who just moved is re-sorted on entry.
						RealignCardsForPlayerLogical(Trick.curTrick.curPlayer.index);
						
						//check point cards
						Card lastCrd = Trick.curTrick.playedCards[Trick.curTrick.playedCards.Count-1];
						if (lastCrd.pointsVal > 0)
						{
						    trickPointScore.ShowMsgDef("+" + lastCrd.pointsVal, PlrMsging.ChatMsgDuration.VERY_LOW);
						}

                        //check for trump board
                        if (lastCrd.suit == Round.curRound.trump && Game.novaSystem.startCardRstns.Contains(NovaEnums.StartCardRestriction.TRUMP_BROKEN) && !Round.curRound.isTrumpBroken)
                        {
                            TrumpBrokenToast.Show(this);
                            Round.curRound.isTrumpBroken = true;
                        }
		    	    }
		    	    else
		    	    {
						if (RealignCardsForPlayersUI(Trick.curTrick.curPlayer.index))
						{
                            //Animation: if trump is undeclared then start flash card animation
                            if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.SUIT_FIRST_BROKEN && Round.curRound.trump == Suit.Color.None && Trick.curTrick.playedCards.Count > 1) {
                                Card fstCrd = Trick.curTrick.playedCards[0];
                                Card lstCrd = Trick.curTrick.playedCards[Trick.curTrick.playedCards.Count-1];
                                
                                if (lstCrd.suit != fstCrd.suit) {
                                    LCLog.Debug("Dehla trump declared " + lstCrd.suit);

                                    Round.curRound.trumpPlayer = lstCrd.playerRef;
                                    Round.curRound.trump = lstCrd.suit;
                                    
                                    Trick.curTrick.wonCard = lstCrd;
                                    Round.curRound.isTrumpBroken = true;
                                    
                                    // The card blinks first; bufferState then sends play to
                                    // InterTrump.
                                    flashCard = moveCard;

                                    bufferState = Game.State.InterTrump;
                                    nextState = Game.State.FlashCardAnimation;
                                    
                                    return;
                                }
                            }
                            
							nextState = Game.State.NewMove;
						}
		    	    }
					break;
				case Game.State.ExecGeneric:
		    			//wait for multiPlayerFireQueue
		    			if (curMsgQueue == null || curMsgQueue.status == LCFireMsgQueueStatus.SUCCESS || curMsgQueue.status == LCFireMsgQueueStatus.FAILED) {
		    				string dbgMsg;
							if (curMsgQueue != null)
							{
								dbgMsg = curMsgQueue.status.ToString();
							}						 
							else
							{
							    dbgMsg = "No Msg Queue. Easy Clear!";
							}
		    				LCLog.Debug("ExecGeneric(): End Queue Status: " + dbgMsg);

							nextState = postExecState;//for any internet interruption
				            Game.curGame.isExecQueuedMsg = false;
							mlpConnecting.HideMsg();
				        }
				        else
				        {
							ShowMsgSendingConnectMsgIfNotVisible();
		    			}		    			
				    	
		    			// A failed send in multiplayer switches to local; nextState was already
		    			// set to postExecState above, so play continues on this device. A
		    			// successful queue is dropped.
		    			if (Game.gameMode != Game.GameMode.LOCAL && curMsgQueue != null)
		    			{
							if (curMsgQueue.status == LCFireMsgQueueStatus.FAILED)
							{
						     	SwitchToLocalGameDueToError(postExecState.ToString(), "Send data failure #" + (int)postExecState);
							}
							else if (curMsgQueue.status == LCFireMsgQueueStatus.SUCCESS)
							{
								curMsgQueue = null;
							}
		    			}
		    	    break;
		    	case Game.State.TrickFinishedAnimation:
						// On entry the current player's playable cards are cleared and the timer
						// starts.
						if (curState != prevState)
						{	
							//trick played so cancel out current player playable cards 
							Trick.curTrick.curPlayer.playableCards = null;											    
			    	    	
							wtpcutState = 0;
						}
						else
						{    
	                	    wtpcutState += Time.deltaTime;						
						}
							
						//play aggressive mode for animation cards in quick setup mode
						if (wtpcutState > 1f || LCDebugSetup.autoPlayGame || Game.curGame.gameUIMode != CardsPlayMode.NORMAL)
						{
							int totCardsMoveG2 = 0;
							foreach(Card crd in Trick.curTrick.playedCards)
							{
								if (crd.pointsVal > 0 && Game.novaSystem.showScorePointCardsSeparatelyGamePage)
								{
								    if (crd.AnimPointCardMadeG2())
								    {
								        ++totCardsMoveG2;
								    }
								}
								else
								{
								    if (crd.AnimHandMadeG2())
								    {
								        ++totCardsMoveG2;
								    }
								}
							}
							
							// The count is compared with 4, so play continues only once exactly
							// four played cards report arrival.
							if (totCardsMoveG2 == 4)
							{
							    nextState = Game.State.NewTrick;
							}
						}
				    break;	
				case Game.State.NewRound:
		    			// On entry queue state and moveCard are cleared; the whole case runs a
		    			// single frame, since it always ends by setting NewRoundPostAnim.
		    			if (curState != prevState)
		    			{
		    		    	//clean up
		    		    	CleanupExistingQueueVariables();
		    		    	moveCard = null;
		    		    		    			
		    			    Debug.Log("NewRound: " + (Game.curGame.rounds.Count + 1));
		    		    	//*** Next Round Setup Logic
		    		    	LCMicroAnalytics.LogLevelStart();
		    		    	// An empty rounds list means the game's first round, so game start is
		    		    	// logged too.
		    		    	if (Game.curGame.rounds.Count == 0)
		    		    	{
			    		    	LCMicroAnalytics.LogGameStart();
		    		    	}
		    		    	
		    		    	// Non-NORMAL play modes show the gameSoFar overlay while the round
		    		    	// runs quickly.
		    		    	if (Game.curGame.gameUIMode != CardsPlayMode.NORMAL) {
				    		    gameSoFar.SetActive(true);		    			
		    		    	}
		    			}
		    			
						//logical : resulted from save of previous round
						Round.NewRound();							
						
						if (curState != prevState)
						{
							//move current round state to pub room as well
							LCFireGame.MovePubRoomToAppropriateLocation();
						}
							                    
			    		//remove old round cards n reset UI
						CleanupScreenDisplay();
       		    	    UpdateTrumpIcon();							
						UpdateScoreText();
						
						UpdatePlayerNamesDisplay();
						
						AnimateNewRound();								                                                            
					    
					    //move forward cause trump will be selected automatically in this case
					    if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.PREDEFINED_SUIT)
					    {
					        Round.curRound.trump = Game.novaSystem.preTrump;
					        
					        UpdateTrumpIcon();
					    }
					    
					    //use small wait time instead of actual animation to make animation less towards complex side
						nextState = Game.State.NewRoundPostAnim;
				    break;	
		    	case Game.State.NewRoundPostAnim:
		    			// Waits a fixed 1.2 seconds in place of a new-round animation; the reset
		    			// and the first increment both happen on the entry frame.
		    			if (curState != prevState)
		    			{
							wtpNewRound = 0;
						}
						
						wtpNewRound += Time.deltaTime;
						
						if (wtpNewRound > 1.2)
						{
							nextState = Game.State.InterDeck;
						}
		    	    break;    
				case Game.State.InterDeck:
		    			// dontProcessFurther becomes true once a deck is ready, and the deck setup
		    			// at the end of this case then runs.
		    			bool dontProcessFurther = false;
		    			

                        MLPDeck legacyFoundDeck = null;
                        
                        // Outside LOCAL mode, NextDeckObj returns a deck received from the host,
                        // if any.
                        if (Game.gameMode != Game.GameMode.LOCAL)
                        {
                            legacyFoundDeck = Game.curGame.NextDeckObj();
                        }
		    			
						// The host with no received deck builds a fresh one: a null curMLPDeck
						// makes CreateCards number cards 0..n-1 and advance deckUniversalIndex. In
						// LOCAL mode this branch is always taken.
						if (Game.curGame.hostPlayer == Game.curGame.localPlayer && legacyFoundDeck == null)
		    			{
							Game.curGame.curMLPDeck = null;	
							
							dontProcessFurther = true;
						    
						    CleanupExistingQueueVariables();
					    }
		    	        else
		    	        {
				    	    if (curState != prevState)
				    	    {
								LCLog.Debug("Waiting For Deck: "+ Game.curGame.hostPlayer.logName);
								
		    		    		//wait for input from player
					    		var plWait = PlrUIInfoObj(Game.curGame.hostPlayer).progressBar.ShowAndStart(LCPlayerProgress.PlProgBarStyle.TOTAL_SECS_1);
					    		plWait.TimerFinished(() => {
                                    var pl = Game.curGame.hostPlayer;
                                    PlrUIInfoObj(pl).kickBtn.gameObject.SetActive(true);
					    		});		    		           	    
				    	    }
		    	    
				            //waiting for multiPlayerFireQueue
				            if (legacyFoundDeck != null)
				            {
		    			    	CleanupExistingQueueVariables();
		    			    	Game.curGame.isExecQueuedMsg = true;
								dontProcessFurther = true;
								
								// A received deck replaces older ones and becomes the deck
								// CreateCards reads card values from.
								Game.curGame.CleanOldDecks();
								Game.curGame.curMLPDeck = legacyFoundDeck;
				            }
				            else
		    				{
                                //this is called when player in myturn is removed from players list but still game continues
								if (curState != prevState)
								{
									HideQuickSetupMode();
								}
		    			    }
		    	        }
		    	        
		    	        if (dontProcessFurther)
		    	        {
		    	            // Dealer and master are resolved with the received deck (null for a
		    	            // locally built one) before cards are created and dealt.
		    	            Round.curRound.ProcessDelaer(legacyFoundDeck);
		    	            Round.curRound.ProcessMaster(legacyFoundDeck);
		    	            				    	        
				    		CreateAndSetupCards();
				    		
							HideAllPlayersProgressBar();
							
							// The deck send started in CreateAndSetupCards must finish before
							// ruler selection starts.
							nextState = Game.State.ExecGeneric;
							postExecState = Game.State.SelectRuler;
		    	        }
				    break;							
		    	case Game.State.SelectRuler:
		    	    // On entry: an existing master goes straight to Distribute. Otherwise the
		    	    // first-master rule decides: HIGH_A deals one card at a time until an ace,
		    	    // DEALER_NEXT makes the player after the dealer the master, and any other rule
		    	    // leaves the master for later.
		    	    if (curState != prevState)
		    	    {
						if (Round.curRound.master != null)
						{
							LCLog.Debug("Ruler already exists: " + Round.curRound.master.name);
							
							nextState = Game.State.Distribute;
						}
						else
						{
							var fstMstr = Game.novaSystem.dealerMaster.firstRndMstr;
							if (fstMstr == NovaEnums.FirstMaster.HIGH_A)
							{
								PlrUIInfoObj(Round.curRound.dealer).ShowMsgDef("Selecting 1st Round Hâkem");
							
								DeckUtils.BuildTrumpSelectionDistributionDeck();
							}
							else if (fstMstr == NovaEnums.FirstMaster.DEALER_NEXT)
							{
	                            Round.curRound.master = Round.curRound.dealer.NextPlayer();
							}
							else
							{
							    LCLog.Debug("Ruler will be selected later");
							}							

							// Only HIGH_A stays in this state; its later frames animate the ace
							// deal below.
							if (fstMstr != NovaEnums.FirstMaster.HIGH_A)
							{
						        nextState = Game.State.Distribute;
								
							}				
						}		    	     	    	                                                
		    	    }
		    	    else
		    	    {
        				// A non-null result is the ace that decided the master; it blinks with
        				// MAGIC_2 and play then waits in WaitingRulerSelected.
        				Card cardWon = DistributeCardsToPlayersTrumpSelectionUI();
        				if (cardWon != null)
        				{
        				    flashCard = cardWon;
    				    
							if (Game.gameType == GameType.HOKM)
							{
								PlrUIInfoObj(Round.curRound.master).ShowMsgDef("I am Hâkem\n(Got first 'A')");
							}
							else
							{
								PlrUIInfoObj(Round.curRound.dealer).ShowMsgDef("I am dealer\nfor this Round");
							}
							
							bufferState = Game.State.WaitingRulerSelected;
        				    nextState = Game.State.FlashCardAnimation;
        				}
		    	    }				    		

				    break;							
		    	case Game.State.WaitingRulerSelected:
		    			// After toastWaitDuration the ace deal is discarded and a redeal starts
		    			// from InterDeck, now that the master is known.
		    			if (curState != prevState)
		    			{
							wtpMasterSelected = 0;
						}
						else
						{
							wtpMasterSelected += Time.deltaTime;
						
							if (wtpMasterSelected > CardApp.toastWaitDuration)
							{	
							    ReSetupDeck();		                            
							}						
						}
				    break;					
				case Game.State.AcceptInvitePopup:    
						//game played through an invite
				    break;
				case Game.State.NewBid:
		    			// On entry the bid count is zeroed and bidding starts with the player
		    			// after the dealer.
		    			if (curState != prevState)
		    			{
		    			    Round.curRound.bidCount = 0;
		    				Game.curGame.biddingPlayer = Round.curRound.dealer.NextPlayer();
		    				nextState = Game.State.InterBid;
		    			}
				    break;
				case Game.State.InterBid:
		    			// Once bidding is complete, BIDDER_HIGHEST and RULER_4_CARDS both give trump to
		    			// the master; other rules go straight to play.
		    			if (Round.curRound.isBiddingComplete())
		    			{
		    				//process minsubsplayers bid
		    				if (Game.novaSystem.bidding.bidMinSubsequentPlayers == NovaBid.BidSubsequentPlayers.HIGHER)
		    				{
		    					// Example under HIGHER: bids of 0, 16, 17 and 0 in seat order make
		    					// the third player master.
		    					foreach(Player pl in Game.curGame.players)
		    					{
		    						// Under the HIGHER rule the last player in seat order with a
		    						// positive bid becomes master; later players overwrite earlier
		    						// ones.
		    						if (pl.bidCurRound.bidNum > 0)
		    						{
		    							Round.curRound.master = pl;
		    						}
		    					}
		    				}
		    				
		    				if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.BIDDER_HIGHEST)
		    				{
								Round.curRound.trumpPlayer = Round.curRound.master;
		    				
		    				    nextState = Game.State.InterTrump;
		    				}
		    				else if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.RULER_4_CARDS)
		    				{
								Round.curRound.trumpPlayer = Round.curRound.master;
		    				
		    				    nextState = Game.State.InterTrump;
		    				}
		    				else
		    				{
		    				    nextState = Game.State.NewTrick;
		    				}
		    			}
		    			else
		    			{
							if (Game.novaSystem.trmpSel == NovaEnums.TrumpSelection.BIDDER_HIGHEST)
							{
								// Counts players whose bid is 0; all four at 0 triggers a redeal.
								int passCnt = 0;
								foreach(Player pl in Game.curGame.players)
								{
									if (pl.bidCurRound.bidNum == 0)
									{
										passCnt++;
									}
								}
								// Four passes in BIDDER_HIGHEST mode mean nobody took the bid, so the deck
								// is rebuilt and redealt from InterDeck.
								if (passCnt == 4)
								{
									plrSystem.ShowMsgDef("All players selected PASS! Cards will be dealt again.");
									
									//start from scratch
									ReSetupDeck();
									// Leaves the switch at once, so no queued bid is looked for
									// after the redeal starts.
									break;
								}						        
							}
		    			    
	    				    // Bids from earlier rounds are dropped; a queued bid must then match
	    				    // the round, the bidding player's index, the bid count and the deck
	    				    // index.
	    				    Game.curGame.CleanOldRoundBids();
		    			
							var queBidMsg = ValidInterBid();
							if (Game.curGame.biddingPlayer == Game.curGame.localPlayer && queBidMsg == null)
							{
		    			    	nextState = Game.State.MakeLocalBid;
							}
							else if (!Game.curGame.biddingPlayer.isHuman() && Game.curGame.localPlayer == Game.curGame.hostPlayer
								&& queBidMsg == null)
							{
		    			    	nextState = Game.State.MakeAIBid;
							}
							else
							{
				    	        if (curState != prevState)
				    	        {
					    	        LCLog.Debug("InterBid: " + "Looking for: " + Game.curGame.biddingPlayer.logName + " Rounds: " + Game.curGame.rounds.Count + " BidCount: " + Round.curRound.bidCount);

		    		    	        //wait for input from player
									LCPlayerProgress pl = ShowWaitingBar(Game.curGame.biddingPlayer);
									if (pl != null)
									{
								        pl.TimerFinished(() => {
								            // When the bar runs out, the kick button goes on the
								            // bidder's seat if human, otherwise on the host's.
								            var plPos = !Game.curGame.biddingPlayer.isHuman() ? Game.curGame.hostPlayer : Game.curGame.biddingPlayer;
                                            PlrUIInfoObj(plPos).kickBtn.gameObject.SetActive(true);
                                        });
                                    }
							    }
		    			    										
							    if (queBidMsg != null)
							    {
			    			    	CleanupExistingQueueVariables();
			    			    	Game.curGame.isExecQueuedMsg = true;

			    			    	// The matched message is removed so it cannot be applied
			    			    	// twice, and its bid and blind flag are copied onto the
			    			    	// bidding player.
			    			    	Game.curGame.queueBids.Remove(queBidMsg);
			    			    	
			        			    Game.curGame.biddingPlayer.bidCurRound.bidNum = queBidMsg.bid;	
			                        Game.curGame.biddingPlayer.bidCurRound.isBidBlind = queBidMsg.isBlindBid;
			    			    	
			    			    	nextState = Game.State.MakingBidAnimation;
							    }
							    else
							    {
                                    //this is called when player in myturn is removed from players list but still game continues
                                    if (curState != prevState)
                                    {
                                        HideQuickSetupMode();
                                    }
                                }
							}		    			
		    			}
				    break;	
				case Game.State.MakeLocalBid:
							// Auto-play hands the local bid to the computer bid logic, as it does the local move.
							if (LCDebugSetup.autoPlayGame)
							{
								nextState = Game.State.MakeAIBid;
								return;
							}
							if (curState != prevState)
							{
		    			    	AlertBid.Show(this);
		    			    	
								HideQuickSetupMode();							
							
								VibrateIfOnlineDevice();							
							}
							else
							{
					    		var queBidMsg = ValidInterBid();
								
								if (queBidMsg != null)
								{
			    		    		SwitchToLocalGameDueToError(curState.ToString(), "Bids Setup");
								}
							}
				    break;	
				case Game.State.MakeAIBid:
		    			// Used for AI bidders on the host and for the local bidder in auto-play;
		    			// computer bids are never blind.
		    			Game.curGame.biddingPlayer.bidCurRound.isBidBlind = false;
	                        Game.curGame.biddingPlayer.bidCurRound.bidNum = LCAIBid.ProposedBid(Game.curGame.biddingPlayer, LCAIBid.BidConfidenceLevel.AVERAGE);

	    					nextState = Game.State.MakingBidAnimation;   
			
    			    break;								
				case Game.State.MakingBidAnimation:
							// On entry the bid bubble shows, the acting device sends the bid, and
							// bidCount grows so the next queued-bid lookup matches the next slot.
							if (curState != prevState)
							{
                                curInstance.ShowPlBidMsg(Game.curGame.biddingPlayer);
								
		    		    		if (Game.curGame.biddingPlayer == Game.curGame.localPlayer || 
		    		    			(Game.curGame.hostPlayer == Game.curGame.localPlayer && !Game.curGame.biddingPlayer.isHuman()))
		    		    		{
		    		    		    curMsgQueue = LCMultiMsging.SendBid();
		    		    		}
		    		    		
								Round.curRound.bidCount++;
								UpdateBidText();
		    			
								wtpcutState = 0;
								
								HideAllPlayersProgressBar();			
							}
							else
							{
								wtpcutState += Time.deltaTime;
							
								// Delay before the next bidder: 0.8 s normally, 0.1 s in
								// QUICK_SETUP, none in SUPER_SETUP. The bid send must then finish
								// before InterBid runs again.
								if (wtpcutState >= 0.8f || 
								    (wtpcutState >= 0.1f && Game.curGame.gameUIMode == CardsPlayMode.QUICK_SETUP) ||
								        Game.curGame.gameUIMode == CardsPlayMode.SUPER_SETUP)
								{
									ChooseNextBiddingPlayer();
									nextState = Game.State.ExecGeneric;
									postExecState = Game.State.InterBid;
								}
							}				    	
				    break;		    		    	
		   		case Game.State.NewMove:
		    			if (Trick.curTrick.curPlayer == Game.curGame.localPlayer)
		    			{
		    				Game.curGame.localPlayer.ChangeCardsColorToDeactivate();
		    			}
		    			
		    			// Played-card count decides the step. With 0 cards the leader set by
		    			// Trick.NewTrick moves; with fewer than all players the turn passes on;
		    			// with all played the trick is scored. Example with 4 players and 2 cards
		    			// down: the third player becomes curPlayer.
		    			int cardsCount = Trick.curTrick.playedCards.Count;
		    			
		    			if (cardsCount == 0)
		    			{
		    				nextState = Game.State.InterMove;
		    			}
		    			else if (cardsCount < Game.curGame.players.Count)
		    			{
		    				//next player
		    				Trick.curTrick.curPlayer = Trick.curTrick.curPlayer.NextPlayer();
		    				nextState = Game.State.InterMove;		    				
		    			}
		    			else if (cardsCount == Game.curGame.players.Count)
		    			{
		    				Trick.curTrick.EvaluateAndSaveWinner();
		    				
                		    // AI data is built after the winner is saved, so it reflects the
                		    // finished trick.
                		    LCAIPlrData.BuildAIDataTrickFinished();
		    				
		    			    //play trick finished anim
		    			    nextState = Game.State.TrickFinishedAnimation;
						}				
		    		    	
				    break;
		   		case Game.State.InterMove:
		    			// Works like InterBid for moves: a local turn with no queued card goes to
		    			// MakeLocalMove; the host plays AI turns; otherwise the page waits for a
		    			// queued card from another device.
		    			Game.curGame.CleanOldRoundCards();
	    			
						var queMove = ValidInterMoveCard();
	    			
		    			if (Trick.curTrick.curPlayer == thisGame.localPlayer && queMove == null)
		    			{
			    	        nextState = Game.State.MakeLocalMove;
		    			}
		    			else if (Game.curGame.hostPlayer == Game.curGame.localPlayer && !Trick.curTrick.curPlayer.isHuman()
		    						&& queMove == null)
		    			{
		    		        nextState = Game.State.MakeAIMove;
		    			}
		    			else
		    			{
	    	    	        if (curState != prevState)
	    	    	        {
		    			    	LCLog.Debug("MultiplayerWaitingMove: " + "Looking for: " + Trick.curTrick.curPlayer.identity 
										+ " Rounds: " + Game.curGame.rounds.Count + " Trick: " + Round.curRound.tricks.Count);
	    		    	        //wait for input from player
								LCPlayerProgress vipPl = ShowWaitingBar(Trick.curTrick.curPlayer);
								if (vipPl != null)
								{
							        vipPl.TimerFinished(() => {
							            var plr = !Trick.curTrick.curPlayer.isHuman() ? Game.curGame.hostPlayer : Trick.curTrick.curPlayer;
	
							            PlrUIInfoObj(plr).kickBtn.gameObject.SetActive(true);
	                                });
	                            }
		    		    	}
		    			    										
						    if (queMove != null)
						    {
		    			    	CleanupExistingQueueVariables();
		    			    	Game.curGame.isExecQueuedMsg = true;
		    			    	
		    			    	// The matched card message is removed before its card becomes the
		    			    	// move.
		    			    	Game.curGame.queueCards.Remove(queMove);
		    			    	
		    			        moveCard = queMove.card();
		    			    	
		                	    //move may still not able to finish
		    			    	nextState = Game.State.MakingMoveAnimation;		    			    	    								
							}
						    else
						    {
	                            //this is called when player in myturn is removed from players list but still game continues
								if (curState != prevState)
								{
									HideQuickSetupMode();	                            
								}
						    }
		    			}				
				    break;
		   		case Game.State.MakeLocalMove:
					        // Runs one frame: playable cards are computed and the rest dimmed, the
					        // turn hint shows during the first trick, then play waits in
					        // WaitingLocalMove for a drag.
					        if (Trick.curTrick.curPlayer == thisGame.localPlayer)
					        {
					            //just show playable cards
					            Trick.curTrick.curPlayer.playableCards = LCAIMove.BuildAndGetPlayableCards(Trick.curTrick.curPlayer);
					            
						    	Game.curGame.localPlayer.ChangeNonUsableCardVisibilityToDeactivate();
		    		    		
		    		    		//for testing
		    		    		if (LCDebugSetup.autoPlayGame)
		    		    		{
		    		    			nextState = Game.State.MakeAIMove;		    		    			
		    		    			return;
		    		    		}
		    		    	}
	
		    		    	if (Round.curRound.tricks.Count == 1)
							{
				                plrSystem.ShowMsgDef("Its your turn " + thisGame.localPlayer.name + "\n\nDrag a card forward to make your move");
				            }				            
		    		    	
		    		    	VibrateIfOnlineDevice();
		    		    	
		    		    	// LOCAL mode shows an endless bar; online, the timeout warning appears
		    		    	// only when more than one remote player is in the game.
		    		    	if (Game.gameMode == Game.GameMode.LOCAL)
		    		    	{
		    		    	    PlrUIInfoObj(Trick.curTrick.curPlayer).progressBar.ShowAndStart(LCPlayerProgress.PlProgBarStyle.UNLIMITED_ONEWAY);
		    		    	}
		    		    	else
		    		    	{
                                var pl = ShowWaitingBar(Trick.curTrick.curPlayer);
                                if (pl != null)
                                {
                                    pl.TimerFinished(() => {
                                        if (Game.gameMode != Game.GameMode.LOCAL && Game.curGame.remotePlayersCount() > 1)
                                        {
                                            VibrateIfOnlineDevice();
                                            plrSystem.ShowMsgDef("Play your turn or you might be removed from game");
                                        }
                                    });
                                }
		    		    	}		    		    	
		    		    	
		    		    	nextState = Game.State.WaitingLocalMove;
		    	    break;
				case Game.State.WaitingLocalMove:
		    			// Waits for the drag handlers, which set MakingMoveAnimation or
		    			// ReversingMoveAnimation; IsValidDragInputs accepts drags only in this
		    			// state. A queued card for this turn means a conflict, and the game
		    			// switches to local.
		    			if (curState != prevState)
		    			{
			    		    //wait for more animation if any
							HideQuickSetupMode();
		    			}						
					
						var queMoveCrd = ValidInterMoveCard();
						
					    if (queMoveCrd != null)
					    {
		    		    	SwitchToLocalGameDueToError(curState.ToString(), "Move Setup");
						}
						break;
				case Game.State.MakeAIMove:
		    		    // Used for AI turns on the host and for the local player in auto-play.
		    		    moveCard = Trick.curTrick.curPlayer.GetComputerMove();
		    		    
	                	//move may still not able to finish
		    		    nextState = Game.State.MakingMoveAnimation;
					break;		    	    
				case Game.State.MakingMoveAnimation:
						// On entry the move is committed to the trick, and the local player or the
						// host (for an AI card) sends it.
						if (curState != prevState)
						{
        					LCAudioEffects.Play(LCAudioEffects.EffectID.CARD_MOVE_1);
        					
		    		    	Trick.curTrick.curPlayer.MoveMadeFinal(moveCard);

				            if ((Game.curGame.hostPlayer == Game.curGame.localPlayer && !moveCard.playerRef.isHuman()) || 
				                    moveCard.playerRef == Game.curGame.localPlayer)
				            {
				                curMsgQueue = LCMultiMsging.SendMove(moveCard);
				            }
						
							HideAllPlayersProgressBar();
						}
							
                        if (moveCard != null)
                        {
    		            	// AnimMove returns true once the card has arrived; the send must still
    		            	// finish in ExecGeneric before the hand is realigned.
    		            	if (moveCard.AnimMove())
    		            	{
        		                // A trump played on a non-trump lead, not as the first card,
        		                // blinks first. Example: hearts led, spades trump, a spade played,
        		                // so the card flashes before ExecGeneric.
        		                if (Trick.curTrick.playedCards.Count > 1 && Trick.curTrick.playedCards[0].suit != Round.curRound.trump && moveCard.suit == Round.curRound.trump) {
                                    flashCard = moveCard;
                                    
                                    bufferState = Game.State.ExecGeneric;
                                    postExecState = Game.State.RealignPlayerPostMove;                                    
                                    
                                    nextState = Game.State.FlashCardAnimation;
                                    
                                    return;
    		                }
		                	    //move may still not able to finish
		    		        	nextState = Game.State.ExecGeneric;
	                            postExecState = Game.State.RealignPlayerPostMove;
    		            	}
                        }
                        else
                        {
							// A missing move card stops play: an error is logged, multiplayer
							// switches to local, and the state machine idles in None.
							LCAnalytics.ErrorEvnt(category, "MakMveAnm NlCrd", "MMAN" + Game.curGame.rounds.Count);
                            
                            if (Game.gameMode != Game.GameMode.LOCAL)
                            {
						     	SwitchToLocalGameDueToError(curState.ToString(), "MLP Tech Error #1");
                            }
                            
                            plrSystem.ShowMsgDef("Game play stopped due to rare technical error");  
                            nextState = Game.State.None;                          
                        }
				    break;
				case Game.State.FlashCardAnimation:
						// The blink coroutine starts on entry; on the next frame play moves to
						// bufferState while the blink runs on by itself.
						if (curState != prevState)
						{
                            if (bufferState == Game.State.WaitingRulerSelected) {    						
								StartCoroutine(BlinkCard(flashCard, BlinkType.MAGIC_2));		                            
                            } else {
                                StartCoroutine(BlinkCard(flashCard, BlinkType.MAGIC_1));		                            
                            }
		    			}
		    			else
		    			{
		    			    nextState = bufferState;
		    			}
				    break;				    
		    	case Game.State.ReversingMoveAnimation:
		    			// Animates the rejected card back into the hand, then waits again for a
		    			// local drag.
		    			if (moveCard.AnimDistribute(false))
		    			{
                            nextState = Game.State.WaitingLocalMove;
						}
				    break;				
				case Game.State.ExitNow:
			    	// Errors while leaving the room or clearing game data are logged, so the
			    	// landing page is still shown.
			    	try
			    	{
			    		if (Game.curGame != null)
			    		{
			    		    //also leave room
			    		   	LCMultiplayer.ClearAndLeave(PlayerLeaveMethod.BySelf, true);
			    		    
			    			//gameplay logical clean up
			    			Game.curGame.ClearData(GameScreenClearType.Full);
			    		}
			    	}							
			    	catch(Exception ex)
			    	{
			    		LCAnalytics.Exception(ex, category, "StateExitNow");
			    	}
			    	
	                HideQuickSetupMode();
		    	    LCAppMain.ShowLandingPage();

		    	    nextState = Game.State.None;
			    break;		
				default:
		    	        break;
		    	}
	}
	
	//localplayers chance - valid or not
	private MLPCard ValidInterMoveCard()
	{
		// Outside LOCAL mode, returns the first queued card played by the current trick player for
		// the current round and trick counts.
		if (Game.gameMode == Game.GameMode.LOCAL)
		{
	        return null;
		}
		else
		{
			var queCrdList = Game.curGame.queueCards;
			return queCrdList.Find( x => (x.card() != null && x.card().playerRef == Trick.curTrick.curPlayer && 
				x.round == Game.curGame.rounds.Count && x.trick == Round.curRound.tricks.Count) );		
		}		
	}
	
	//localplayers chance - valid or not
	private MLPTrump ValidInterTrump()
	{
		// Returns the first queued trump whose round equals the current round count; LOCAL mode
		// always returns null.
		if (Game.gameMode == Game.GameMode.LOCAL)
		{
	        return null;
		}
		else
		{
			var queTrmpList = Game.curGame.queueTrumpSelection;
			return queTrmpList.Find( x => (x.round == Game.curGame.rounds.Count) );		
		}		
	}
	
	//localplayers chance - valid or not
	private MLPBid ValidInterBid()
	{
		// A queued bid must match round count, bidding player index, bid count and deck index, so
		// a bid for an earlier deal of the same round is not picked up.
		if (Game.gameMode == Game.GameMode.LOCAL)
		{
	        return null;
		}
		else
		{
			var queBidList = Game.curGame.queueBids;
			return queBidList.Find( x => (x.round == Game.curGame.rounds.Count && x.playerIndex == Game.curGame.biddingPlayer.index && 
				x.bidCount == Round.curRound.bidCount && x.deckIndex == Game.curGame.deckUniversalIndex) );		
		}		
	}
	
	/// <summary>
	/// Hides the kick button on each player's seat, when a game with players exists.
	/// </summary>
	public void HideAllKickBtns()
	{
		if (Game.curGame != null && Game.curGame.players != null)
		{
			foreach(Player pl in Game.curGame.players)
			{
				PlrUIInfoObj(pl).kickBtn.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Returns play to NORMAL mode and hides the gameSoFar overlay; states call this on entry when
	/// they start waiting for a player.
	/// </summary>
	public static void HideQuickSetupMode()
	{
		if (curInstance != null && Game.curGame != null && Game.curGame.gameUIMode != CardsPlayMode.NORMAL)
		{
		    Game.curGame.gameUIMode = CardsPlayMode.NORMAL;
		    
		    LCLog.Debug("HideQuickSetupMode()");
		    curInstance.gameSoFar.SetActive(false);		    					
		}		
	}	
	
	/// <summary>
	/// Only this page's reference to the queue is dropped, together with the queued-message flag.
	/// </summary>
	private void CleanupExistingQueueVariables() {
		if (Game.curGame != null)
		{
	        Game.curGame.isExecQueuedMsg = false;
		}

	    curMsgQueue = null;
	}
	
	//for systemic error or internet down
	public void SwitchToLocalGameDueToError(string source, string displayMsg)
	{	    	
		// In LOCAL mode this only logs. Otherwise it shows why the game disconnected, leaves the
		// room, drops queue state, refreshes names and shows the kicked alert. It does not change
		// nextState.
		string category = "SwitchLocal";
			    	
	    //set to normal
		mlpConnecting.HideMsg();	        	 
		if (Game.gameMode == Game.GameMode.LOCAL)
		{
			LCAnalytics.Event(GamePage.category, category, "AlrdLocl");
		}
		else
		{
	       	LCLog.Debug("SwitchToLocalGameDueToError(): " + source);
	       	
			if (CardApp.haveInternet())
			{
			    plrSystem.ShowMsgDef("Multiplayer game has been disconnected due to an error");
			}
			else
			{
				plrSystem.ShowMsgDef("Multiplayer game has been disconnected due to internet rechability");
			}
		
			//start fresh & local mode
			LCMultiplayer.ClearAndLeave(PlayerLeaveMethod.BySelf, true);
		
			//clear old mess
			CleanupExistingQueueVariables();
		
			//fix player names
			UpdatePlayerNamesDisplay();
		
			//prompt user
			AlertKicked.Show(this, displayMsg, source); 
		}	        	    		    				
	}
	
	/// <summary>
	/// Moves the turn on, skipping players whose bid is 0, with at most five more hops. Example:
	/// bidder in seat 1, seat 2 passed, seat 3 bid 17, so seat 3 bids next.
	/// </summary>
	public void ChooseNextBiddingPlayer() {
	    Player nxt = Game.curGame.biddingPlayer.NextPlayer();
	    
		for(int cnt = 0; cnt <= 4; cnt++)
		{	
			if (nxt.bidCurRound.bidNum == 0)
			{
				nxt = nxt.NextPlayer();
			}
			else
			{
				break;
			}
		}
		
		Game.curGame.biddingPlayer = nxt;
	}

    /// <summary>
    /// The previous game's data is cleared with the NewRound clear type before Game.NewGame
    /// replaces it.
    /// </summary>
    private void CreateNewGame() {
        if (thisGame != null) {
            thisGame.ClearData(GameScreenClearType.NewRound);
        }
        thisGame = Game.NewGame();
    }

	/// <summary>
	/// Creates card objects. The host shuffles them unless the deck came from a received message,
	/// then sends the deck: the ruler-selection deck in round one when HIGH_A must pick the first
	/// master, else the new-round deck. Logical dealing follows on every device.
	/// </summary>
	void CreateAndSetupCards() {
		LCLog.Debug("CreateAndSetupCards(): Start");

	    //create cards
	    CreateCards();

		if (Game.curGame.hostPlayer == Game.curGame.localPlayer)
		{
			LCLog.Debug("CreateAndSetupCards(): Host Process");

			//sort cards if not coming from somewhere else
			if (!Game.curGame.isExecQueuedMsg)
			{
				SortCards();
			}

		    //send deck through msg whether created localy or queued
		    if (Game.curGame.rounds.Count == 1)
		    {
				if (Round.curRound.master == null && (Game.novaSystem.dealerMaster.firstRndMstr == NovaEnums.FirstMaster.HIGH_A))
				{
					curMsgQueue = LCMultiMsging.SendDeckRulerSelection(Game.curGame.rounds.Count);
				}
				else
				{
					curMsgQueue = LCMultiMsging.SendDeckNewRound(Game.curGame.rounds.Count);
				}
		    }
		    else
		    {
				curMsgQueue = LCMultiMsging.SendDeckNewRound(Game.curGame.rounds.Count);		    
		    }		    
		}
		
	    DistributeCardsToPlayersLogical();
	    
		PrintAllPlayersAndCards();				
	}
	
	/// <summary>
	/// Builds teams before players.
	/// </summary>
	void CreatePlayersAndTeams() {
		LCLog.Debug ("CreatePlayers()");

		Team.CreateTeams ();
		Player.CreatePlayers ();			
	}	
	
    /// <summary>
    /// Clears the deal with the ReDeal type and restarts dealing from InterDeck.
    /// </summary>
    private void ReSetupDeck() {
        Game.curGame.ClearData(GameScreenClearType.ReDeal);
                                
        nextState = Game.State.InterDeck;
    }
	
	//loop takes care of extra scenarios as well
	public LCPlayerProgress ShowWaitingBar(Player player)
	{
		// Returns the started bar, or null when there is no player or the seat has no bar; callers
		// check for null before adding a timer callback.
		if (player != null)
		{
			var plUIObj = PlrUIInfoObj(player);
			if (plUIObj.progressBar != null)
			{
			    plUIObj.progressBar.ShowAndStart();
			    return plUIObj.progressBar;
			}
		}
		
		return null;
	}
	
	//hide all one time
	public void HideAllPlayersProgressBar()
	{
        // Hides kick buttons as well as the four seat bars, so a new wait starts from a clean seat
        // display.
        LCLog.Debug(">> HideAllPlayersProgressBar()");
	    
	    HideAllKickBtns();
	    
	    plr1.progressBar.HideAndDeactivate();
	    plr2.progressBar.HideAndDeactivate();
	    plr3.progressBar.HideAndDeactivate();
	    plr4.progressBar.HideAndDeactivate();
	}	
	
	public static PlrInfoDisplay PlrUIInfoObj(Player plr)
	{
		// Maps uiPosition 0 to 3 onto the four seats; a null player, no page, or any other
		// position gives null.
		if (curInstance == null || plr == null)
		{
			return null;
		}
		else
		{
			switch(plr.uiPosition)
			{
				case 0: return curInstance.plr1;
				case 1: return curInstance.plr2;
				case 2: return curInstance.plr3;
				case 3: return curInstance.plr4;
			}	
		}
		
		return null;
    }    

	public void UpdatePlayerNamesDisplay()
	{
		// Does nothing before the first round. The local player's name, id and Facebook id are
		// refreshed from login, then each seat gets the name and picture of the player at its
		// absolute UI position; any exception is logged.
		if (Game.curGame == null || Game.curGame.rounds.Count == 0)
		{
			return;
		}
		    try
		    {
    		    //validate local player for later use
    		    if (LCPlayerAuth.plID() != null)
    		    {
				    if (thisGame != null && thisGame.localPlayer != null)
				    {		            
					    thisGame.localPlayer.name = LCPlayerAuth.plName();
					    thisGame.localPlayer.playID = LCPlayerAuth.plID();
					    thisGame.localPlayer.facebookID = BrateDorUtils.faceUserID;
				    }
		        }
		        
    			Player plr1 = thisGame.playerAtAbsoluteUIPosition(0);
    			this.plr1.txtName.text = plr1.name;
				this.plr1.LoadProfilePicture(plr1.facebookID);
    			
    			Player plr2 = thisGame.playerAtAbsoluteUIPosition(1);
    			this.plr2.txtName.text = plr2.name;
				this.plr2.LoadProfilePicture(plr2.facebookID);
    			
    			Player plr3 = thisGame.playerAtAbsoluteUIPosition(2);
    			this.plr3.txtName.text = plr3.name;
				this.plr3.LoadProfilePicture(plr3.facebookID);
    			
    			Player plr4 = thisGame.playerAtAbsoluteUIPosition(3);
    			this.plr4.txtName.text = plr4.name;
				this.plr4.LoadProfilePicture(plr4.facebookID);
			}
			catch(Exception ex)
			{
		        LCAnalytics.Exception(ex, category, "UpdatePlrDis");
			}
			
	}
		
	private void ShowMsgSendingConnectMsgIfNotVisible()
	{
		// Runs only while the message box is hidden and the state has lasted over 3 seconds; the
		// 60-second switch to local sits inside the same check. Example: at 5 s online,
		// "Connecting....." is shown.
		try
		{
            if (!mlpConnecting.msgBox.gameObject.activeSelf && stateTime > mlpWaitTimeConnec)
            {
				if (stateTime > 60f)
				{
					SwitchToLocalGameDueToError(curState.ToString(), "Send data timeout #" + (int)postExecState);
				}
				else
				{
					string category = "Connecting";
					string prefix = CardApp.haveInternet() ? "" : " (No Internet) "; 
					mlpConnecting.ShowMsgDef(category + prefix + ".....");
				}
            }        
        }
        catch(Exception ex)
        {
            LCAnalytics.Exception(ex, "MlPConnecMsg");
        }
	}
		
	private bool IsValidDragInputs(Card cardScript, bool isDragStrating)
	{
		// The first four failures (null, inactive, no owner, card not in owner's hand) are logged;
		// the rest quietly reject the drag.
		if (cardScript == null)
		{
	        LCAnalytics.ErrorEvnt(category, "DragCard Null");
            return false;
		}
		
		if (!cardScript.gameObject.activeSelf)
		{
	        LCAnalytics.ErrorEvnt(category, "DragCard Inactive");
            return false;
		}

		if (cardScript.playerRef == null)
		{
	        LCAnalytics.ErrorEvnt(category, "DragCard NoPlayer");
            return false;
		}

		if (!cardScript.playerRef.cards.Contains(cardScript))
		{
			if (isDragStrating)
			{
		        LCAnalytics.ErrorEvnt(category, "DragCard NoScrpt Start");
			}
			else
			{
		        LCAnalytics.ErrorEvnt(category, "DragCard NoScrpt NoStart");
			}
		    return false;
		}

		if (curState != Game.State.WaitingLocalMove)
		{
		    return false;
		}

		// A drag start needs no drag in progress; later drag events need a drag that has already
		// begun.
		if (isDragStrating)
		{
		    if (dragState != DragState.NONE)
		    {
		        return false;
		    }
		    
		    if (dragCard != null)
		    {
		        return false;
		    }
		}
		else
		{
		    if (dragState == DragState.NONE)
		    {
		        return false;
		    }
		    
		    if (dragCard == null)
		    {
		        return false;
		    }
		}

		// Only the local player's own cards, on the local player's turn, can be dragged.
		if (cardScript.playerRef != thisGame.localPlayer || Trick.curTrick.curPlayer != thisGame.localPlayer)
		{
		    return false;
		}

	    return true;
 	}
	
	void CreateCards() {
		LCLog.Debug ("CreateCards()");
			    
	    // A null deck means a locally built deck, whose number advances deckUniversalIndex; a
	    // received deck keeps the index it came with.
	    MLPDeck moveIndexes = Game.curGame.curMLPDeck;
		
		//setup trick number 
		if (moveIndexes == null)
		{
			Game.curGame.deckUniversalIndex++;
		}		

		// Creates stpTotalCards hidden cards under the hand panel, each with its own BeginDrag,
		// Drag and EndDrag entries.
		for (int i = 0; i < Game.curGame.stpTotalCards; i++) {
			GameObject cardGameObj = Instantiate(cardPrefab, Vector3.zero, Quaternion.identity) as GameObject;

			cardGameObj.transform.SetParent(cardsContainerPanel, false);
			
			Card cardScriptObj = cardGameObj.GetComponent<Card>();            

            cardScriptObj.gameObject.SetActive(false);

			EventTrigger eTrigger = cardGameObj.GetComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			
			entry.eventID = EventTriggerType.BeginDrag;
			// cardScriptObj is declared inside the loop, so each listener refers to its own card.
			entry.callback.AddListener( ( data ) => { 
				if (IsValidDragInputs(cardScriptObj, true))
				{
	                LCLog.Debug ("Drag() - DragCardSelected - " + cardScriptObj.suit + "-" + cardScriptObj.imgVal);
	                
	                dragCard = cardScriptObj;
	                
		            int colCrdPos = dragCard.playerRef.cards.IndexOf(dragCard);            
		            LCLog.Debug ("Drag Start: Index: " + colCrdPos);
	                
	                dragState = DragState.BEGIN;
				}
	        });
			
			eTrigger.triggers.Add (entry);			

			entry = new EventTrigger.Entry();	        
	        entry.eventID = EventTriggerType.Drag;
	        entry.callback.AddListener( ( data ) => {
		        if (IsValidDragInputs(cardScriptObj, false) && ( data != null )) {
		            //drag card
		            cardGameObj.transform.localPosition = new Vector3(Input.mousePosition.x * 1200 / Screen.width - 600, Input.mousePosition.y * 800 / Screen.height - 400, 0);
	                dragState = DragState.DRAGGING;
		        }
			} );

			eTrigger.triggers.Add(entry);

			entry = new EventTrigger.Entry();	        	        
	        entry.eventID = EventTriggerType.EndDrag;
	        entry.callback.AddListener( ( data ) => {
		        // Ending only acts after at least one Drag event has set DRAGGING.
		        if (IsValidDragInputs(cardScriptObj, false) && ( data != null ) && dragState == DragState.DRAGGING ) {
		            bool haveMoveOffset = cardScriptObj.ShouldCurrentPositionMakeMove();
			        LCLog.Debug ("haveMoveOffset: " + haveMoveOffset);
			
                    // moveCard is set before validity is known, so ReversingMoveAnimation has the
                    // card to send back.
                    moveCard = dragCard;
                    
			        if (haveMoveOffset)
			        {
			            LCLog.Debug ("Drag() - End: Make Move");				
						if (dragCard.playerRef.IsValidHumanMove(dragCard))
						{
		        		    nextState = Game.State.MakingMoveAnimation;                
						}
						else
						{					
							//Display why this is not the right card
							if (Trick.curTrick.playedCards.Count == 0)
							{
							    if (Game.gameType == GameType.SPADES) {
							        plrSystem.ShowMsgDef("You can't start with Spades since its not broken");
							    } else {
							        plrSystem.ShowMsgDef("You can't start with this suit");
							    }
							}
							else if (Trick.curTrick.playedCards[0].suit == moveCard.suit)
							{
					            plrSystem.ShowMsgDef("You need to play higher than played card of same suit since you can");
							}
							else
							{
					            plrSystem.ShowMsgDef("You can't play this card as per game rules");							    							    
							}			      
							LCLog.Debug ("Drag() - End: Reverse - Card not valid for trick");
		        		    nextState = Game.State.ReversingMoveAnimation;
						}
                    }
                    else
                    {
            			LCLog.Debug ("Drag() - End: Reverse");
		        	    nextState = Game.State.ReversingMoveAnimation;
		            }
		            
		            // Both the play path and the reverse path end the drag here, allowing the next
		            // BeginDrag.
		            dragCard = null;
		            dragState = DragState.NONE;
		        }
			});
			
			eTrigger.triggers.Add(entry);		

			//if we picked the movementIndex after shuffle we need to show that card
			//but if this was pushed by someone else then assign the card 
			if (moveIndexes == null)
			{
				// A new deck gives the card at position i value i; a received deck supplies the
				// value at position i.
				cardScriptObj.LoadCardDataAndGraphics(i);
			}
			else
			{
	            int gVal = moveIndexes.cards[i];
				cardScriptObj.LoadCardDataAndGraphics(gVal);
			}
		}
	    
	    // Point totals are evaluated after every card has its value.
	    Game.curGame.EvaluateTotalPointsInCards();
	}
	
	void SortCards() {
		LCLog.Debug ("SortCards()");

		// Swaps two randomly chosen positions SortCount times; Random.Range with ints excludes the
		// upper bound, and a pair may be the same position.
		int count = Round.curRound.cards.Count;
				
		for (int i = 0; i < SortCount; i++) {
			int ix 			= UnityEngine.Random.Range (0, count);
			int iy 			= UnityEngine.Random.Range (0, count);			
			
			Card cardx 		= Round.curRound.cards[ix];
			Card cardy 		= Round.curRound.cards [iy];
			
			Round.curRound.cards[ix]	= cardy;			
			Round.curRound.cards [iy]	= cardx;
		}				
	}
	
	void DistributeCardsToPlayersLogical() {			
		LCLog.Debug ("DistributeCardsToPlayersLogical()");

		// Dealing starts with the master when known, otherwise with the player after the dealer.
		Player curPl = Round.curRound.master == null ? Round.curRound.dealer.NextPlayer() : Round.curRound.master;
						        
        int noHukumFoundCount = 0;
		//initial default distribution
		for (int i = 0; i < Game.curGame.stpTotalCards; i++) 
		{		    
            Card cardScript = Round.curRound.cards[i];
            curPl.cards.Add(cardScript);
			// HIGH_A first-round dealing: each card goes to the current player, and an ace given
			// to anyone but the dealer moves dealing to the next player; after the third such ace
			// no further switch happens.
			if (Round.curRound.master == null && Game.novaSystem.dealerMaster.firstRndMstr == NovaEnums.FirstMaster.HIGH_A) {
			    if (cardScript.imgVal == 1 && curPl != Round.curRound.dealer) {
			        ++noHukumFoundCount;
			        if (noHukumFoundCount < 4) {
			            curPl = curPl.NextPlayer();
			        }
			    }
			} else {
				// Otherwise hands are dealt in contiguous blocks of cards.Count / players.Count.
				// Example: 32 cards and 4 players give blocks of 8, so after i = 7 dealing moves
				// to the next player.
				if ((i + 1) % (Round.curRound.cards.Count / Game.curGame.players.Count) == 0)
			    {
			        curPl = curPl.NextPlayer();
			    }		        
			}
		}
	}
	
	//return won card if this distribution found one
	Card DistributeCardsToPlayersTrumpSelectionUI() {
        // Steps the ace-deal animation over distCardsTemp in order, stopping at a card not ready
        // to start the next one or at an ace still in flight. A finished ace becomes the winner; a
        // finished non-ace leaves the list.
        LCLog.Debug ("DistributeCardsToPlayersTrumpSelectionUI(): " + Round.curRound.distCardsTemp.Count);
	    Card wonCard = null;
	    
		foreach(Card crd in Round.curRound.distCardsTemp)
		{
		   	if (crd.AnimTrumpSelectionG2())
		   	{
		        LCLog.Debug ("DistributeCardsToPlayersTrumpSelectionUI(): Finishing");
                
                if (crd.imgVal == 1)
                {
                    wonCard = crd;
                }
                else
                {
                    // The break right after Remove is needed, since continuing the foreach over a
                    // changed list would throw.
                    Round.curRound.distCardsTemp.Remove(crd);
                }
                break;
                
   		   	}
			else
			{
				if (crd.imgVal == 1)
				{
			        LCLog.Debug ("DistributeCardsToPlayersTrumpSelectionUI(): break1");
					break;
				}						
				
				if (!crd.ShouldStartMovingNextCardInAnimTrumpSelectionG2Cycle())
				{
			        LCLog.Debug ("DistributeCardsToPlayersTrumpSelectionUI(): break2");
					break;
				}
			}
       	}

	    if (wonCard != null)
	    {
            // Once the ace lands, the list is released and its owner becomes master.
            Round.curRound.distCardsTemp.Clear();
            Round.curRound.distCardsTemp = null;
	        Round.curRound.master = wonCard.playerRef;
	    }
	    
		// The deal sound plays when nothing is playing and the head of the list belongs to the
		// player after the dealer.
		if (!LCAudioEffects.IsAudioEffectPlaying() && wonCard == null && Round.curRound.distCardsTemp != null
				&& Round.curRound.distCardsTemp.Count > 0 && Round.curRound.distCardsTemp[0].playerRef == Round.curRound.dealer.NextPlayer())
		{		
            LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_PLAYCARD_1);
		}		
		
		return wonCard;
	}

	void DistributeCardsToPlayersUI() {
		int completedCount = 0;
		 
		//do not go beyond endLoc for initial distribution
		//this is done to relieve tough math in complex games
		int endLoc = DeckUtils.MaxCardsIndexForDistInCurrentCycle();
		
		for (int i = 0; i < endLoc; i++) 
		{
            Card crd = Round.curRound.distCardsTemp[i];
            
		   	if (crd.AnimDistributeG2(true))
		   	{
		   		completedCount++;
		   	}

			if (!crd.ShouldStartMovingNextCardInAnimDistributeG2Cycle())
			{
				break;
			}
    	}
				
		if (!LCAudioEffects.IsAudioEffectPlaying())
		{
			// The deal sound restarts when no card has finished yet, or when more than 5 are still
			// moving.
			if (completedCount == 0 || endLoc - completedCount > 5 )
			{                                 
                LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_PLAYCARD_1);
			}
	    }
		
		//finished dist now show points card
		if (completedCount == endLoc)
		{			
            for (int i = 0; i < endLoc; i++) 
			{
				// Index 0 is used on every pass because each Remove shifts the list. Example:
				// endLoc 5 on a 32-card list leaves 27.
				Card crdAlter = Round.curRound.distCardsTemp[0];//performance opt adjusted to 0
				crdAlter.distributeStepRound = 0;
					
	    		Round.curRound.distCardsTemp.Remove(crdAlter);
	    	}
	    	
	    	if (Game.gameType == GameType.HOKM)
	    	{
	    	    // Once only rndImpStopCards cards have been dealt, dealing pauses for trump
	    	    // selection (HOKM) or bidding (TWENTY_NINE); the rest are dealt afterwards.
	    	    if (Round.curRound.distCardsTemp.Count == (Round.curRound.cards.Count - Game.novaSystem.rndImpStopCards))
	    		{
					Round.curRound.trumpPlayer = Round.curRound.master;
	    
	    		    nextState = Game.State.InterTrump;
	    		}
	    	}
	    	else if (Game.gameType == GameType.TWENTY_NINE) {
	    	    Debug.Log("Game is 29 > TempCount " + Round.curRound.distCardsTemp.Count);
	    	    Debug.Log("Game is 29 > Total Cards " + Round.curRound.cards.Count);
	    	    Debug.Log("Game is 29 > StopLoc " + Game.novaSystem.rndImpStopCards);
	    	    
	    	    if (Round.curRound.distCardsTemp.Count == (Round.curRound.cards.Count - Game.novaSystem.rndImpStopCards)) {
                    nextState = Game.State.NewBid;
	    	    }
	    	}

            //empty list to save memory
        	if (Round.curRound.distCardsTemp.Count == 0)
        	{
        		Round.curRound.distCardsTemp = null;
	    	    
				if (Game.novaSystem.bidding.bidDefines != NovaBid.BidDefination.NA)
				{
	    			if (!Round.curRound.isBiddingComplete())
	    			{
						bufferState = Game.State.NewBid;
	    			}
	    			else
	    			{
						bufferState = Game.State.NewTrick;		    				
	    			}
	    			nextState = Game.State.Realign;
				}
				else
				{
					bufferState = Game.State.NewTrick;					
					nextState = Game.State.Realign;
				}
			}
		}
	}

	public void RealignCardsForPlayersLogical() {
		// Seat indices 0 to 3 are sorted, so exactly four players are assumed.
		for (int i = 0; i < 4; i++) {
		    RealignCardsForPlayerLogical(i);
		}
	}
	
	public void RealignCardsForPlayerLogical(int plIndex) {
		
		Player plr = Game.curGame.players[plIndex];

		// Clockwise play sorts by posVal from high to low; the other direction sorts low to high.
		if (Game.playDirection == NovaEnums.PlayDirn.WITH_CLOCK) {
		    plr.cards.Sort ((x, y) => y.posVal.CompareTo(x.posVal));
		} else {
		    plr.cards.Sort ((x, y) => x.posVal.CompareTo (y.posVal));
		}
	}
	
	/// <summary>
	/// Steps every hand's animation each frame and moves to bufferState once all four report done.
	/// </summary>
	public void RealignCardsForPlayersUI() {
		int completedCount = 0;

        //actual work to realign cards on UI
		for (int i = 0; i < 4; i++) {
		    if (RealignCardsForPlayersUI(i)) {
		        ++completedCount;
		    }
		}
		
		if (completedCount == 4) {
		    LCLog.Debug("RealignCardsForPlayersUI() : Finished");
		    nextState = bufferState;
		}
	}
	
	/// <summary>
	/// Steps each card of one hand and returns true only when every card has arrived; an empty hand
	/// returns true.
	/// </summary>
	public bool RealignCardsForPlayersUI(int plIndex) {
    		int plIndexCards = 0;
    		Player plr = Game.curGame.players[plIndex];
	    	for(int j = 0; j < plr.cards.Count; j++) {	    					    			
		    	Card crd = plr.cards[j];
		    	if (crd.AnimDistribute(true))
		    	{
		    		plIndexCards++;
		    	}
       		}		
	    	
	    	if (plIndexCards == plr.cards.Count) {
                return true;
	    	}
	    return false;
	}	
	
	/// <summary>
	/// The Lerp factor grows with elapsed time; once it reaches 1 the position equals the target
	/// exactly, so the loop ends within about a second. Rotation is not part of the stop check.
	/// </summary>
	IEnumerator MoveCardToPosition(Card card, Vector3 newPosition, Quaternion newRotation)
	{
		GameObject obj = card.gameObject;
		
		float timeSinceStarted = 0f;
		while (true)
		{
			timeSinceStarted += Time.deltaTime;
		    obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, newPosition, timeSinceStarted);
		    obj.transform.localRotation = Quaternion.Lerp(obj.transform.localRotation, newRotation, timeSinceStarted);

		    // If the object has arrived, stop the coroutine
		    if (obj.transform.localPosition == newPosition)
		    {
		        yield break;
		    }
		    
		    // Otherwise, continue next frame
		    yield return null;
		}
	}
	
	IEnumerator SetupCardImage(int i) {
        WWW www = new WWW("file://");
        yield return www;

        Renderer renderer = GetComponent<Renderer>();
        renderer.material.mainTexture = www.texture;
    }
	    
	/// <summary>
	/// Besides logging each hand, this sets every card's playerRef to the player holding it; it
	/// runs after logical dealing, so ownership checks in drags work on the new hands.
	/// </summary>
	public void PrintAllPlayersAndCards() {
		string part = string.Empty;

		for(int i = 0; i < Game.curGame.players.Count; i++) {
			Player plr = Game.curGame.players[i];
			
			part += "\n " + plr.logName;						
			
			for(int j = 0; j < plr.cards.Count; j++) {
				Card crd 	= plr.cards[j];
				crd.playerRef = plr;
				
				part += " " + crd.suit + "-" + crd.gameVal;				
			}
		}		

		LCLog.Debug ("PrintAllPlayersAndCards() - " + part);
	}

    /// <summary>
    /// Linear search of the round's cards by GameObject; a miss logs an event and returns null.
    /// </summary>
    Card CardForGameObject(GameObject cardGameObj) {
		for (int i = 0; i < Round.curRound.cards.Count; i++) {
			Card crdTmp = Round.curRound.cards [i];
			if (crdTmp.gameObject == cardGameObj) {
			    return crdTmp;
			}           
		}
		
		LCAnalytics.Event("CardForGameObject", "Not Found", Round.curRound.cards.Count);
		return null; //indicate error down below
	}	
	
	public void actHome()
	{                                         
        // Opens the new-game popup unless it is already showing.
        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);

		if (AlertNewGame.curInstance == null)
	    {
	    	AlertNewGame.Show(this);	    	
	    }		
	}

	public void actSettings()
	{
        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);
        
		AlertSettings.Show(this, cardsContainerPanel.parent);				
	}
	
	public void actTrump()
	{                    
        // Shows a placeholder until the round has a trump, then names the trump suit.
        string msg = "Trump colour will be displayed here";
        if (Round.curRound != null && Round.curRound.trump != Suit.Color.None) {
            msg = "Trump color is " + Round.curRound.trump;
        }
        
        plrSystem.ShowMsgDef(msg);
	}
	
	public void actCards()
	{                    
        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);       
         
		AlertRoundMoves.Show(this, cardsContainerPanel.parent);		
	}
	
	public void actChat()
	{                    
        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);

		AlertChat.Show(this);
	}
	
	public void actHelp()
	{               
        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);

        AlertRules.Show(this);
	}	

	public void actShare()
	{
		LCMicroAnalytics.LogShare("GamePage");

        LCAudioEffects.Play(LCAudioEffects.EffectID.CLIP_BUTTON_1);

        LandingPage.PerformShare();
	}	
	
	/// <summary>
	/// Builds "Round N", plus " | total" when the variant sets a round target, then one team total
	/// per line position for games other than CALL_BREAK. Count is never negative, so the fallback
	/// text appears only when no game or rounds list exists.
	/// </summary>
	private void UpdateScoreText()
	{
		if (Game.curGame != null && Game.curGame.rounds != null && Game.curGame.rounds.Count >= 0)
		{
			string str = "Round " + Game.curGame.rounds.Count;
			if (Game.novaSystem.curVariant.curGameObjRounds > 0)
			{
			    str += " | " + Game.novaSystem.curVariant.curGameObjRounds;
			}
			
			try 
			{
			if (Game.curGame.rounds.Count > 0 && Game.gameType != GameType.CALL_BREAK) {
            	//total scores
	            for(int j = 0; j < Game.curGame.teams.Count; j++) {
	            	// Team totals follow seat order: the team of the player at UI position j fills
	            	// slot j, joined by " | ".
	            	Player plr = Game.curGame.playerAtAbsoluteUIPosition(j);
		            if (j == 0)
		            {
		            	str += "\n";
		            }
		            else
		            {
		                str += " | ";
		            }
					str += RndStatsUtils.AllRoundsTotalPointsWonString(plr.team);
	            }
            }
            }
            catch (Exception e)
            {
		    	LCAnalytics.Exception(e, category, "ScoreTxt");
            }
            
	        scoreText.text = str;
		}
		else
		{
	        scoreText.text = "Score\n-";
		}
	}
	
	void UpdateBidText() {
	    // Shows each seat's bid text once a round exists, otherwise "-" on all four seats.
	    if (Game.curGame != null && Game.curGame.rounds != null 
					&& (Game.curGame.players.Count > 0 && Game.curGame.rounds.Count > 0)) {
	    	plr1.txtBid.text = thisGame.playerAtAbsoluteUIPosition(0).bidText();
	    	plr2.txtBid.text = thisGame.playerAtAbsoluteUIPosition(1).bidText();
	    	plr3.txtBid.text = thisGame.playerAtAbsoluteUIPosition(2).bidText();
	    	plr4.txtBid.text = thisGame.playerAtAbsoluteUIPosition(3).bidText();
	    } else {
	        plr1.txtBid.text = "-";
	        plr2.txtBid.text = "-";
	        plr3.txtBid.text = "-";
	        plr4.txtBid.text = "-";
	    }	    
	}
	
	public void PlayerStateCorrectionsBecauseOfPlayersChanges()
	{
		// After players change, bars and kick buttons are hidden, a solo player is told the game
		// can go on alone, and names are refreshed.
		HideAllPlayersProgressBar();			
	
	    LCLog.Debug("PlayerStateCorrectionsBecauseOfPlayersChanges(): Start");
	    
	    if (LCMultiplayer.playersCount() <= 1) {
			plrSystem.ShowMsgDef("You are the only player in this game now. \n\nOther players might still join this table meanwhile you can still continue this game");
	    }
	
		curInstance.UpdatePlayerNamesDisplay();
	}
	
	private bool CheckCardValidityForBlink(Card cardScript)
	{
		// A card can blink only when it is active, has an Image, and has both flash effect
		// objects; missing parts other than the card are logged.
		if (cardScript == null)
		{
			return false;
		}
		if (cardScript.gameObject == null)
		{
			return false;
		}
		if (!cardScript.gameObject.activeSelf)
		{
			return false;
		}
		
		Image img = flashCard.GetComponent<Image>();
		if (img == null)
		{
	        LCAnalytics.ErrorEvnt(category, "BlinkCard CardImgNA");
			return false;
		}

		if (cardScript.flashEffect1 == null)
		{
	        LCAnalytics.ErrorEvnt(category, "BlinkCard Flash1NA");
			return false;
		}
		
		if (cardScript.flashEffect2 == null)
		{
	        LCAnalytics.ErrorEvnt(category, "BlinkCard Flash2NA");
			return false;
		}
		
		return true;
	}
	
    enum BlinkType {ALPHA, MAGIC_1, MAGIC_2};
    /// <summary>
    /// Checks the card, turns on the flash effect for MAGIC_1 or MAGIC_2, and loops until
    /// accumulated time passes flashMaxDuration. ALPHA instead toggles grey and white every
    /// flashSpeed.
    /// </summary>
    private IEnumerator BlinkCard(Card flashCard, BlinkType blnkType)
	{
        LCLog.Debug ("Blink Card(): Start");
        
        if (!CheckCardValidityForBlink(flashCard))
        {
	        yield break;
        }        
        
		float curDuration = 0;
		bool flashState = true;

        LCLog.Debug ("Blink Card(): " + blnkType);
		if (blnkType == BlinkType.MAGIC_1)
		{
		    flashCard.flashEffect1.gameObject.SetActive(true);
		}
		else if (blnkType == BlinkType.MAGIC_2)
		{
		    flashCard.flashEffect2.gameObject.SetActive(true);
		}

        Image img = flashCard.GetComponent<Image>();

		while(true)
		{		    
		    //override state specific
		    if (blnkType == BlinkType.ALPHA)
		    {
				if (flashState)
				{
					if (blnkType == BlinkType.ALPHA)
					{
					    img.color = new Color(0.4f, 0.4f, 0.4f, 1f);
					}
				}
				else
				{
					if (blnkType == BlinkType.ALPHA)
					{
					    img.color = new Color(1f, 1f, 1f, 1f);
					}
				}			    
				
		        yield return new WaitForSeconds(flashSpeed);
		    }
		    else
		    {
		        yield return new WaitForSeconds(.1f);		        
		    }
		    
			// Adds one frame's Time.deltaTime per pass of the wait loop.
			curDuration += Time.deltaTime;
			if (curDuration > flashMaxDuration)
			{
				if (blnkType == BlinkType.ALPHA)
				{
				    img.color = new Color(1f, 1f, 1f, 1f);
				}
				
		        LCLog.Debug ("Blink Card(): End");
		        break;
			}
			flashState = !flashState;
		}

		// The card is checked again because it may have been deactivated during the blink.
		if (!CheckCardValidityForBlink(flashCard))
		{
	        yield break;
		}

		if (blnkType == BlinkType.MAGIC_1)
		{
		    flashCard.flashEffect1.gameObject.SetActive(false);
		}
		else if (blnkType == BlinkType.MAGIC_2)
		{
		    flashCard.flashEffect2.gameObject.SetActive(false);
		}

        yield return null;
	}
	
	/// <summary>
	/// Shows a blank card back in place of a trump.
	/// </summary>
	private void HideTrumpIcon() {
	    trumpIcon.sprite = Resources.Load<Sprite>("CardsBack/cardback_blank"); 
	}
	
	private void UpdateTrumpIcon() {
        // Shows the trump sprite only when a round exists and has a trump, otherwise the blank
        // icon.
        if (Round.curRound != null && Round.curRound.trump != Suit.Color.None)
        {
    	    trumpIcon.sprite = TrumpSprite();
        } else {
	        HideTrumpIcon();
        }
	}
	
    private Sprite TrumpSprite()
    {
		// The sprite path comes from the trump suit, so a round with a trump must exist.
		string ext = Suit.MediumImagePath(Round.curRound.trump);
    	return Resources.Load<Sprite>(ext);
    }
	
	private void ApplyBaseTheme(MonoBehaviour sender)
	{
	    imgBG.color = Color.white;
		LThemeBuilder.LoadStreamingAssetJPG(sender, imgBG, LThemeBuilder.ThemeResourceContainer.game_screen, LThemeBuilder.ThemeStreamingImg.game_bg);

	    foreach(Button header in headerBtns)
	    {
	        header.transform.GetChild(0).GetComponent<Image>().sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.game_header_btn_bg);
	    }
	    btnHome.transform.GetChild(1).GetComponent<Image>().sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.icon_home);
	    btnCards.transform.GetChild(1).GetComponent<Image>().sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.icon_cards);
	    btnChat.transform.GetChild(1).GetComponent<Image>().sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.icon_chat);
	    btnSetting.transform.GetChild(1).GetComponent<Image>().sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.icon_setting);
	    btnHelp.transform.GetChild(1).GetComponent<Image>().sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.icon_help1);

	    scoreDisplay.sprite = LThemeBuilder.ThImageSprite(LThemeBuilder.ThemeImgName.game_stat_bg);

        plr1.ApplyTheme();
        plr2.ApplyTheme();
        plr3.ApplyTheme();
        plr4.ApplyTheme();
	}
	
	//should be called only when game page is loaded
	private void ApplyCardsTheme()
	{
        // Clears Card.imgBack before re-theming the round's cards and any played cards.
        Card.imgBack = null;
        
        //quit if we are not on game page
        if (Game.curGame == null || Round.curRound == null) return;
        
	    //cards const pile
	    if (Round.curRound.cards != null) {
	        foreach(Card crd in Round.curRound.cards)
	        {
	            crd.ApplyTheme();
	        }
	    }

	    //check if they are still waiting on tricks
	    if (Round.curRound.playedCards != null) {
	        foreach(Card crd in Round.curRound.playedCards)
	        {
	            crd.ApplyTheme();
	        }
	    }
	}
	
	public static void ThemeChangedBase(MonoBehaviour sender)
	{
	    if (curInstance != null || sender == null)
	    {
    	    curInstance.ApplyBaseTheme(sender);
    	    // Unused assets are released after re-theming so the old theme's sprites can be freed.
    	    Resources.UnloadUnusedAssets();
	    }
	}
	
	public static void ThemeChangedCards()
	{
	    if (curInstance != null)
	    {
	        // Re-themes the cards only while this page exists, then releases unused assets.
	        curInstance.ApplyCardsTheme();
            Resources.UnloadUnusedAssets();
	    }
	}
	
	private void AnimateNewRound()
	{
		if (scoreDisplay != null)
		{
			Animator anim = scoreDisplay.GetComponent<Animator>();
			// Resets the score display animation at the start of each round.
			anim.SetTrigger("Default");
		}
	}
	
	//can be called at end of each round or even by other players
	public void ShowRoundSummary(bool isIntermediateReview)
	{
		// false gives the end-of-round view; true is passed for an intermediate review.
		AlertRoundOver.Show(this, isIntermediateReview);
	}
	
	//in circular games string might be required
	public void ShowPlBidMsg(Player pl)
	{
	    // A positive bid reads "I Bid N"; a zero bid reads "Pass" when zero-pass is allowed,
	    // otherwise Nil or Blind Nil; CALL_BREAK always shows "I Call N", even for 0.
	    int bidNum = pl.bidCurRound.bidNum;
	    
	    string msg = bidNum > 0 ? "I Bid " + bidNum : null;
	    if (msg == null)
	    {
    		if (Game.novaSystem.bidding.isZeroPassAvailable) {
			    msg = "Pass";
    		} else {
                msg = pl.bidCurRound.isBidBlind ? "I Bid Blind Nil" : "I Bid Nil";
    		}
	    }
	    
	    if (Game.gameType == GameType.CALL_BREAK)
	    {
	        msg = "I Call " + bidNum;
	    }
	    
		PlrUIInfoObj(pl).ShowMsgDef(msg, PlrMsging.ChatMsgDuration.LOW);
	}
	
/*************************
Feature Testing
*************************/
	public void actFeatureTester()
	{
		FeatureTester.Show(this);
	}
	
	public void actAdminTester()
	{
		AdminTester.Show(this);
	}
	
	private static void VibrateIfOnlineDevice()
	{
		// Vibration is used only outside LOCAL mode.
		if (Game.gameMode != Game.GameMode.LOCAL)
		{
				VibrateDevice();
		}
	}
	
	private static void VibrateDevice()
	{
		try{
			//verify vibration state
			if (LCStorage.vibrateState != 0) {
			    Handheld.Vibrate();
			} 					
		}					
		catch(Exception ex)
		{
			LCAnalytics.Exception(ex, category, "Vibrate");
		}			
	}
}
