/*
 * Drives one wild animal. Awake picks its type from the GameObject name and starts a clip. Then,
 * while the game is in Play, each Update moves the animal, sometimes switches it between walking
 * and running at random, chases and bites the player when it is aggressive, and on death grants
 * XP, counts the kill and schedules removal. ChangeState maps a state and type pair to an
 * animation clip. Player distances are compared as squared values, so Awake squares distToFollow
 * and distToAttack once. OnTriggerEnter turns the animal back at borders and can kill it outright.
 */
using UnityEngine;

public class BotController : MonoBehaviour {
	/// <summary>
	/// Set in Awake from the object name; if the name matches none of the listed names, the
	/// inspector value is kept.
	/// </summary>
	public int botType;
	/// <summary>
	/// State codes kept in state; ChangeState only plays a clip for these four values.
	/// </summary>
	private const int AIDLE 	= 0;
	private const int ARUN 		= 1;
	private const int AWALK 	= 2;
	private const int AATTACK	= 7;

	/// <summary>
	/// Type codes; FOX and BEAR are also used as offsets into the kill counters (FOX - 6 = 1, BEAR
	/// - 6 = 4).
	/// </summary>
	private const int RAT 		= 1;
	private const int RABBIT 	= 2;
	private const int ALCATRAZ 	= 3;
	private const int STAG 		= 4;
	private const int MAGPIE 	= 5;
	private const int RAVEN 	= 6;
	private const int FOX 		= 7;
	private const int BOAR 		= 8;
	private const int WOLF 		= 9;
	private const int BEAR 		= 10;

	/// <summary>
	/// Entered as plain distances in the inspector but squared in Awake, so any runtime change must
	/// assign a squared value.
	/// </summary>
	public float distToFollow;
	public float distToAttack;
	/// <summary>
	/// Base movement speed: speedAnimal, or a quarter of it near the player; walking moves 3 times
	/// and running 5 times this per second.
	/// </summary>
	private float runSpeed;
	public float speedAnimal;	
	private float turnSpeed;

	public float healthCurrent;
	public float healthMax;
	public bool agressive;

	public int state;

	/// <summary>
	/// 4800 * 3 = 14400 squared units, so an Animal is destroyed beyond about 120 units of
	/// horizontal distance.
	/// </summary>
	private const int DISTTODESTROYSQR = 4800 * 3;
	/// <summary>
	/// Seconds a corpse stays before it is destroyed.
	/// </summary>
	private const float DEADTIMER = 30;

	/// <summary>
	/// Once true, Update only counts dedtimer down; it is never cleared here.
	/// </summary>
	private bool isded;

	public GameObject head;
	/// <summary>
	/// Flips both facing and travel direction, so the animal still closes on the player while
	/// turned away.
	/// </summary>
	public bool moveback;

	private Animation anim;

	private bool rt;
	private GameManager gm;
	private Vector3 tv;
	private Quaternion tq;
	private bool fly;

	private float sqrDistToPlayer;
	private float sqrDistToPlayerXZ;

	/// <summary>
	/// When true, the distance-based despawn is skipped.
	/// </summary>
	public bool iNeed;
	/// <summary>
	/// Chooses currentBigEnemies instead of currentEnemies when the kill is counted.
	/// </summary>
	public bool isBig;

	private Transform trPlayer;
	private Transform trThis;

	private PlayerController plc;
	private int roll;

	/// <summary>
	/// Attack cooldown in seconds; a bite is checked only when it has run down to 0 or below.
	/// </summary>
	private float timeAttack = 0;
	private float dedtimer;

