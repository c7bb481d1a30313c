/*
 * Runs one character's coroutine states: a beach routine, fleeing after seeing a murder or a body,
 * combat against characters of type 50 and up, dodging a moving threat, and chasing a murderer to
 * capture them. Movement follows one pattern: set goal, goalNo or goalPos, call calcPath, clear
 * isGoal and isGoal2, then yield until one of them is true. isGoal is treated as arrival and
 * isGoal2 as a failed trip. Most exits set state to 0 and raise newGoalTanomu. The handlers also
 * write other characters' fields through Main.chcc, so one character's coroutine can change
 * another's murderNo, state, targetedTeacher or animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Yandere
{
	public partial class Character:MonoBehaviour
	{
		/// <summary>
		/// Walks to waypoint 3, swaps into a swimsuit costume for types 0 to 5, drops the bag, and
		/// then loops with no exit, picking one activity per pass. Speed is re-rolled for each leg.
		/// Every timed pause is divided by Main.speed4, so a 30 s pause becomes 15 s when speed4 is
		/// 2.
		/// </summary>
		IEnumerator stateSea()
		{
			if(Main.English)showTalkText("I'll go to\nsea.");else showTalkText("海に行きます");
			speed=UnityEngine.Random.Range(2.6f,3.2f);
			yield return gotoPos(main2.wayPoints[3].transform.position);
			personalSpace();
			if(type==0)
			{
				if(Main.English)showTalkText("I changed to swimware");else showTalkText("水着にチェンジ");
				// Costume for type 0 with sex 0. Model 1 always gets 32. Otherwise 40% get 3 and
				// the rest draw Range(32,35), which yields 32, 33 or 34, with 34 remapped to 35.
				// So this draw never leaves 34. Any other sex gets costume 1.
				if(sex==0)
				{
					if(model==1)cosNo=32;
					else if(UnityEngine.Random.Range(0,10000)<4000)cosNo=3;
					else
					{
						cosNo=UnityEngine.Random.Range(32,35);
						if(cosNo==34)cosNo=35;
					}
				}
				else cosNo=1;
				main.costumeEyeChange(no,cosNo,eyeColor,0);
			}
			if(type>=1 && type<=5)
			{
				if(Main.English)showTalkText("I changed to swimware");else showTalkText("水着にチェンジ");
				// Types 1 to 5 use 34 for sex 0, the value the type-0 draw above skips, and 1
				// otherwise.
				if(sex==0)cosNo=34;
				else cosNo=1;
				main.costumeEyeChange(no,cosNo,eyeColor,0);
			}
			dropBag();
			speed=UnityEngine.Random.Range(2f,3f);
			yield return gotoPos(getEscapePos(5f));
			while(true)
			{
				// This is the integer overload of Random.Range, so cond is a whole number from 0
				// to 9999 held as a float. Branch order matters. With a lover, any cond below 3500
				// takes the lover branch, so the stand, seiza, sit and sleep branches (all below
				// 3000) are reached only when lover is negative. Example: with lover below 0, cond
				// 1200 picks seiza; cond 9500 for type 0 tries a sea chair; anything unmatched
				// wanders to getEscapePos(5).
				float cond=UnityEngine.Random.Range(0,10000);
				speed=UnityEngine.Random.Range(1f,2.5f);
				anim.SetBool("Swim",false);
				// With z above -182 no activity is chosen; the character first walks back to
				// waypoint 3.
				if(transform.position.z>-182)
				{
					yield return gotoPos(main2.wayPoints[3].transform.position);
				}
				else if(lover>=0 && cond<3500f)//Lover goto
				{
					goalNo=lover;
					if(Main.English)showTalkText("I love someone");else showTalkText("好き");
					calcPath();
					for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
					{
						yield return null;
					}
					// goalNo is checked again after the wait, and the greeting runs only while it
					// is still non-negative.
					if(goalNo>=0)
					{
						personalSpace();
						LookAtNow(goalNo);
						// Greet fires 30% of the time. Otherwise a second roll gives Greet2 on 30%
						// of the rest, about 21% overall, which leaves 49% with no gesture.
						if(UnityEngine.Random.Range(0,1000)<300)anim.SetTrigger("Greet");
						else if(UnityEngine.Random.Range(0,1000)<300)anim.SetTrigger("Greet2");
						yield return new WaitForSeconds(UnityEngine.Random.Range(3f,15f)/Main.speed4);
					}
				}
				else if(cond<1000f)//standing
				{
					showTalkText(string.Empty);
					anim.SetFloat("speed",0);
					// In each rest branch, wait stays true for the whole pause and is cleared
					// right after it.
					wait=true;
					yield return new WaitForSeconds(UnityEngine.Random.Range(5f,30f)/Main.speed4);
					wait=false;
				}
				else if(cond<1500f)//seiza
				{
					showTalkText(string.Empty);
					// isSitdown (seiza and bath sitting) and isSleep (both sleep poses) are raised
					// only for the length of the pose and lowered before the next roll.
					isSitdown=true;
					anim.SetFloat("speed",0);
					anim.CrossFade("Seiza",0);
					wait=true;
					yield return new WaitForSeconds(UnityEngine.Random.Range(30f,60f)/Main.speed4);
					anim.CrossFade("idle",0);
					isSitdown=false;
					wait=false;
				}
				else if(cond<2000f)//Sitting
				{
					showTalkText(string.Empty);
					isSitdown=true;
					anim.SetBool("Bath",true);
					wait=true;
					yield return new WaitForSeconds(UnityEngine.Random.Range(30f,60f)/Main.speed4);
					anim.SetBool("Bath",false);
					isSitdown=false;
					wait=false;
				}
				else if(cond<2500f)//sleep1
				{
					showTalkText(string.Empty);
					isSleep=true;
					anim.SetFloat("speed",0);
					anim.CrossFade("Sleep2",0);
					wait=true;
					yield return new WaitForSeconds(UnityEngine.Random.Range(30f,60f)/Main.speed4);
					anim.CrossFade("idle",0);
					isSleep=false;
					wait=false;
				}
				else if(cond<3000f)//sleep2
				{
					showTalkText(string.Empty);
					isSleep=true;
					anim.SetBool("Sleep",true);
					wait=true;
					yield return new WaitForSeconds(UnityEngine.Random.Range(30f,60f)/Main.speed4);
					anim.SetBool("Sleep",false);
					isSleep=false;
					wait=false;
				}
				else if(type==0 && cond>=9000f)//SeaChair
				{
					// allSeat becomes true as soon as one entry of SeaChairsOwn is -1, an
					// unclaimed chair. Claimed entries hold a character index.
					bool allSeat=false;
					for(int i=0;i<main2.SeaChairsOwn.Length;i++)
					{
						if(main2.SeaChairsOwn[i]==-1)
						{
							allSeat=true;
							break;
						}
					}
					if(allSeat)
					{
						// Makes up to 100 random picks, one per frame. An owned pick just uses up
						// a try, so if every chair fills meanwhile the search ends after 100
						// frames.
						for(int j=0;j<100;j++)
						{
							int i=UnityEngine.Random.Range(0,main2.SeaChairsOwn.Length);
							yield return null;
							if(main2.SeaChairsOwn[i]==-1)
							{
								speed=UnityEngine.Random.Range(2f,2.5f);
								goal=null;
								goalNo=-1;
								goalPos=main2.SeaChairs[i].transform.position;
								calcPath();
								// The walk is abandoned as soon as another character claims chair
								// i. Both that case and an isGoal2 result move on to a fresh
								// random pick.
								for(isGoal=isGoal2=false;!isGoal && !isGoal2 && main2.SeaChairsOwn[i]==-1;)
								{
									yield return null;
								}
								if(main2.SeaChairsOwn[i]!=-1)continue;
								if(isGoal2)continue;
								if(isGoal)
								{
									// The chair is claimed only on arrival, by writing this
									// character's index no into its slot, and the body is then
									// snapped to the chair's pose.
									main2.SeaChairsOwn[i]=no;
									transform.position=main2.SeaChairs[i].transform.position;
									transform.rotation=main2.SeaChairs[i].transform.rotation;
									isSitdown=true;
									wait=true;
									showTalkText(string.Empty);
									// A loungeChair lifts the body 0.29, turns it 180 degrees
									// about up and tilts it about local x. 35% get Sleep2 with an
									// 8 degree tilt; the rest get the Sleep bool with 11 degrees.
									// An arbor_bench uses SitDown. Other chair names get no pose
									// and no wait.
									if(main2.SeaChairs[i].name=="loungeChair")
									{
										if(UnityEngine.Random.Range(0,10000)<3500)
										{
											anim.SetFloat("speed",0f);
											anim.CrossFade("Sleep2",0);
											transform.position+=UnityEngine.Vector3.up*0.29f;
											transform.Rotate(1*UnityEngine.Vector3.up*180);
											transform.Rotate(new Vector3(1,0,0)*8);
											yield return new WaitForSeconds(UnityEngine.Random.Range(60f,100f)/Main.speed4);
											anim.CrossFade("idle",0);
										}
										else
										{
											anim.SetBool("Sleep",true);
											transform.position+=UnityEngine.Vector3.up*0.29f;
											transform.Rotate(1*UnityEngine.Vector3.up*180);
											transform.Rotate(new Vector3(1,0,0)*11);
											yield return new WaitForSeconds(UnityEngine.Random.Range(60f,100f)/Main.speed4);
											anim.SetBool("Sleep",false);
										}
									}
									if(main2.SeaChairs[i].name=="arbor_bench")
									{
										anim.SetBool("SitDown",true);
										yield return new WaitForSeconds(UnityEngine.Random.Range(60f,100f)/Main.speed4);
									}
									isSitdown=false;
									wait=false;
								}
								// Reached only after a successful arrival, so one chair visit ends
								// the pick loop.
								break;
							}
						}
					}
				}
				else
				{
					yield return gotoPos(getEscapePos(5f));
				}
			}
		}
		/// <summary>
		/// Returns pos raised by y, with the height clamped to 0 when the sum is negative. Example:
		/// pos.y -0.3 with y 0.24 sums to -0.06, so y becomes 0; pos.y 0.1 gives 0.34.
		/// </summary>
		UnityEngine.Vector3 getPosWithY(UnityEngine.Vector3 pos,float y)
		{
			if(pos.y+y<0)
			{
				return new UnityEngine.Vector3(pos.x,0,pos.z);
			}
			else
			{
				return new UnityEngine.Vector3(pos.x,pos.y+y,pos.z);	
			}
		}
		/// <summary>
		/// Reacts to a known murderer (murderNo) or, failing that, to a body (deadNo). It shows a
		/// Warn mark and a Surprised animation, looks at the source while the animation plays and
		/// for a few more frames, shouts, and then runs to an escape point. Every 0.5 s on the way
		/// it checks the nearest character and may detour to warn or report to them.
		/// </summary>
		IEnumerator stateEscape()
		{
			isCrouch=false;
			stackPoint=0;
			if(murderNo<0 && deadNo<0)
			{
				UnityEngine.Debug.Log("stateEscape error");
			}
			// Setting isGoal here ends any loop that is still waiting on !isGoal.
			isGoal=true;
			anim.SetBool("SitDown",false);
			anim.SetBool("SitDown2",false);
			anim.SetFloat("speed",0);
			personalSpace();
			if(murderNo>=0)
			{
				StartCoroutine(EmotionMarkMoving("Warn",murderNo));
			}
			else if(deadNo>=0)
			{
				StartCoroutine(EmotionMarkMoving("Warn",deadNo));
			}	
			anim.SetTrigger("Surprised");
			
			if(murderNo>=0)
			{
				while(isAnime("Surprised"))
				{
					LookAtNow(murderNo);
					yield return null;
				}
			}
			if(murderNo<0 && deadNo>=0)
			{
				while(isAnime("Surprised"))
				{
					LookAtNow(deadNo);
					yield return null;
				}
			}
			// Range with int bounds excludes its upper limit, so the stare lasts 20 to 79 frames,
			// with one LookAtNow per frame.
			int stareFrames=UnityEngine.Random.Range(20,80);
			if(murderNo>=0)
			{
				for(int i=0;i<stareFrames;i++)
				{
					LookAtNow(murderNo);
					yield return null;
				}
			}
			if(murderNo<0 && deadNo>=0)
			{
				for(int i=0;i<stareFrames;i++)
				{
					LookAtNow(deadNo);
					yield return null;
				}
			}
			if(Main.English)showTalkText("Oh, my gosh");
			else
			{
				if(sex==0)showTalkText("いやあああ");
				else showTalkText("うわああああ");
			}
			goal=null;
			// Only non-zero types get an explicit goalPos 4 units out; type 0 calls
			// getEscapeGoalPos instead.
			if(type!=0)goalPos=getEscapePos(4f);
			else getEscapeGoalPos();
			calcPath();
			for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
			{
				// The run stops early once both murderNo and deadNo are cleared.
				if(murderNo<0 && deadNo<0)break;
				int no2=GetNearest();
				// Detours only when a murderer is known and the nearest character is neither the
				// murderer nor already fleeing one (its murderNo is negative). The inner wait also
				// stops if murderNo is cleared.
				if(no2!=-1 && murderNo>=0 && no2!=murderNo && Main.chcc[no2].murderNo<0)
				{
					goal=Main.ch[no2];
					calcPath();
					for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
					{
						yield return null;
						if(murderNo<0)break;
					}
					if(murderNo>=0)
					{
						personalSpace();
						LookAtNow(no2);
						anim.SetTrigger("Surprised");
						// The result depends on the neighbour's type. Type 0 gets this character's
						// murderNo and deadNo copied in and is restarted with newGoal0(1,null),
						// which spreads the escape, and the character at index 2 gets a message
						// about it. Types 1 to 5 and type 45 receive report(murderNo,deadNo,no)
						// and hear the murderer's name.
						if(murderNo>=0 && Main.chcc[no2].type==0 && Main.chcc[no2].murderNo<0)
						{
							if(Main.English)
							{
								showTalkText("Escape from "+getName(murderNo));
								Main.chcc[2].showMessage(getName(no)+" told "+getName(no2)+" to escape.");
							}
							else
							{
								showTalkText(getName(murderNo)+"から逃げて");
								Main.chcc[2].showMessage(getName(no)+"が"+getName(no2)+"に逃げるように伝えた");
							}
							Main.chcc[no2].murderNo=murderNo;
							Main.chcc[no2].deadNo=deadNo;
							Main.chcc[no2].newGoal0(1,null);	
						}
						else if(murderNo>=0 && Main.chcc[no2].type>=1 && Main.chcc[no2].type<=5 && Main.chcc[no2].murderNo<0)
						{
							Main.chcc[no2].report(murderNo,deadNo,no);
							if(Main.English)showTalkText(getFname(no2)+"Teacher! It is serious!");
							else showTalkText(getFname(no2)+"先生！たいへんです！");
							yield return new WaitForSeconds(4f/Main.speed4);
							if(murderNo>=0)
							{
								if(Main.English)showTalkText(getName(murderNo)+" killed.");
								else showTalkText(getName(murderNo)+"が殺しました！");
							}
						}
						else if(murderNo>=0 && Main.chcc[no2].type==45 && Main.chcc[no2].murderNo<0)
						{
							Main.chcc[no2].report(murderNo,deadNo,no);
							if(murderNo>=0)
							{
								if(Main.English)showTalkText(getName(murderNo)+" killed.");
								else showTalkText(getName(murderNo)+"が殺しました！");
							}
						}
					}
				}
				// With only a body known, the character goes to the nearest character if isTeacher
				// accepts its type and it has neither murderNo nor deadNo set, then reports. Type
				// 45 hears the victim's name at once; other teachers hear a call first and the
				// name 2 s (scaled) later.
				if(no2!=-1 && deadNo>=0 && murderNo==-1 && isTeacher(Main.chcc[no2].type) && Main.chcc[no2].murderNo<0 && Main.chcc[no2].deadNo<0)
				{
					goal=Main.ch[no2];
					calcPath();
					for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
					{
						yield return null;
					}
					personalSpace();
					LookAtNow(no2);
					anim.SetTrigger("Surprised");
					Main.chcc[no2].report(murderNo,deadNo,no);
					if(Main.chcc[no2].type==45)
					{
						if(Main.English)
						{
							if(deadNo>=0)showTalkText(getName(deadNo)+" was killed!");
						}
						else
						{
							if(deadNo>=0)showTalkText(getName(deadNo)+"さんが\n殺されました！");
						}
					}
					else
					{
						if(Main.English)
						{
							if(no2>=0)showTalkText(getFname(no2)+"Teacher! It's serious!");
							yield return new WaitForSeconds(2f/Main.speed4);
							if(deadNo>=0)showTalkText(getName(deadNo)+" was killed");
						}
						else
						{
							if(no2>=0)showTalkText(getFname(no2)+"先生！たいへんです！");
							yield return new WaitForSeconds(2f/Main.speed4);
							if(deadNo>=0)showTalkText(getName(deadNo)+"さんが\n殺されました！");
						}
					}
				}	
				// Nothing in this loop clears isGoal or isGoal2 after a detour has reached its
				// target. So the outer condition is already met at its next check, and the
				// original run is not resumed.
				yield return new WaitForSeconds(0.5f);
			}
			if(murderNo>=0)LookAtNow(murderNo);
			state=0;
			newGoalTanomu=true;
		}
		/// <summary>
		/// Combat loop that runs every 0.3 s. It picks the nearest character within 16 units that
		/// is not dead, not exited and has a type of at least 50 (at least 51 when this character
		/// is type 47). It then retreats, attacks or closes in based on distance, and ends when no
		/// such target remains.
		/// </summary>
		IEnumerator stateAttack()
		{
			isCrouch=false;
			isSitdown=false;
			anim.SetBool("Crouch",false);
			anim.SetBool("SitDown",false);
			anim.SetBool("SitDown2",false);
			int oldTarget=-1;
			while(true)
			{
				yield return new WaitForSeconds(0.3f);
				float min=999;
				targetNo=-1;
				for(int k=0;k<Main.ch.Count;k++)
				{
					if(Main.ch[k]==null)continue;
					if(k==no)continue;
					if(type!=47 && Main.chcc[k].type<50)continue;
					if(type==47 && Main.chcc[k].type<51)continue;
					if(Main.chcc[k].isDead)continue;
					if(Main.chcc[k].isExit)continue;
					float dist=UnityEngine.Vector3.Distance(transform.position,Main.ch[k].transform.position);
					if(dist<16f)
					{
						if(dist<min)
						{
							min=dist;
							targetNo=k;
						}
					}
				}
				if(targetNo==-1)break;
				// The distance bands are: under 5, retreat to getEscapePos(6) at speed 3.5 (type
				// 47 facing index 2 skips this and falls through to attack); 5 to under 9, attack;
				// 9 to under 16, chase. Example: targets at 12 and 7 give min 7, which is the
				// attack band.
				if(min<5f)
				{
					//退却
					if(!(type==47 && targetNo==2))
					{
						freeze=false;
						speed=3.5f;
						goal=null;
						goalPos=getEscapePos(6f);
						goalNo=-1;
						calcPath();
						for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
						{
							yield return new WaitForSeconds(0.1f);
						}
						continue;
					}
				}
				if(min<9f)//shoot/kick
				{
					freeze=false;
					// The attack choice is ordered. Types below 45 with reload at or below 0 (and
					// lover not 2) only complain. Type 45 fire, type 47 heart attacks and weapon
					// fire for types below 50 all need timer4 below 0 and reset it to 2.5 to 5,
					// which spaces out the shots. Type 47 also needs the target visible within 12
					// and not of type 54.
					if(type<45 && reload<=0 && lover!=2)
					{
						if(Main.English)showTalkText("NO BULLET!\nI can't reload");else showTalkText("弾が無い!");//リロード出来ない
					}
					else if(type==45 && timer4<0f)
					{
						LookAtNow(targetNo);
						timer4=UnityEngine.Random.Range(2.5f,5f);
						NPCfire(targetNo);
					}
					else if(type==47 && timer4<0f && Main.chcc[targetNo].type>=51 && lookable(targetNo,12f) && Main.chcc[targetNo].type!=54)//ハート
					{
						LookAtNow(targetNo);
						timer4=UnityEngine.Random.Range(2.5f,5f);
						yield return StartCoroutine(stateHeartAttack2(targetNo));
					}
					else if(type<50 && holdItem!=null && isAimWeapon() && timer4<0f)
					{
						LookAtNow(targetNo);
						timer4=UnityEngine.Random.Range(2.5f,5f);
						NPCfire(targetNo);
					}
				}
				else
				{
					freeze=false;
					// The path is rebuilt only when the nearest target changes, so a steady chase
					// is not re-planned on every 0.3 s tick.
					if(oldTarget!=targetNo)
					{
						goal=null;
						goalNo=targetNo;
						calcPath();
						isGoal=isGoal2=false;
						speed=2f;
						oldTarget=targetNo;
					}
				}
			}
			state=0;
			newGoalTanomu=true;
		}
		/// <summary>
		/// Reacts to a threat in targetNo. Three cases set the flight: a mobile target (nowSwing
		/// not set), nowSwing set, or a target of type 50 or more. The character then runs off,
		/// picking a new point 6 units out whenever a trip ends with isGoal2, until a trip ends
		/// with isGoal.
		/// </summary>
		IEnumerator stateEscape2()
		{
			if(targetNo<0)
			{
				UnityEngine.Debug.Log("escape2 target<0");
				yield break;
			}
			goal=null;
			isCrouch=false;
			stackPoint=0;
			StartCoroutine(EmotionMarkMoving("Warn",targetNo));
			anim.SetBool("SitDown",false);
			anim.SetBool("SitDown2",false);
			if(targetNo>=0 && !nowSwing && Main.chcc[targetNo].isMobile)
			{	
				if(Main.English)showTalkText("Be careful!");
				else showTalkText("あぶない");
				if(targetNo>=0 && Main.chcc[targetNo].speed<2)LookAtNow(targetNo);
				// Inside the main.caniOS() check, a fast mobile target also damages this
				// character. That means mobileNo 1 or 6 above speed 3, or mobileNo 3 or 5 above
				// speed 2. The target is flagged with setNowMurder, and getDamage2 is called at
				// Spine along the target's forward direction, with 10 and 5 for teacher types and
				// 50 and 40 otherwise.
				if(main.caniOS())
				{
					if(targetNo>=0)
					{
						if(Main.chcc[targetNo].mobileNo==1 || Main.chcc[targetNo].mobileNo==6)//スケボ1 スノボ6
						{
							if(Main.chcc[targetNo].speed>3)
							{
								Main.chcc[targetNo].setNowMurder();
								if(isTeacher(type))getDamage2(targetNo,"Spine",playerTorso.transform.position,Main.ch[targetNo].transform.forward,10f,5f);
								else getDamage2(targetNo,"Spine",playerTorso.transform.position,Main.ch[targetNo].transform.forward,50f,40f);
							}
						}
					}
					if(targetNo>=0 && Main.chcc[targetNo].mobileNo==3 && Main.chcc[targetNo].speed>2)//車
					{
						Main.chcc[targetNo].setNowMurder();
						if(isTeacher(type))getDamage2(targetNo,"Spine",playerTorso.transform.position,Main.ch[targetNo].transform.forward,10f,5f);
						else getDamage2(targetNo,"Spine",playerTorso.transform.position,Main.ch[targetNo].transform.forward,50f,40f);
					}
					if(targetNo>=0 && Main.chcc[targetNo].mobileNo==5 && Main.chcc[targetNo].speed>2)//車輪
					{
						Main.chcc[targetNo].setNowMurder();
						if(isTeacher(type))getDamage2(targetNo,"Spine",playerTorso.transform.position,Main.ch[targetNo].transform.forward,10f,5f);
						else getDamage2(targetNo,"Spine",playerTorso.transform.position,Main.ch[targetNo].transform.forward,50f,40f);
					}
				}
				goalPos=getEscapePos(3f);
			}
			else if(nowSwing)
			{
				LookAtNow(targetNo);
				if(Main.English)showTalkText("Be careful!");
				else showTalkText("あぶない");
				// freeze stays set across the 3 s pause (scaled) before the escape point is
				// chosen.
				freeze=true;
				yield return new WaitForSeconds(3f/Main.speed4);
				freeze=false;
				goal=null;
				goalPos=getEscapePos(3f);
			}
			else if(targetNo>=0 && Main.chcc[targetNo].type>=50)
			{
				LookAtNow(targetNo);
				if(Main.English)showTalkText("Is that\n a Zombie?!\nRun!");
				else showTalkText("ゾンビだー");
				freeze=true;
				yield return new WaitForSeconds(1/Main.speed4);
				freeze=false;
				goal=null;
				goalNo=-1;
				// Same split as in stateEscape: non-zero types flee 5 units through goalPos, and
				// type 0 uses getEscapeGoalPos.
				if(type!=0)goalPos=getEscapePos(5f);
				else getEscapeGoalPos();
			}
			LookAtNow(targetNo);
			while(true)
			{
				calcPath();
				for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
				{
					yield return new WaitForSeconds(0.1f);
				}
				if(isGoal)break;
				if(isGoal2)
				{
					goal=null;
					goalNo=-1;
					goalPos=getEscapePos(6f);
				}
			}
			LookAtNow(targetNo);
			yield return new WaitForSeconds(1/Main.speed4);
			state=0;
			newGoalTanomu=true;
		}
		/// <summary>
		/// Chases murderNo while state stays 4. The loops check state and murderNo, so a state
		/// change or a cleared murderNo ends the chase early with state reset to 0.
		/// </summary>
		IEnumerator stateGotoCapture()
		{
			// timer4 starts at 4, so the first strike or shot cannot happen until it has dropped
			// to 0 or below.
			timer4=4;
			stackPoint=0;
			if(murderNo<0)
			{
				state=0;
				newGoalTanomu=true;
				yield break;
			}
			isCrouch=false;
			isSitdown=false;
			anim.SetBool("Crouch",false);
			anim.SetBool("SitDown",false);
			anim.SetBool("SitDown2",false);
			this.LookAtTarget(murderNo);
			main.safeTimer=240f;
			if(type==45)
			{
				if(Main.English)showTalkText("Stop!");else showTalkText("止まりなさい");
			}
			else
			{
				if(Main.English)showTalkText("Stop right there." +getLname(murderNo));else showTalkText("待てこらー\n"+getLname(murderNo));
			}
			// Types 48 and 46, and type 0 with sex 1, fight in melee instead of capturing. A blow
			// needs them within 1 unit, timer4 at or below 0, and no swing or kick already
			// playing. They swing (35% Swing, otherwise Swing3) when holding an item, or kick.
			// firstAttack is false for 0.1 s and then true before swingHit. Types 48 and 46 keep
			// attacking; the type 0 case stops after one blow.
			if(type==48 || type==46 || (type==0 && sex==1))//clown, gang sniper, female student
			{
				wait=false;
				goal=null;
				goalNo=murderNo;
				calcPath();
				// The loop condition is always true. It ends only through the state, murderNo and
				// death checks or the single-blow break.
				for(isGoal=isGoal2=false;true;)
				{
					if(state!=4)break;
					if(murderNo<0)break;
					if(Main.chcc[murderNo].isDead)
					{
						murderNo=-1;
						break;
					}
					float dist=Vector3.Distance(transform.position,Main.chcc[murderNo].transform.position);
					if(timer4<=0f && dist<=1f && !isAnime("Swing3") && !isAnime("Swing") && !isAnime("Kick"))
					{
						wait=true;
						LookAtNow(murderNo);
						if(holdItem!=null)
						{
							if(UnityEngine.Random.Range(0,10000)<3500)anim.SetTrigger("Swing");
							else anim.SetTrigger("Swing3");				
						}
						else anim.SetTrigger("Kick");
						firstAttack=false;
						yield return new WaitForSeconds(0.1f);
						firstAttack=true;
						swingHit();
						yield return new WaitForSeconds(2f);
						if(type!=48 && type!=46)break;
						wait=false;
					}
					else
					{
						isGoal=isGoal2=false;
						wait=false;
						// Speed by distance: above 10 gives 4, above 5 gives 3, otherwise 2. For
						// example, 7 units away runs at 3. The non-45 pursuit below uses the same
						// table.
						if(dist>10f)speed=4f;
						else if(dist>5f)speed=3f;
						else speed=2f;						
					}
					yield return null;
				}
				wait=false;
				freeze=false;
				showTalkText(string.Empty);
				state=0;
				newGoalTanomu=true;
				yield break;
			}
			isGoal=true;//Waitを抜ける
			anim.SetFloat("speed",0f);
			personalSpace();
			yield return new WaitForSeconds(3f/Main.speed4);//立ち止まる
			if(murderNo<0)
			{
				showTalkText(string.Empty);
				state=0;
				newGoalTanomu=true;
				yield break;
			}
			AngryFace();
			this.LookAtTarget(murderNo);
			LookAtNow(murderNo);
			// Pursuit loop. Each pass points goalNo at the murderer and waits for arrival, and the
			// loop ends within 0.7 units. A pass that ended in isGoal2 first pauses 3 s (scaled).
			// Type 45 instead fires if timer4 has run out and the murderer is visible within 20.
			for(isGoal=isGoal2=false;!isDead;)//人、死体を治療しに行く
			{
				if(isGoal2)//wait=true
				{
					if(timer4<=0f && type==45 && lookable(murderNo,20f))
					{
						timer4=UnityEngine.Random.Range(3f,6f);
						LookAtNow(murderNo);
						anim.SetTrigger("Fire");
						// Invoke calls SakuraFire by name 0.5 s after the Fire trigger; timer4 has
						// already been reset to 3 to 6.
						Invoke("SakuraFire",0.5f);
					}	
					else yield return new WaitForSeconds(3/Main.speed4);
				}
				goal=null;
				goalNo=murderNo;
				calcPath();
				isGoal=isGoal2=false;
				yield return null;
				while(!isGoal && !isGoal2)
				{
					yield return null;
					if(state!=4)break;
					if(murderNo<0)break;
					float dist=Vector3.Distance(transform.position,Main.chcc[murderNo].transform.position);
					if(dist<0.7f)break;
					if(type==45)
					{
						// Type 45 runs at 4 beyond 20 units and walks at 1.5 when nearer. Between
						// shots it may divert to heal.
						if(dist>20f)speed=4f;
						else speed=1.5f;
						if(timer4<=0f && type==45 && lookable(murderNo,20f))
						{
							timer4=UnityEngine.Random.Range(3f,6f);
							LookAtNow(murderNo);
							anim.SetTrigger("Fire");
							Invoke("SakuraFire",0.5f);
						}						
						else//治療
						{
							// Healing applies only to the nearest dead character if it is type 45,
							// unclaimed by any teacher (targetedTeacher is -1) and visible within
							// 10. The claim is checked again on arrival within 3 units; if another
							// teacher took it meanwhile, this one gives up the heal.
							int no2=GetNearestHumanDead();
							if(no2!=-1 && Main.chcc[no2].type==45 && Main.chcc[no2].targetedTeacher==-1 && lookable(no2,10f))
							{
								StartCoroutine(EmotionMarkMoving("Warn",deadNo));
								goal=null;
								goalNo=-1;
								goalPos=Main.ch[no2].transform.position;
								calcPath();
								for(isGoal=isGoal2=false;!isGoal && !isGoal2 && !isDead;)
								{
									if(Main.chcc[no2]==null)break;
									yield return null;
								}
								float dist2=Main.chcc[no2]!=null?Vector3.Distance(transform.position,Main.chcc[no2].transform.position):0f;
								if(isGoal && Main.chcc[no2]!=null && dist2<3)
								{
									if(Main.chcc[no2].targetedTeacher!=-1)
									{
										if(Main.English)showTalkText("I'll Leave it\n to you");
										else showTalkText("まかせる");
										break;
									}
									// Claiming writes no into targetedTeacher. If the character at
									// playerNo is dragging this body in either drag slot, that
									// drag is disconnected and the slot reset to -1 before
									// healing.
									Main.chcc[no2].targetedTeacher=no;
									if(Main.chcc[playerNo].isDrag==no2)
									{
										Main.chcc[playerNo].dragDisConnect(Main.chcc[playerNo].isDrag);
										Main.chcc[playerNo].isDrag=-1;
									}
									else if(Main.chcc[playerNo].isDrag2==no2)
									{
										Main.chcc[playerNo].dragDisConnect(Main.chcc[playerNo].isDrag2);
										Main.chcc[playerNo].isDrag2=-1;
									}
									isCrouch=true;
									anim.SetBool("Crouch",true);
									personalSpace();
									LookAtNow(no2);
									yield return new WaitForSeconds(2/Main.speed4);
									if(Main.English)showTalkText("I heal "+getName(no2));
									else showTalkText(getName(no2)+"を治療しました");
									yield return new WaitForSeconds(1/Main.speed4);
									yield return StartCoroutine(Heal(no2));
									yield return new WaitForSeconds(1/Main.speed4);
									isCrouch=false;
									anim.SetBool("Crouch",false);
								}
								// After a heal, or an approach that fell short, the path is
								// pointed back at the murderer.
								goal=null;
								goalNo=murderNo;
								calcPath();
							}	
						}
					}
					else//not45
					{
						if(dist>10f)speed=4f;
						else if(dist>5f)speed=3f;
						else speed=2f;
					}
				}
				if(state!=4)break;
				if(murderNo<0)break;
				if(getDistance(murderNo)<0.7f)break;
			}
			if(murderNo<0 || state!=4)
			{
				showTalkText(string.Empty);
				state=0;
				newGoalTanomu=true;
				yield break;
			}
			// Catching anyone other than index 2 is a temporary arrest. The culprit is reset to
			// state 0, shown apologising, and held with wait, crouch and the APPREHENDED animation
			// for 10 s, with its own murderNo cleared. Other living characters in state 4 chasing
			// the same culprit are first dropped to state 0 with new goals.
			if(murderNo!=2 && murderNo>=0)
			{
				Main.chcc[murderNo].state=0;
				Main.chcc[murderNo].newGoal();
				if(Main.English)Main.chcc[murderNo].showTalkText("Sorry");
				else Main.chcc[murderNo].showTalkText("ごめんなさい");
				Main.chcc[murderNo].wait=true;
				Main.chcc[murderNo].murderNo=-1;
				Main.chcc[murderNo].isCrouch=true;
				Main.chcc[murderNo].anim.SetBool("APPREHENDED",true);
				if(Main.English)showTalkText("I got you!");
				else showTalkText("捕まえたあ");
				isCrouch=true;
				anim.SetBool("Crouch",true);
				LookAtNow(murderNo);
				for(int s=0;s<Main.ch.Count;s++)
				{
					if(s==no)continue;
					if(s==murderNo)continue;
					if(Main.chcc[s]==null)continue;
					if(Main.chcc[s].isDead)continue;
					if(Main.chcc[s].isExit)continue;
					if(Main.chcc[s].murderNo==murderNo && Main.chcc[s].state==4)
					{
						Main.chcc[s].murderNo=-1;
						Main.chcc[s].state=0;
						Main.chcc[s].newGoal();
					}
				}
				// This 10 s hold is not divided by Main.speed4, unlike most pauses here.
				yield return new WaitForSeconds(10f);
				Main.chcc[murderNo].wait=false;
				Main.chcc[murderNo].freeze=false;
				Main.chcc[murderNo].state=0;
				Main.chcc[murderNo].newGoal();
				Main.chcc[murderNo].isCrouch=false;
				Main.chcc[murderNo].anim.SetBool("APPREHENDED",false);
				showTalkText(string.Empty);
				isCrouch=false;
				anim.SetBool("Crouch",false);
				murderNo=-1;
				state=0;
				newGoalTanomu=true;
				yield break;
			}
			// Catching index 2 leads to game over. The first catcher, while isGameOver is still
			// false, gains 50 emotion and copies its captureReason onto that character. Later
			// catchers gain 10 and step back 1.5 instead of 1. isGameOver is then set and
			// GameOver0 is called in both cases.
			if(!Main.isGameOver)
			{
				if(Main.English)showTalkText("I got you!");
				else showTalkText("捕まえたあ");
				emotion+=50;
				goal=null;
				goalPos=getEscapePos(1f);
				Main.chcc[2].captureReason=captureReason;
			}
			else
			{
				if(Main.English)showTalkText("I got you too!");
				else showTalkText("私も捕まえた");
				emotion+=10;
				goal=null;
				goalPos=getEscapePos(1.5f);
			}
			Main.isGameOver=true;
			Main.chcc[2].GameOver0();
			calcPath();
			for(isGoal=isGoal2=false;!isGoal && !isGoal2;)
			{
				yield return null;
			}
			personalSpace();
			LookAtNow(murderNo);
			lookTarget=murderNo;
			this.LookAtTarget(murderNo);
			// After stepping away, the catcher faces the culprit and crouches only if still within
			// 2 units. The coroutine then ends without changing state.
			if(getDistance(murderNo)<2f)
			{
				isCrouch=true;
				anim.SetBool("Crouch",true);
			}
		}
	}
}
