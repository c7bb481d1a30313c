/*
 * Runs one frame of player input for the character whose no equals playerNo, and checks picked-up
 * objects against a fixed list of food names. PlayerControl first pins any carried character into
 * its local pose, then returns early in auto, blocked or game-over states. Otherwise it reads the
 * left stick into ax/ay and a second axis pair into ax2/ay2, then takes one of four branches:
 * vehicle (isMobile), straddling another character (isStraddle), zombie (type >= 50) or human. The
 * branches share speed, input and the Animator parameters, and move through MobileCC, cc, an agent
 * or the transform directly. isPickupFood reads pickupItemObj, which must be set before the call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Yandere
{
	public partial class Character : MonoBehaviour 
	{
		//プレイヤー操作
		void PlayerControl()
		{
			// Only the character whose no matches playerNo is driven by input; every other
			// instance returns here.
			if(no != playerNo)
				return;

			// isDakko holds an index or -1. The carried pose is rewritten every frame before any
			// of the early returns below, so it holds even while input is blocked; models 2 and
			// above use a different offset and rotation.
			if(isDakko != -1)
			{
				if(model >= 2)
				{
					Main.ch[isDakko].transform.localPosition = new Vector3(1.157f, -0.08f, 0.029f);
					Main.ch[isDakko].transform.localRotation = Quaternion.Euler(5.64f, -2.184f, 77.78f);
				}
				else
				Main.ch[isDakko].transform.localPosition = new Vector3(0.015f,-0.983f,0.231f);
			}

			// Auto mode, the wait, sleep, freeze and communicate states, and game over all stop
			// input handling; the carry pose has already been applied by then.
			if(Main.Auto) 
				return;

			if(wait || sleep || freeze || isCommunicate) 
				return;

			if(Main.isGameOver) 
				return;

			// The second pair depends on Main.axis: 0 reads right X and Y, 1 reads axis 3 and
			// right X, any other value reads axis 3 and right Y.
			ax = main.joystickLx();
			ay = main.joystickLy();
			if(Main.axis == 0)
			{
				ax2 = main.joystickRx();
				ay2 = main.joystickRy();
			}
			else if(Main.axis == 1)
			{
				ax2 = main.joystickAxis3();
				ay2 = main.joystickRx();
			}
			else
			{
				ax2 = main.joystickAxis3();
				ay2 = main.joystickRy();
			}

			// When the selected axis reads exactly zero and an on-screen right joystick exists,
			// its position is used instead.
			if(ax2 == 0 && main._joystickR)
				ax2 = main._joystickR.Position.x;
			if(ay2 == 0 && main._joystickR)
				ay2 = main._joystickR.Position.y;

            // While isSki is set, the stick values are stored in the fields but nothing else
            // happens this frame.
            if (isSki)
	            return;

			// Vehicle branch: the rider's walk and sit parameters are cleared, and Mobile is
			// steered and moved through MobileCC. mobileNo selects the kind, and each kind has its
			// own speed cap and wheel animation below.
			if(isMobile)
			{
				{
					anim.SetFloat("speed", 0);
					// Sit flags are cleared only for mobileNo below 3; for 3 and above they are
					// left as they are.
					if(mobileNo < 3)
					{
						anim.SetBool("SitDown", false);
						anim.SetBool("SitDown2", false);
						anim.SetBool("SitDown3", false);
					}
					anim.SetBool ("Crouch", false);

					// In VR (Main.vr == 1) only the sign of the right stick's X matters, so any
					// nonzero value yaws at the full cameraRotateSpeed per second.
					if(Main.vr == 1 && ax2 != 0)
					{
						if(ax2 > 0)
						Mobile.transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
						if(ax2 < 0)
						Mobile.transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
					}

	                if(ax != 0 || ay != 0)
	                {
						if(Main.vr == 1)
						{
							// In VR speed comes from forward stick only: ay = 0.5 gives 0.75 and
							// full forward gives 3. Sideways stick turns the vehicle only when it
							// outweighs the forward part.
							speed = ay * ay * 3;

							if(ay*ay < ax*ax)
							{
								if(ax > 0)
								Mobile.transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
								if(ax < 0)
								Mobile.transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
							}
						}
						else
						{
							if(!main.env1.Fps)
							{
								// Outside first-person view, the stick is mapped into camera space
								// and the vehicle eases toward that heading at a rate of 10 per
								// second. Kinds 0 and 1 roll by 20 × tilt, kind 6 by 30 × tilt,
								// and the rest stay level; for example ay = 1, ax = 0.5, r = 0
								// gives tilt = -0.5 and a roll of -10 degrees.
								input = cameraTransform.right * ax + cameraTransform.forward * ay;
								Quaternion character_direction = Quaternion.LookRotation(input);
								float r = main.joystickRx();
								float tilt = -ay * (ax + r);
								if(mobileNo <= 1)
									Mobile.transform.rotation = Quaternion.Lerp(Mobile.transform.rotation, Quaternion.Euler(0,character_direction.eulerAngles.y,20 * tilt), 10 * Time.deltaTime); 
								else if(mobileNo == 6)
									Mobile.transform.rotation = Quaternion.Lerp(Mobile.transform.rotation, Quaternion.Euler(0,character_direction.eulerAngles.y,30 * tilt), 10 * Time.deltaTime); 
								else
									Mobile.transform.rotation = Quaternion.Lerp(Mobile.transform.rotation, Quaternion.Euler(0,character_direction.eulerAngles.y,0), 10 * Time.deltaTime); 
							}
						}
	                }

					// Speed builds with stick magnitude and decays by 2 per second toward zero.
					// Full stick adds 4 per second for a net +2, so going from rest to a cap of 6
					// takes about three seconds. In VR this increment adds to the value just set
					// from ay.
					speed += (ax * ax + ay * ay) * Time.deltaTime * 4;

					if(speed > 0)
						speed -= Time.deltaTime * 2;
					if(speed < 0)
						speed += Time.deltaTime * 2;

					// Per-kind upper caps: 3.5 for kind 0, 4 for kind 4, 5 for kinds 1 and 2, and
					// 6 for kinds 3, 5, 6 and 7. Any other mobileNo is left uncapped.
					if(mobileNo == 0 && speed >= 3.5f) speed = 3.5f;
					if(mobileNo == 1 && speed >= 5f) speed = 5f;
					if(mobileNo == 2 && speed >= 5f) speed = 5f;
					if(mobileNo == 3 && speed >= 6f) speed = 6f;
					if(mobileNo == 4 && speed >= 4f) speed = 4f;
					if(mobileNo == 5 && speed >= 6f) speed = 6f;
					if(mobileNo == 6 && speed >= 6f) speed = 6f;
					if(mobileNo == 7 && speed >= 6f) speed = 6f;

					// In first-person view, holding back shrinks speed by a tenth every frame, so
					// it falls toward zero rather than reversing.
					if(main.env1.Fps && ay < 0)
						speed *= 0.9f;

					// For kind 2, MobileCC is placed at z = -210.3 whenever this character's z is
					// at or beyond -210, and at y = -0.514 whenever the character's height differs
					// from that value.
					if(mobileNo == 2)
					{
						if(transform.position.z >= -210)
						MobileCC.transform.position = new Vector3(MobileCC.transform.position.x,MobileCC.transform.position.y,-210.3f);
					}
					if(mobileNo == 2)
					{
						if(transform.position.y > -0.514f || transform.position.y < -0.514f)
						MobileCC.transform.position = new Vector3(MobileCC.transform.position.x, -0.514f, MobileCC.transform.position.z);
					}

					// Forward motion is twice speed per second along this character's forward
					// axis. Kinds 0, 1, 3, 5, 6 and 7 move here; kind 2 moves here only when the
					// character's z is below -210, and kind 4 moves in its own block.
					if(mobileNo <= 1 || (mobileNo == 2 && transform.position.z < -210))
	            		MobileCC.Move(transform.forward * 2 * speed * Time.deltaTime);
 					if(mobileNo == 3)
	            		MobileCC.Move(transform.forward * 2 * speed * Time.deltaTime);
 					if(mobileNo == 5)
	            		MobileCC.Move(transform.forward * 2 * speed * Time.deltaTime);
 					if(mobileNo == 6)
	            		MobileCC.Move(transform.forward * 2 * speed * Time.deltaTime);
 					if(mobileNo == 7)
	            		MobileCC.Move(transform.forward * 2 * speed * Time.deltaTime);
 
                    // Every kind except 2 and 4 gets a constant downward move of 1 unit per
                    // second; kind 2 is pinned in height above and kind 4 has its own vertical
                    // control.
                    if(mobileNo != 4 && mobileNo != 2)
                    	MobileCC.Move(-Vector3.up * Time.deltaTime * 1); 
					// Kind 4 has manual height: L sinks it at 3.5 per second, and R adds a rise of
					// 5 per second to its forward move. Any stick input adds another 1.1 per
					// second of lift and pitches it to 10 degrees when the squared stick length
					// exceeds 0.5, or 8 otherwise; pitch is first reset to 0 each frame.
					if(mobileNo == 4)
					{
						if(main.buttonLdown())
							MobileCC.Move(-Vector3.up * Time.deltaTime * 3.5f); 
						
						// bikeAngle grows by 3 per second and wraps at 360. Here it is the
						// per-frame rotation given to BikeZenrin and BikeKourin, so those parts
						// turn faster as it grows.
						bikeAngle += Time.deltaTime * 3;
						if(bikeAngle >= 360) bikeAngle -= 360;
						if(main.buttonRdown())
						MobileCC.Move((transform.forward * 2 * speed + Vector3.up * 5) * Time.deltaTime);
						else
						MobileCC.Move(transform.forward * 2 * speed * Time.deltaTime);

		            	BikeZenrin.transform.Rotate (new Vector3(0, 0, 1), bikeAngle);
						BikeKourin.transform.Rotate (new Vector3(1, 0, 0), bikeAngle);
						Mobile.transform.rotation = Quaternion.Euler(0, Mobile.transform.rotation.eulerAngles.y, Mobile.transform.rotation.eulerAngles.z);
						if(ay != 0|| ax !=0)
						{
							MobileCC.Move(1.1f*Vector3.up * Time.deltaTime); 
							if(ax * ax + ay * ay > 0.5f)
							Mobile.transform.rotation = Quaternion.Euler(10, Mobile.transform.rotation.eulerAngles.y, Mobile.transform.rotation.eulerAngles.z);
							else
							Mobile.transform.rotation = Quaternion.Euler(8, Mobile.transform.rotation.eulerAngles.y, Mobile.transform.rotation.eulerAngles.z);
						}
					}

					// Kinds 0 and 1 turn their wheels by 600 × speed degrees per second, for
					// example 2100 at the 3.5 cap. The kind 0 pedal turns only while the stick is
					// held.
					if(mobileNo <= 1)
					{
						bikeAngle += Time.deltaTime * speed;
						if(bikeAngle >= 360) bikeAngle -= 360;
		            	BikeZenrin.transform.Rotate (new Vector3(0, 0, 600 * speed * Time.deltaTime));
						BikeKourin.transform.Rotate (new Vector3(0, 0, 600 * speed * Time.deltaTime));
						if(mobileNo == 0)
						if(ax != 0 || ay != 0)
							BikePedal.transform.Rotate(new Vector3(0, 0, cameraRotateSpeed * speed * Time.deltaTime));
					}

					// Kind 6 turns its wheels about X instead of Z; kinds 3, 5 and 7 spin four
					// separate wheels at the same 600 × speed rate.
					if(mobileNo == 6)
					{
						bikeAngle += Time.deltaTime * speed;
						if(bikeAngle >= 360) bikeAngle -= 360;
		            	BikeZenrin.transform.Rotate (new Vector3(600 * speed * Time.deltaTime, 0, 0));
						BikeKourin.transform.Rotate (new Vector3(600 * speed * Time.deltaTime, 0, 0));
					}
					if(mobileNo == 3 || mobileNo == 5 || mobileNo == 7)
					{
						bikeAngle += Time.deltaTime * speed;
						if(bikeAngle >= 360) bikeAngle -= 360;
		            	CarZenrinL.transform.Rotate (new Vector3(600 * speed * Time.deltaTime, 0, 0));
						CarZenrinR.transform.Rotate (new Vector3(600 * speed * Time.deltaTime, 0, 0));
		            	CarKourinL.transform.Rotate (new Vector3(600 * speed * Time.deltaTime, 0, 0));
		            	CarKourinR.transform.Rotate (new Vector3(600 * speed * Time.deltaTime, 0, 0));
					}
				}
			}
			else if(isStraddle != -1)
			{
				{
					// Straddle branch: isStraddle holds an index. Speed is the squared stick
					// length × 3 (full stick gives 3). Both characters face the camera-relative
					// heading; the one at isStraddle plays its crouch walk at that speed while
					// this one holds Seiza.
					speed = (ax * ax + ay * ay) * 3;
					if(ax != 0 || ay != 0)
	                {
	                    input = cameraTransform.right * ax + cameraTransform.forward * ay;
	                    Quaternion character_direction = Quaternion.LookRotation(input);
		                transform.rotation = Quaternion.Euler(0,character_direction.eulerAngles.y,0);
		                Main.ch[isStraddle].transform.rotation = Quaternion.Euler(0,character_direction.eulerAngles.y,0);
		                Main.chcc[isStraddle].anim.SetBool("Crouch", true);
						Main.chcc[isStraddle].anim.SetFloat("speed", speed);
						Main.chcc[isStraddle].anim.SetFloat("AnimSpeed", 1);
						anim.CrossFade ("Seiza", 0);
						// When cc is enabled, the move also includes a full unit downward every
						// frame; when it is disabled, the transform is shifted directly.
						if(cc.enabled)
							cc.Move(transform.forward * speed * Time.deltaTime + Vector3.down);
						else
						{
		                	transform.position += transform.forward * speed * Time.deltaTime;
						}
	                }
	                else
	                {
						// With no stick input, the AnimSpeed at isStraddle is set to 0, which
						// freezes that animation in place.
						Main.chcc[isStraddle].anim.SetFloat("AnimSpeed", 0);
	                }
	            }
			}
			//ゾンビ
			else if(type >= 50)
			{
				// Zombie branch: Y opens the command window and returns, so the same press is not
				// also read as Cancel. While the window is open the prompt is redrawn each frame
				// and movement below still runs. Y, X, B and L each close the window and return
				// before any movement.
				if(!messageWindow && main.buttonY())
				{
					messageWindow = true;
					PanelImage.enabled = true;
					return;
				}
				else if(messageWindow)
				{
					if(Main.English)
					showActionText1("(Y)Cancel (X)Follow me \n(B)ByeBye (L)Dance");
					else
					showActionText1("(Y)キャンセル (X)ついてきて \n(B)ByeBye (L)踊る");

					if(main.buttonY())
					{
						messageWindow = false;
						PanelImage.enabled = false;
						return;
					}
					else if(main.buttonX())
					{
						messageWindow = false;
						PanelImage.enabled = false;
						anim.SetTrigger("ZomAttack");

						if(Main.English)
						showTalkText("Uuuuunnnngg"); 
						else
						showTalkText("がおー"); 

						// X makes every other zombie (type 50 or above) that has not exited and is
						// within 6 units take this player as zomMaster.
						for(int i=0; i < Main.ch.Count; i++)
						{
							if(i == playerNo)
							continue;
							if(Main.chcc[i].isExit == false && Main.chcc[i].type >= 50 && getDistance(i) <= 6)
							{
								Main.chcc[i].zomMaster = playerNo;
							}
						}
						return;
					}
					else if(main.buttonB())
					{
						messageWindow = false;
						PanelImage.enabled = false;
						anim.SetTrigger("ZomAttack");
						if(Main.English)
						showTalkText("Uuuuunnnngg"); 
						else
						showTalkText("がおー"); 

						// B sets zomMaster to -1 for nearby zombies whatever their current master,
						// and without checking isExit.
						for(int i=0; i < Main.ch.Count; i++)
						{
							if(i == playerNo)
							continue;
							if(getDistance(i) <= 6 && Main.chcc[i].type >= 50)
							{
								Main.chcc[i].zomMaster = -1;
							}
						}
						return;
					}
					else if(main.buttonL())
					{
						messageWindow = false;
						PanelImage.enabled = false;

						// L makes this character dance, then every other living, present zombie
						// within 6 units whose master is this player. The loop skips no, which
						// equals playerNo here because of the first check.
						main.dance(no);
						for(int i=0; i < Main.ch.Count; i++)
						{
							if(i == no)
							continue;
							if(Main.chcc[i].isExit == false && Main.chcc[i].isDead == false && Main.chcc[i].type >= 50 && Main.chcc[i].zomMaster == playerNo && getDistance(i) < 6)
							{
								main.dance(i);
							}
						}
						return;
					}
				}

				{
					// Sit and crouch flags are cleared and Zombie is set every frame. ZomWalk is
					// reset and turned back on below only when there is input and the character is
					// not crouching.
					isSitdown = false;
					anim.SetFloat("speed", 0);
					anim.SetBool("SitDown", false);
					anim.SetBool("SitDown2", false);
					anim.SetBool("SitDown3", false);
					anim.SetBool ("Crouch", false);
					anim.SetBool("Zombie", true);
					anim.SetBool ("ZomWalk", false);

					if(ax != 0 || ay != 0)
					{
						// Any stick input breaks dance and hug animations back to idle.
						if(isAnime("Dance")) anim.CrossFade("idle", 0);
						if(isAnime("Dance2")) anim.CrossFade("idle", 0);
						if(isAnime("Dance3")) anim.CrossFade("idle", 0);
						if(isAnime("Dance4")) anim.CrossFade("idle", 0);
						if(isAnime("Dance5")) anim.CrossFade("idle", 0);
						if(isAnime("Hug")) anim.CrossFade("idle", 0);
					}

					if(isCrouch)
						anim.SetBool("ZomCrawl", true);
					else
						anim.SetBool("ZomCrawl", false);

					if(Main.vr == 1 && ax2 != 0)
					{
						if(ax2 > 0)
						transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
						if(ax2 < 0)
						transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
					}

					// This value is replaced when the stick is held: in VR by forward stick × 3,
					// otherwise by squared length × 3.5, so full stick walks at 3.5 outside VR.
					speed = (ax*ax + ay*ay) * 3;
	                if(ax != 0 || ay != 0)
	                {
						if(!isCrouch)
							anim.SetBool("ZomWalk", true);

						if(Main.vr == 1)
						{
							speed = ay * ay * 3;

							if(ay*ay < ax*ax)
							{
								if(ax > 0)
								transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
								if(ax < 0)
								transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
							}
						}
						else 
						{
							speed = (ax*ax + ay*ay) * 3.5f;
							if(!main.env1.Fps)
							{
								input = cameraTransform.right * ax + cameraTransform.forward * ay;
								Quaternion character_direction = Quaternion.LookRotation(input);
								transform.rotation = Quaternion.Euler(0,character_direction.eulerAngles.y,0);
							}
							else
							{
								// In first-person view the right stick's X turns the body, while
								// the left stick only moves it.
								if(ax2 > 0)
								transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
								if(ax2 < 0)
								transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
							}
						}

						// In first-person view, pulling back walks backwards along forward at the
						// same speed instead of turning around.
						if(main.env1.Fps && ay<0)//後方移動
						{
							if(cc.enabled)
								cc.Move(transform.forward * -speed * Time.deltaTime + Vector3.down);
							else
							{
			                	transform.position += transform.forward * -speed * Time.deltaTime;
							}
						}
						else
						{
							if(cc.enabled)
								cc.Move(transform.forward * speed * Time.deltaTime + Vector3.down);
							else
							{
			                	transform.position += transform.forward * speed * Time.deltaTime;
							}
						}
	                }
				}
			}
			//人間
			else
			{
				// Human branch: anime turns false while greeting, surprised or hurt, or while
				// moving into or out of sitting. Stick input then neither turns nor moves the
				// character this frame.
				bool anime=true;

				if(isAnime("Greet") || isAnime("Greet2") ||　isAnime("Surprised") || isAnime("damage") 
					|| isAnimeTransit("SitDown -> idle") || isAnimeTransit("SitDown2 -> idle") || isAnimeTransit("SitDown3 -> idle")
					|| isAnimeTransit("idle -> SitDown2") || isAnimeTransit("idle -> SitDown")
				   )
				anime = false;

				// With the deckbrush held, Sanity is set when idle and not sitting, sleeping,
				// crouching or skiing. Once Sanity plays it is cleared if the character sits,
				// sleeps or skis or the brush is gone, but crouching does not clear it.
				if(!isSitdown && !isSleep && !isCrouch && !isSki && isAnime("idle") && holdItem && holdItem.name == "deckbrush")
				{
					anim.SetBool("Sanity", true);
				}
				else if(type < 50 && isAnime("Sanity"))
				{
					if(isSitdown || isSleep || isSki || holdItem == null || holdItem.name != "deckbrush" )
					{
						anim.SetBool("Sanity", false);
					}
				}

				// In the batter's box with the Bat, the stick moves along fixed diagonals: full
				// forward (ay = 1) moves along (-1, 0, -1) × 2 per second. The -45 degree rotation
				// is applied to index 2.
				if(anime && main.inBatterBox && holdItem && holdItem.name == "Bat")
				{
					Main.ch[2].transform.rotation = Quaternion.Euler(0,-45,0);
					cc.Move((-ay * new Vector3(1,0,1) - ax * new Vector3(1,0,-1)) * 2 * Time.deltaTime);
				}
				else
				{
					if(anime && Main.vr == 1 && ax2 != 0)
					{
						if(ax2 > 0)
						transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
						if(ax2 < 0)
						transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
					}

					if(anime && (ax != 0 || ay != 0))
					{

						// Stick input first ends other states: it drops the character off either
						// swing (resetting that swing's axis and angle and restoring scale from
						// height), releases a waiting ridingLover, stops music, frees held seats,
						// resets the cafe order and unreserves the last chair.
						if(main.onSwing)
						{
							main.onSwing = false;
							transform.parent = null;
							main.swing_axis = 0;
							main.swing.transform.localRotation = Quaternion.EulerAngles(0,0,0);
							transform.localScale = new Vector3(height, height, height) * 1;
						}
						if(main.onSwing2)
						{
							main.onSwing2 = false;
							transform.parent = null;
							main.swing_axis2 = 0;
							main.swing2.transform.localRotation = Quaternion.EulerAngles(0,0,0);
							transform.localScale = new Vector3(height, height, height) * 1;
						}

						if(ridingLover >= 0)
						{
							if(Main.chcc[ridingLover].wait)
							{
								Main.chcc[ridingLover].wait = false;
								ridingLover = -1;
							}
						}

						main.playMusic = -1;

						for(int i=0; i < Main.FreeSeats.Length; i++)
						{
							if(Main.FreeSeats[i] == no)
							{
								// Both FreeSeats and sittingSeat are cleared at each index held by
								// this character, so holding several entries releases all of them.
								Main.FreeSeats[i] = Main.sittingSeat[i] = -1;
							}
						}

						cafeState = 0;
						cafeOrder = string.Empty;
						cafeTargeted = -1;

						if(lastSittingChair != null)
							lastSittingChair.reserveNo = -1;
						
						isSitdown = false;
						if(isAnime("Seiza"))
						{
							sitType = 0;
							anim.CrossFade("idle", 0);
						}
						if(isAnime("Sleep2"))
						{
							anim.CrossFade("idle", 0);
						}

						// Full stick gives speed 3, or 2.1 when hungry is over 90. In VR only the
						// forward part counts, and a dominant sideways push turns the body
						// instead.
						if(Main.vr == 1)
						{
							speed = ay * ay * 3;
							if(hungry > 90)
								speed *= 0.7f;

							if(ay*ay < ax*ax)
							{
								if(ax > 0)
								transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
								if(ax < 0)
								transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
							}
						}
						else
						{
							speed = (ax * ax + ay * ay) * 3;
							if(hungry > 90)
								speed *= 0.7f;
							
							if(!main.env1.Fps)
							{
								// While aiming a weapon and pulling back, facing is left unchanged
								// and the move below uses the raw input direction.
								if(!isAimWeapon() || ay >= 0)
								{
									input = cameraTransform.right * ax + cameraTransform.forward * ay;
									Quaternion character_direction = Quaternion.LookRotation(input);
									transform.rotation = Quaternion.Euler(0,character_direction.eulerAngles.y,0);
								}
							}
							else
							{
								if(ay*ay < ax*ax)
								{
									if(ax > 0)
									transform.Rotate(Vector3.up * cameraRotateSpeed * Time.deltaTime);
									if(ax < 0)
									transform.Rotate(-Vector3.up * cameraRotateSpeed * Time.deltaTime);
								}
							}
						}

						// Leaving sleep or the bath reruns setupHair with the character's stored
						// look; leaving the bath also ends crouching.
						if(isSleep)
						{
							isSleep = false;
							main.setupHair(no,hairNo, rev, hairColor, eyeColor, megane, cosNo);
						}
						if(isBath)
						{
							isBath = false;
							isCrouch = false;
							main.setupHair(no, hairNo, rev, hairColor, eyeColor, megane, cosNo);
						}
						// All rest and pose flags are cleared, and the listed pose animations fall
						// back to idle before moving.
						isSleep = false;
						isBath = false;
						isSitdown = false;
						sitType = 0;
						anim.SetFloat("AnimSpeed", 1);
						anim.SetBool ("Bath", false);
						anim.SetBool("typing", false);
						anim.SetBool("SitDown", false);
						anim.SetBool("SitDown2", false);
						anim.SetBool("SitDown3", false);
						anim.SetBool ("Sleep", false);
						anim.SetBool ("APPREHENDED", false);
						anim.SetBool ("Hitter", false);
						anim.SetBool ("Sanity", false);
						if(isAnime("Peace")) anim.CrossFade("idle", 0);
						if(isAnime("UsaPeace")) anim.CrossFade("idle", 0);
						if(isAnime("Pose2")) anim.CrossFade("idle", 0);
						if(isAnime("Pose3")) anim.CrossFade("idle", 0);
						if(isAnime("Pose4")) anim.CrossFade("idle", 0);
						if(isAnime("Pose5")) anim.CrossFade("idle", 0);
						if(isAnime("Pose6")) anim.CrossFade("idle", 0);
						if(isAnime("Pose7")) anim.CrossFade("idle", 0);
						if(isAnime("JankenGu")) anim.CrossFade("idle", 0);
						if(isAnime("JankenPa")) anim.CrossFade("idle", 0);
						if(isAnime("JankenChoki")) anim.CrossFade("idle", 0);
						if(isAnime("Dance")) anim.CrossFade("idle", 0);
						if(isAnime("Dance2")) anim.CrossFade("idle", 0);
						if(isAnime("Dance3")) anim.CrossFade("idle", 0);
						if(isAnime("Dance4")) anim.CrossFade("idle", 0);
						if(isAnime("Dance5")) anim.CrossFade("idle", 0);
						if(isAnime("Hug")) anim.CrossFade("idle", 0);

						// While jumping, aim, crouch and swim stop, and FlyMove is set to 3. Speed
						// grows 3 times with a Broom in either hand, 1.5 times otherwise, and
						// upspeed is zeroed on each frame the stick is held.
						if(isJump)
						{
							anim.SetBool("Aim", false);
							anim.SetBool("AimP", false);
							anim.SetInteger("FlyMove", 3);
							anim.SetFloat ("speed", 0);
							anim.SetBool ("Crouch", false);
							anim.SetBool("Swim", false);
							isCrouch = false;
							if((holdItem != null && holdItem.name == "Broom") || (holdItem2 != null && holdItem2.name == "Broom"))
								speed *= 3;
							else
								speed *= 1.5f;

							upspeed = 0;
						}
						else
						{
							// On the ground, a bow never aims while moving. Pistol, UZI and
							// Revolver use AimP, and other aim weapons use Aim. Crouching halves
							// speed before it reaches the Animator.
							if(holdItem != null && holdItem.name == "bow")
							{
								anim.SetBool("Aim", false);
								anim.SetBool("AimP", false);
							}
							else if(holdItem != null && isAimWeapon())
							{
								if(holdItem.name == "Pistol" || holdItem.name == "UZI" ||  holdItem.name == "Revolver")
								{
									anim.SetBool("Aim", false);
									anim.SetBool("AimP", true);
								}
								else
								{
									anim.SetBool("AimP", false);
									anim.SetBool("Aim", true);
								}
							}
							else
							{
								anim.SetBool("Aim", false);
								anim.SetBool("AimP", false);
							}

							if(isCrouch)
								speed *= 0.5f;

							anim.SetFloat ("speed", speed);
							anim.SetBool("Swim", false);
						}
					}
					else
					{
						// With no input, or while anime is false, speed and both animation speeds
						// drop to zero.
						speed = 0;
						anim.SetFloat("AnimSpeed", 0);
						anim.SetFloat ("speed", 0);
					}

					// isJump2 cuts speed to a tenth, for example 3 becomes 0.3.
					if(isJump2)
					{
						anim.SetFloat ("speed", 0);
						speed *= 0.1f;
					}

					//移動
					if(Main.vr == 1 || main.env1.Fps)
					{
						// In VR or first-person view the move ignores speed and uses 3 × ay along
						// forward, and only when forward stick outweighs sideways. Pulling back
						// therefore walks backwards, and hunger and crouch reductions do not
						// apply. upspeed is applied separately through cc.
						if(ay*ay > ax*ax)
						{
							if(agent && agent.enabled)
								transform.position += transform.forward * ay * 3 * Time.deltaTime;
							else if(cc.enabled)
								cc.Move(transform.forward * ay * 3 * Time.deltaTime);
						}

						if(cc.enabled)
							cc.Move(Vector3.up * upspeed * Time.deltaTime);
					}
					else
					{
						// Otherwise movement is 1.5 × speed along forward: full stick gives 4.5
						// units per second, or 2.25 when crouching. With the agent enabled the
						// transform is shifted directly and upspeed is not used; through cc,
						// upspeed is added vertically.
						if(agent && agent.enabled)
						{
							if(main.env1.Fps && ay < 0)
								transform.position += 1.5f * (transform.forward * -speed) * Time.deltaTime;
							else
								transform.position += 1.5f * (transform.forward * speed) * Time.deltaTime;
						}
						else
						if(cc.enabled)
						{
							// Aiming while pulling back moves along the normalised camera-relative
							// input, so the character steps back without turning.
							if(isAimWeapon() && ay < 0)
							{
								input = cameraTransform.right * ax + cameraTransform.forward * ay;
								cc.Move(((input).normalized * 1.5f * speed + Vector3.up * upspeed) * Time.deltaTime);
							}
							else if(main.env1.Fps && ay < 0)
								cc.Move((transform.forward * 1.5f * -speed + Vector3.up * upspeed) * Time.deltaTime);
							else
								cc.Move((transform.forward * 1.5f * speed + Vector3.up * upspeed) * Time.deltaTime);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when pickupItemObj's name exactly matches one of the listed food
		/// names, case included, which is why icecream and IceCream both appear. A name with any
		/// extra text, such as a clone suffix, returns false. pickupItemObj must be set before the
		/// call.
		/// </summary>
		bool isPickupFood()
		{
			if(pickupItemObj.name == "mushroom" || pickupItemObj.name == "grape" || pickupItemObj.name == "Onigiri" || pickupItemObj.name == "banana"  ||
				pickupItemObj.name == "Beer" || pickupItemObj.name == "Apple" || pickupItemObj.name == "icecream" || pickupItemObj.name == "IceCream" || pickupItemObj.name == "Watermelon")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The input step of Player() (Character.Player.cs), which resets the joypad clicks after it:
		/// the sticks, then the pad buttons of the player, on foot or riding.
		/// A vending machine within 1 m reads A itself, unless there is a thing to take up (what it sold).
		/// </summary>
		void Player2()
		{
			PlayerControl();
			if(no != playerNo || type >= 50 || Main.Auto || wait || sleep || freeze || isCommunicate || isStateEat || Main.isGameOver)
				return;
			if(informationWindow)
				information(informationNo);
			if(pickupItemObj == null && (autoVendor(drink, "Cola") || autoVendor(drink2, "Milk") || autoVendor(drink3, "water_bottle") || autoVendor(drink4, "drink")) && main.buttonA())
				return;
			if(main.buttonA())
				playerAct();
			else if(main.buttonB())
				playerUse();
			else if(main.buttonX())
				playerLetGo();
			else if(main.buttonY())
			{
				informationWindow = !informationWindow;
				informationNo = lookableNearestNo >= 0 ? lookableNearestNo : no;
				if(!informationWindow)
					Text.text = string.Empty;
			}
			else if(main.buttonL() && !isMobile)
				isCrouch = !isCrouch;
		}

		// A: get off, ride the ski lift, take skis off, use or pick up what is near, drag a body,
		// board a vehicle, or talk to the one nearest.
		void playerAct()
		{
			if(isMobile)
			{
				getOff();
				AimWeaponOff();
				anim.SetBool("SitDown", false);
				return;
			}
			if(Vector3.Distance(transform.root.position, main.liftStart.transform.position) < 2f)
			{
				StartCoroutine(moveLift());
				return;
			}
			if(Vector3.Distance(transform.root.position, main.liftGoal.transform.position) < 2f)
			{
				StartCoroutine(moveLift2());
				return;
			}
			if(isSki)
			{
				transform.parent = null;
				isSki = false;
				skiRb = null;
				return;
			}
			if(pickupItemObj != null)
			{
				CrawTrigger craw = pickupItemObj.GetComponentInChildren<CrawTrigger>();
				if(pickupItemObj.name == "Ski")
				{
					transform.SetParent(pickupItemObj.transform);
					skiRb = pickupItemObj.GetComponent<Rigidbody>();
					isSki = true;
				}
				else if(craw != null && craw.crawState == 0)
					craw.StartCoroutine(craw.ToyCrawMoving());
				else if(canPickup() && holdItem == null)
				{
					holdItem = pickupItemObj;
					itemPickup();
					if(isAimWeapon())
						AimWeaponOn();
					if(isPickupFood())
						StartCoroutine(stateEat());
					pickupItemObj = null;
				}
				return;
			}
			int dead = GetNearestDead();
			if(holdItem == null && isDrag < 0 && dead >= 0 && getDistance(dead) <= 1.5f)
			{
				dragConnect(dead, Main.chcc[dead].playerHead.name);
				isDrag = dead;
				isCrouch = true;
				return;
			}
			for(int i = 0; i < mobiles.Length; i++)
			{
				if(mobiles[i] != null && main.mobiles[i] == -1 && Vector3.Distance(transform.position, mobiles[i].transform.position) <= 2f)
				{
					mobileRide(i);
					return;
				}
			}
			int t = lookableNearestNo;
			if(t >= 0 && Main.chcc[t].Talkable2(no))
			{
				if(Main.English) startTalk2(t, "Can we talk?");
				else startTalk2(t, "お話しよう");
				Main.chcc[t].startTalk2(no, string.Empty);
				main.talkWindow.SetActive(true);
				main.PanelImage.enabled = true;
			}
		}

		// B: fire the helicopter's weapon, or use the held item. A swing is seen for 1 s, a stab (3.2 s after
		// the press) too: the flags last while timer4 runs.
		void playerUse()
		{
			int near = GetNearestHuman();
			bool close = near >= 0 && getDistance(near) <= 1f;
			if(isMobile && mobileNo == 4)
			{
				if(weaponNo == 0 ? reload > 0 : magazine > 0)
					heliFire();
			}
			else if(holdItem == null)
				return;
			else if(isAimWeapon())
			{
				fire();
				playSound(main.se2);
				anim.SetTrigger("Fire");
			}
			else if(holdItem.name == "sball" || holdItem.name == "vball" || holdItem.name == "bball")
				StartCoroutine(shootBall(0.4f));
			else if(holdItem.name == "Racket")
				StartCoroutine(serveTennis(0.4f));
			else if(holdItem.name == "Bat" && main.inBatterBox)
				StartCoroutine(bat0Swing());
			else if(holdItem.name == "Shovel" && sunaObj != null)
				StartCoroutine(DigFill());
			else if(close && (holdItem.name == "Syringe" || holdItem.name == "Knife" || holdItem.name == "tacticKnife"))
			{
				freeze = Main.chcc[near].freeze = true;
				timer4 = 4.2f;
				StartCoroutine(holdItem.name == "Syringe" ? SyringeAttack(near) : KnifeAttack(near));
			}
			else if(isSwingWeapon())
			{
				anim.SetTrigger("Swing");
				timer4 = 1f;
				setNowSwing();
				swingHit();
			}
			else if(isDrink(holdItem))
				StartCoroutine(stateDrink());
			else if(isFoods(holdItem))
				StartCoroutine(stateEat());
			else if(holdItem.GetComponent<tray>())
				StartCoroutine(stateEat2());
		}

		// The blow of a swing or a kick: the first one standing within 1 m in front takes it.
		void swingHit()
		{
			for(int i = 0; i < Main.ch.Count; i++)
			{
				if(i == no || Main.chcc[i] == null || Main.chcc[i].isDead)
					continue;
				Vector3 d = Main.ch[i].transform.position - transform.position;
				if(d.magnitude <= 1f && Vector3.Dot(d, transform.forward) > 0f)
				{
					Main.chcc[i].getDamage2(no, "Spine", Main.ch[i].transform.position + Vector3.up, transform.forward, 10f, 20f);
					return;
				}
			}
		}

		// X: switch the helicopter's weapon, throw the dragged body, or let the held item go.
		void playerLetGo()
		{
			if(isMobile && mobileNo == 4)
				weaponNo = (weaponNo + 1) % 3;
			else if(isDrag >= 0)
				StartCoroutine(BodyThrow());
			else if(isAimWeapon())
				gunDrop();
			else if(isCrouch)
				StartCoroutine(ItemRolling());
			else
				StartCoroutine(ItemDrop(false));
		}

		// What the player comes near: a sand spot to dig, or a thing to use or pick up (one of
		// the things to use that canPickup lists, or a loose item with a body). The player's own things and people are not.
		void OnTriggerEnter(Collider other)
		{
			setPlace(other.name, true);
			if(no != playerNo || other.transform.IsChildOf(transform) || other.GetComponentInParent<Character>() != null)
				return;
			Suna suna = other.GetComponentInParent<Suna>();
			GameObject was = pickupItemObj;
			pickupItemObj = other.gameObject;
			if(suna != null)
			{
				triggerItemObj = other.gameObject;
				sunaObj = suna;
				pickupItemObj = was;
			}
			else if(canPickup() && (other.attachedRigidbody == null || other.attachedRigidbody.isKinematic))
				pickupItemObj = was;
		}

		// A thing that stays in reach is what A takes when nothing else is: an item let go lies there.
		void OnTriggerStay(Collider other)
		{
			if(pickupItemObj == null)
				OnTriggerEnter(other);
		}

		void OnTriggerExit(Collider other)
		{
			setPlace(other.name, false);
			if(no != playerNo)
				return;
			if(other.gameObject == triggerItemObj)
			{
				triggerItemObj = null;
				sunaObj = null;
			}
			if(other.gameObject == pickupItemObj)
				pickupItemObj = null;
		}

		// The place flags follow the blank areas named after them: any character entering one sets
		// its own flag and leaving clears it; the batter's box is the player's (Main.inBatterBox).
		void setPlace(string place, bool on)
		{
			if(place == "WomensToilet") inWomensToilet = on;
			else if(place == "MensToilet") inMensToilet = on;
			else if(place == "DressingArea") inDressingArea = on;
			else if(place == "Pool") inPool = on;
			else if(place == "Water") inWater = on;
			else if(place == "Basement") inBasement = on;
			else if(place == "BatterBox" && no == playerNo) main.inBatterBox = on;
		}
	}
}