	void Awake() {
		gm	 	= GameManager.Instance;
		trPlayer = gm.PL.transform;
		trThis 	= transform;
		plc 	= PlayerController.Instance;
		
		dedtimer = DEADTIMER;

		healthCurrent = healthMax;
		// Squared once here to match the sqrMagnitude comparisons in Update; for example, a follow
		// distance of 10 becomes 100.
		distToFollow *= distToFollow;
		distToAttack *= distToAttack;	
		
		// Instantiate appends "(Clone)" to names, so both forms are matched; the Big variants
		// share the type and differ only through isBig.
		if (name == "BotRat" || name == "BotRat(Clone)") {
						botType = RAT;
				} else if (name == "BotRabbit" || name == "BotRabbit(Clone)") {
						botType = RABBIT;
				} else if (name == "BotAlcatraz" || name == "BotAlcatraz(Clone)") {
						botType = ALCATRAZ;
				} else if (name == "BotStag" || name == "BotStag(Clone)" || name == "BigBotStag" || name == "BigBotStag(Clone)") {
						botType = STAG;
				} else if (name == "BotRaven" || name == "BotRaven(Clone)") {
						botType = RAVEN;
				} else if (name == "BotMagpie" || name == "BotMagpie(Clone)") {
						botType = MAGPIE;
				} else if (name == "BotFox" || name == "BotFox(Clone)" || name == "BigBotFox" || name == "BigBotFox(Clone)") {
						botType = FOX;
				} else if (name == "BotBoar" || name == "BotBoar(Clone)" || name == "BigBotBoar" || name == "BigBotBoar(Clone)") {
						botType = BOAR;
				} else if (name == "BotBear" || name == "BotBear(Clone)" || name == "BigBotBear" || name == "BigBotBear(Clone)") {
						botType = BEAR;
				} else if (name == "BotWolf" || name == "BotWolf(Clone)" || name == "BigBotWolf" || name == "BigBotWolf(Clone)") {
						botType = WOLF;
				}
				
		anim = GetComponent<Animation>();

		// Starting clip; types with no branch, such as RAT, ALCATRAZ, MAGPIE and RAVEN, start with
		// no clip here.
		if(botType == STAG) {
				anim.Play("walk");
		}
		
		else if(botType == RABBIT) {
				anim.Play("run");		
		}

		else if(botType == FOX) {
				anim.Play("run");		
		}

		else if(botType == BOAR) {
				anim.Play("walk");		
		}

		else if(botType == WOLF) {
				anim.Play("walk");		
		}

		else if(botType == BEAR) {
				anim.Play("walk");		
		}
	}

	void OnEnable() {
		// Re-enabling a pooled or reused animal resets it to walking. Unity runs Awake before the
		// first OnEnable, so anim is already set.
		state = AWALK;
		
		if(botType == STAG) {
				anim.Play("walk");
		}
		
		else if(botType == RABBIT) {
				anim.Play("run");		
		}

		else if(botType == FOX) {
				anim.Play("run");		
		}

		else if(botType == BOAR) {
				anim.Play("walk");		
		}

		else if(botType == WOLF) {
				anim.Play("walk");		
		}

		else if(botType == BEAR) {
				anim.Play("walk");		
		}

	}

	/// <summary>
	/// Stores the new state and plays that type's clip; types without a branch change state
	/// silently.
	/// </summary>
	void ChangeState(int a) {
		
		state = a;
		
		if(state == AIDLE) {
			if(botType == STAG) {
				anim.Play("idle1");
			}
			
			else if(botType == RABBIT) {
				anim.Play("idle1");		
			}

			else if(botType == FOX) {
				anim.Play("idle1");		
			}

			else if(botType == BOAR) {
				anim.Play("idle");		
			}

			else if(botType == WOLF) {
				anim.Play("idleLookAround");		
			}

			else if(botType == BEAR) {
				anim.Play("idle4Legs");		
			}
		}
		
		else if(state == ARUN) {
			if(botType == STAG) {
				anim.Play("run");
			}
			
			else if(botType == RABBIT) {
				anim.Play("run");		
			}

			else if(botType == FOX) {
				anim.Play("run");		
			}

			else if(botType == BOAR) {
				anim.Play("run");		
			}

			else if(botType == WOLF) {
				anim.Play("run");		
			}

			else if(botType == BEAR) {
				anim.Play("run");		
			}
		}
		
		else if(state == AWALK) {
			if(botType == STAG) {
				anim.Play("walk");
			}
			
			else if(botType == RABBIT) {
				anim.Play("hop");		
			}

			else if(botType == FOX) {
				anim.Play("walk");		
			}

			else if(botType == BOAR) {
				anim.Play("walk");		
			}

			else if(botType == WOLF) {
				anim.Play("walk");		
			}

			else if(botType == BEAR) {
				anim.Play("walk");		
			}
		}
		
		else if(state == AATTACK) {
			if(botType == STAG) {
				anim.Play("hornAttack2");
			}
			
			else if(botType == RABBIT) {
				// RABBIT has no attack clip and keeps hopping.
				anim.Play("hop");		
			}

			else if(botType == FOX) {
				anim.Play("bite");		
			}

			else if(botType == BOAR) {
				anim.Play("attack1");		
			}

			else if(botType == WOLF) {
				anim.Play("standBite");		
			}

			else if(botType == BEAR) {
				anim.Play("4LegsBiteAttack");		
			}
		}
	}
	
	void Update() {
		// All behaviour, including the death countdown, pauses outside the Play state.
		if (gm.gameState == GameManager.GameState.Play) {
			if (!isded) {
					if(healthCurrent > 0) {
							// Any damage makes the animal aggressive for good, unless a BotBorder
							// trigger later resets healthMax.
							if(healthCurrent < healthMax) {
									agressive = true;
							}

							if(state == ARUN) {
									// Only yaw is kept, so the animal stays upright whatever its
									// rotation was.
									transform.rotation = Quaternion.Euler(0, 
									                                      transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime,
									                                      0);
									                                      
									if(!moveback) {
										transform.position += transform.forward * runSpeed * 5 * Time.deltaTime;
									}
									
									else {
										transform.position -= transform.forward * runSpeed * 5 * Time.deltaTime;
									}
							}
							
							else if (state == AWALK) {
									transform.rotation = Quaternion.Euler(0, 
									                                      transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime,
									                                      0);
									                                      
									if(!moveback) {
										transform.position += transform.forward * runSpeed  * 3 * Time.deltaTime;
									}
									
									else {
										transform.position -= transform.forward * runSpeed * 3 * Time.deltaTime;
									}
							}

							// Every 12th frame draws 1 to 79: 1 switches to running, 2 to walking,
							// so each switch has a 1 in 79 chance per check.
							if(Time.frameCount%12 == 0) {
									roll = UnityEngine.Random.Range(1,80);
			                        
			                        if(roll == 1) {
			                            ChangeState(ARUN);
			                        }
			                        
			                        else if(roll == 2) {
			                            ChangeState(AWALK);
			                        }
							}

							if(gameObject.CompareTag("Animal")) {
									sqrDistToPlayer   = (trThis.position - trPlayer.position).sqrMagnitude;
									// Horizontal distance only, so height differences never stop
									// the despawn below.
									sqrDistToPlayerXZ = (new Vector3(trThis.position.x, 0, trThis.position.z) -
									         new Vector3(trPlayer.position.x, 0, trPlayer.position.z)).sqrMagnitude;

									if(sqrDistToPlayerXZ > DISTTODESTROYSQR && !iNeed) {
											Destroy(gameObject);
									}

									if(sqrDistToPlayer < distToFollow) {
											// Chase and attack only when the animal is within 1.6
											// units of the player's height, which keeps it from
											// attacking across levels.
											if(Mathf.Abs(trThis.position.y - trPlayer.position.y) < 1.6f && agressive) {
													runSpeed = speedAnimal;
													
													transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
													// Faces the player, then strips pitch and roll; with
													// moveback it turns 180 degrees, since in that case
													// movement runs backwards.
													transform.rotation = Quaternion.LookRotation(
													                     gm.PL.transform.position - transform.position, 
													                     Vector3.up);
													tq = transform.rotation;
												
													if(!moveback) {
															transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y, 0);
													} else {
															transform.rotation = Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
													}

													// Squared compare: 0.75 of distToAttack squared
													// means within about 0.87 of the attack distance.
													if(sqrDistToPlayer < distToAttack * 0.75f) {
															ChangeState(AATTACK);
													}

													if(timeAttack <= 0) {
														roll = 0;
                            		
		                            					if(roll == 0) {
		                                					// The bite is measured from the head object, so it
		                                					// needs the head inside the attack distance, not
		                                					// just the body.
		                                					if((head.transform.position - trPlayer.position).sqrMagnitude < distToAttack) {
		                                						plc.healthCurrent -= 3;
											                    gm.timeToAds     = 0;
											                    gm.timeFromDamage = 10;   
											                    
											                    // A 1 in 100 chance per landed bite triggers the
											                    // ally death.
											                    if(UnityEngine.Random.Range(0,100) == 1) {
											                       
											                        if(GameObject.FindGameObjectWithTag("ally") != null) {
											                                   gm.allyDeath.SetActive(true);
											                        }

																	FindObjectOfType<AllayManager>().allyDies();
											                    }
		                                					 
		                                					// Flashes the red overlay; see FadeRed.StartFade.
		                                					GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();

				                                			// ALCATRAZ, RAT and RABBIT play no bite sound.
				                                			if (botType == ALCATRAZ) {
				                                			}
				                                			
				                                			else if (botType == STAG) {
				                                					plc.SoundPlay("soundSnakeAttack");
				                                			}
				                                			
				                                			else if (botType == MAGPIE) {
				                                					plc.SoundPlay("soundBird2");
				                                			}
				                                			
				                                			else if (botType == RAVEN) {
				                                					plc.SoundPlay("soundBirdRavenOk");
				                                			}
				                                			
				                                			else if (botType == FOX) {
				                                					plc.SoundPlay("soundFoxAttack");
				                                			}
				                                			
				                                			else if (botType == BOAR) {
				                                					plc.SoundPlay("soundBoarAttack");
				                                			}
				                                			
				                                			else if (botType == WOLF) {
				                                					plc.SoundPlay("soundWolfAttack");
				                                			}
				                                			
				                                			else if (botType == BEAR) {
				                                					Debug.Log("enterSOUND");
				                                					plc.SoundPlay("soundBearAttack");
				                                			}
				                                			
				                                			ChangeState(AATTACK);
		                                					}
		                            					}

		                            					// Squared compare: beyond about 1.41 times the
		                            					// attack distance it goes back to running.
		                            					if (sqrDistToPlayer > distToAttack * 2) {
		                                					ChangeState(ARUN);
		                             					}

		                            					// Resets the cooldown so the next bite check is 1.5
		                            					// seconds later.
		                            					timeAttack = 1.5f;
													}
		                            
		                            				else {
		                                				timeAttack -= Time.deltaTime;
		                            				}
		                            
		                            				if (sqrDistToPlayer < distToAttack * 0.75f) {
		                                					// Slows to a quarter speed when close so it does not
		                                					// overrun the player.
		                                					runSpeed = speedAnimal / 4;
		                            				}
		                            				
		                            				else {
		                                				runSpeed = speedAnimal;
		                            				}
											}
											
											else {
													// Out of height range or not aggressive: it keeps
													// moving at full speed but does not turn toward the
													// player.
													runSpeed = speedAnimal;
											}
	                    			} 
	                    
	                    			else {
	                       				runSpeed = speedAnimal;
	              					}
							} 
	            
							else if (gameObject.CompareTag("food")) {
									// Food uses full 3D distance; 3000 * 3 = 9000 squared, about
									// 95 units.
									sqrDistToPlayer = (trThis.position - trPlayer.position).sqrMagnitude;
	                    
									if (sqrDistToPlayer > 3000*3 && !iNeed) {
											Destroy(gameObject);
									}
	                    
									runSpeed = speedAnimal;
							}
					} 
            
					else {
							// Objects tagged "Comp" never enter the death path.
							if (gameObject.CompareTag("Comp")) {
									return;
							}

							isded = true;
							// Freezes physics and turns the collider to a trigger so the corpse
							// neither falls nor blocks the player.
							GetComponent<Rigidbody>().isKinematic = true;
							GetComponent<Rigidbody>().useGravity = false;
							GetComponent<CapsuleCollider>().enabled = false;
							GetComponent<BoxCollider>().isTrigger = true;

							AdsControl.Instance.CountEnemy();
					
							// Rewards per type: FOX 35 XP, STAG 40, BOAR 45, WOLF 50, BEAR 100.
							// Kill counter indices: WOLF 0, FOX 1, STAG 2, BOAR 3, BEAR 4.
							if(botType == FOX) {
									if(!isBig) {
											plc.currentEnemies[FOX - 6]++;
									}
							
									else {
											plc.currentBigEnemies[FOX - 6]++;
									}
							
									gm.playerInfo.XP += 35;
	                    			gm.playerInfo.xpCurrency += 35;
							
									anim.Play("death");
									plc.SoundPlay("soundFoxDie");
							}

							else if(botType == BOAR) {
									gm.playerInfo.XP += 45;
	                    			gm.playerInfo.xpCurrency += 45;
							
									if(!isBig) {
											plc.currentEnemies[3]++;
									}
							
									else {
											plc.currentBigEnemies[3]++;
									}

									anim.Play("death");
									plc.SoundPlay("soundBoarDie");
							}

							else if(botType == STAG) {
									if(!isBig) {
											plc.currentEnemies[2]++;
									}
							
									else {
											plc.currentBigEnemies[2]++;
									}

									gm.playerInfo.XP += 40;
	                    			gm.playerInfo.xpCurrency += 40;

									anim.Play("death");
									plc.SoundPlay("soundSnakeDie");
							}

							else if(botType == WOLF) {
									if(!isBig) {
											plc.currentEnemies[0]++;
									}
							
									else {
											plc.currentBigEnemies[0]++;
									}
							
									gm.playerInfo.XP += 50;
	                    			gm.playerInfo.xpCurrency += 50;

									anim.Play("death");
									plc.SoundPlay("soundWolfDie");
							}

							else if(botType == BEAR) {
									if(!isBig) {
											plc.currentEnemies[BEAR - 6]++;
									}
							
									else {
											plc.currentBigEnemies[BEAR - 6]++;
									}
							
									gm.playerInfo.XP += 100;
	                    			gm.playerInfo.xpCurrency += 100;

									anim.Play("4LegsDeath");
									plc.SoundPlay("soundBearDie");
							}
					}
			} 
		
			else {
            	// Counts down from 30, or from 3 after a DeadForAnimal trigger, then destroys the
            	// object.
            	dedtimer -= Time.deltaTime;
            
            	if (dedtimer < 0) {
                	Destroy(gameObject);
            	}
        	}
		}
	}

	void OnTriggerEnter(Collider col) {
		// At a border the animal turns around, and matching healthMax to current health clears
		// both the injury check and aggression.
		if (!gameObject.CompareTag("food")) {
			if (col.gameObject.CompareTag("BotBorder")) {
				tq 					= transform.rotation;
				transform.rotation 	= Quaternion.Euler(0, tq.eulerAngles.y + 180, 0);
				healthMax 			= healthCurrent;
				agressive 			= false;
			}
		}
		
		// Skips the reward path: isded is set before health reaches 0, so the animal is just
		// destroyed after 3 seconds.
		if (col.gameObject.CompareTag("DeadForAnimal")) {
			isded 		= true;
			dedtimer 	= 3;
		}
	}
}
