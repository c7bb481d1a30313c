/*
 * Handles a click on a talk-window button, acting between the player's character (chcc[playerNo])
 * and the character it is talking to. The button index b picks a branch: rock-paper-scissors,
 * ending the talk, praise or insult, a mail request, joining or quitting a club, kiss, hug or love
 * requests, selling an item, or giving a present. Each branch works on the shared chcc array, the
 * English flag, PanelImage and sound clips. Many branches start coroutines on a character and
 * return at once, so results show up later. Paths that don't return early fall through to a shared
 * tail that hides the panel and clears isCommunicate.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Yandere {
	public partial class Main: MonoBehaviour {

		// 대화 창의 버튼을 클릭하면, 아래 함수 호출
		void talkWindowButtonClick(int b)
		{
			// The window closes before any branch runs, and cc is read once from the player's
			// talkingNo, so every branch below acts on that same pair of characters.
			talkWindow.SetActive(false);
			int cc = chcc[playerNo].talkingNo; // cc는 talkingNo,  대화중인 다른 캐릭터 번호
			
			int cchand = 0;
			int chhand = 0;
			// The held item is captured up front, so the trade and present branches still have it
			// after they clear the player's holdItem.
			GameObject item = chcc[playerNo].holdItem;

			// 가위바위보
			if (b >= 9 && b <= 11) {
				// For buttons 9–11, jankenPose picks the other character's hand before the
				// player's choice is shown.
				cchand = jankenPose (cc);
			}
			// The hand codes passed to jankenResult are 9 → 0 (rock), 11 → 1 (scissors) and 10 → 2
			// (paper), so buttons 10 and 11 don't map to codes in button order. These buttons
			// don't match the else-if chain below, so they reach the shared tail.
			if (b == 9) {
				chcc [playerNo].anim.CrossFade ("JankenGu", 0);
				if (English) { chcc[playerNo].showTalkText ("Rock"); }
				else { chcc[playerNo].showTalkText ("グー"); }
				
				StartCoroutine (jankenResult (playerNo, 0, cc, cchand));
			} else if (b == 11) {
				chcc [playerNo].anim.CrossFade ("JankenChoki", 0);
				if (English) { chcc[playerNo].showTalkText ("Scissors"); }
				else { chcc[playerNo].showTalkText ("チョキ"); }
			
				StartCoroutine (jankenResult (playerNo, 1, cc, cchand));
			} else if (b == 10) {
				chcc [playerNo].anim.CrossFade ("JankenPa", 0);
				if (English) { chcc[playerNo].showTalkText ("Paper"); }
				else { chcc[playerNo].showTalkText ("パー"); }
			
				StartCoroutine (jankenResult (playerNo, 2, cc, cchand));
			}


			// 大嫌い	
			if (b == 8) {
				// Ending the talk resets both characters' lastCommunicateNo to -1, sets cc's
				// timer2 to 5 and the player's to 0, then sets cc's talkTimer to 1 after stopping
				// the exchange.
				chcc[playerNo].playSound(se22);
				PanelImage.enabled = false;
				chcc[cc].lastCommunicateNo = -1;
				chcc[cc].timer2 = 5;
				chcc[playerNo].lastCommunicateNo = -1;
				chcc[playerNo].timer2 = 0;
				chcc[playerNo].stopTalkingEachOther ();
				talkWindow.SetActive(false);
				chcc[cc].talkTimer = 1;
			}
			// ほめる
			else if (b == 1) {
				chcc[playerNo].playSound(se22);
				if (chcc[playerNo].sex == 0) {
					// Random.Range with int bounds excludes the upper bound, so the index always
					// stays inside the chosen line array.
					if (English) { chcc[playerNo].showTalkText (chcc[playerNo].good2E[UnityEngine.Random.Range (0, chcc[playerNo].good2E.Length)]); } 
					else { chcc[playerNo].showTalkText (chcc[playerNo].good2[UnityEngine.Random.Range (0, chcc[playerNo].good2.Length)]); }
				} else {
					if (English) { chcc[playerNo].showTalkText (chcc[playerNo].good2E[UnityEngine.Random.Range (0, chcc[playerNo].good2E.Length)]); } 
					else { chcc[playerNo].showTalkText (chcc[playerNo].b_good2[UnityEngine.Random.Range (0, chcc[playerNo].b_good2.Length)]); }
				}
				SetMissionComplete (2);
				
				// The integer Range(15, 35) yields 15–34, which is stored as a float and sent to
				// cc through sendEval as a positive value.
				float f = UnityEngine.Random.Range (15, 35);
				chcc[cc].sendEval(playerNo, f);
				PanelImage.enabled = false;
				chcc[playerNo].isCommunicate = false;
			}
			// けなす
			else if (b == 2) { // 비난하다
				chcc[playerNo].playSound(se22);
				if (chcc[playerNo].sex == 0) {
					if (English) { chcc[playerNo].showTalkText (chcc[playerNo].bad2E[UnityEngine.Random.Range (0, chcc[playerNo].bad2E.Length)]); } 
					else { chcc[playerNo].showTalkText (chcc[playerNo].bad2[UnityEngine.Random.Range (0, chcc[playerNo].bad2.Length)]); }
				} else {
					if (English) { chcc[playerNo].showTalkText (chcc[playerNo].bad2E[UnityEngine.Random.Range (0, chcc[playerNo].bad2E.Length)]); } 
					else { chcc[playerNo].showTalkText (chcc[playerNo].b_bad2[UnityEngine.Random.Range (0, chcc[playerNo].b_bad2.Length)]); }
				}
				// Range(5, 15) gives 5–14, and that value is sent negated, so an insult lowers the
				// score by between 5 and 14.
				float f = UnityEngine.Random.Range (5, 15);
				chcc[cc].sendEval(playerNo, -f);
				PanelImage.enabled = false;
				chcc[playerNo].isCommunicate = false;
			}
			
			else if (b == 6) { // メールをくれ
				chcc[playerNo].playSound(se22);
				PanelImage.enabled = false;
				// The mail request runs as a coroutine on the player's component, and this method
				// then carries on to the shared tail.
				chcc[playerNo].StartCoroutine (chcc[playerNo].GetEmail (cc));
			}

			// 部活に入ってくれ
			else if (b == 5) {// 클럽에 들어와 달라
				chcc[playerNo].playSound(se22);
				// A cc with clubNo 100 maps to club 102. Otherwise club becomes the index i (1–9)
				// where leaders[i] equals cc, with a later match overriding an earlier one. If cc
				// leads none of them, club stays 0.
				int club = 0;
				if (chcc[cc].clubNo == 100) {
					club = 102;
				} else { 
					if (leaders[1] == cc) { club = 1; }
					if (leaders[2] == cc) { club = 2; }
					if (leaders[3] == cc) { club = 3; }
					if (leaders[4] == cc) { club = 4; }
					if (leaders[5] == cc) { club = 5; }
					if (leaders[6] == cc) { club = 6; }
					if (leaders[7] == cc) { club = 7; }
					if (leaders[8] == cc) { club = 8; }
					if (leaders[9] == cc) { club = 9; }

				}
				
				PanelImage.enabled = false;

				// Club 102 works as a toggle. A player already in it quits and the armband is
				// hidden; any other player joins and gets an armband.
				if (club == 102) {
					if (chcc[playerNo].clubNo == club) {
						if (English) { chcc[cc].showTalkText ("Bye"); } else { chcc[cc].showTalkText ("じゃあね"); }
						if (English) { chcc[playerNo].showMessage (getName(playerNo)+ " quit Council"); } 
						else { chcc[playerNo].showMessage (getName(playerNo)+ "は生徒会を退会した"); }
						chcc[playerNo].clubNo = 0;
						chcc[playerNo].isArmBand = false;
						chcc[playerNo].armBand.enabled = false;
					} else {
						SetMissionComplete (16);
						chcc[playerNo].clubNo = club;
						if (English) { chcc[cc].showTalkText ("Welcome!");}
						else { chcc[cc].showTalkText ("歓迎する"); }
						if (English) { chcc[playerNo].showMessage (getName (playerNo)+ " joined Council");} 
						else {chcc[playerNo].showMessage (getName (playerNo)+ "は生徒会に入会した");}
						chcc[playerNo].isArmBand = true;
						// The armband is created under the LeftArm transform found by FindDeep,
						// "(Clone)" is stripped from its name, it gets a fixed local pose, and it
						// uses armBands[3].
						Transform armL = FindDeep (ch [playerNo], "LeftArm").transform;
						GameObject armBandTmp = Instantiate ((GameObject)Resources.Load ("Yandere/ArmBand"), Vector3.zero, Quaternion.identity, armL);
						armBandTmp.name = armBandTmp.name.Replace ("(Clone)", string.Empty);
						armBandTmp.transform.localPosition = new Vector3 (-0.08f, -0.008f, 0.003f);
						armBandTmp.transform.localRotation = Quaternion.Euler (-85.36f, 194.9f, 73.9f);
						chcc[playerNo].armBand = armBandTmp.GetComponent <MeshRenderer> ();
						chcc[playerNo].armBand.enabled = true;
						chcc[playerNo].armBand.sharedMaterial = armBands[3];
					}
				} else {
					// The same toggle applies to clubs 1–9. The quit message reads clubNameE or
					// clubNameJ before clubNo is reset to 0, so it names the club being left.
					if (chcc[playerNo].clubNo == club) {
						if (English) { chcc[cc].showTalkText ("Bye"); } else { chcc[cc].showTalkText ("じゃあね"); }
						if (English) { chcc[playerNo].showMessage (getName(playerNo) + " quit "+ chcc[playerNo].clubNameE [chcc [playerNo].clubNo] + " club"); } 
						else { chcc[playerNo].showMessage (getName(playerNo) + "は"+ chcc[playerNo].clubNameJ [chcc [playerNo].clubNo] + "部を退部した"); }
						chcc[playerNo].clubNo = 0;
					} else {
						SetMissionComplete (16);
						chcc[playerNo].clubNo = club;
						if (English) { chcc[cc].showTalkText ("Welcome!");}
						else { chcc[cc].showTalkText ("歓迎する"); }
						if (English) { chcc[playerNo].showMessage (getName (playerNo) + " joined " + chcc[playerNo].clubNameE [chcc [playerNo].clubNo] + " club");} 
						else {chcc[playerNo].showMessage (getName (playerNo) + "は"+ chcc[playerNo].clubNameJ [chcc [playerNo].clubNo] + "部に入部した");}
					}
				}
				
				
				
				// Both greeting animations and envSave run whether the player joined or quit.
				chcc[cc].anim.SetTrigger ("Greet2");
				chcc[playerNo].anim.SetTrigger ("Greet");
				envSave ();
				chcc[playerNo].isCommunicate = false;
			}
			// キスしてくれ
			else if (b == 4) {
				chcc[playerNo].playSound(se22);
				
				// Range(0, 10000) gives 0–9999, so values below 1000 cover 1000 of 10000 cases, a
				// 10% chance. In that case cc answers with a "wait" line, kissTimer becomes 15 and
				// the talk is stopped. Otherwise kissTimer becomes 240 and the kiss coroutine
				// starts.
				if (UnityEngine.Random.Range(0, 10000)<1000) {// 1000 : 10000
					if (chcc[cc].sex == 1) {
						if (English) { chcc[cc].showTalkText ("kiss\nJust a moment"); } else { chcc[cc].showTalkText ("ちょっと待ってろ"); }
					} else {
						if (English) { chcc[cc].showTalkText ("kiss\nJust a moment"); } else { chcc[cc].showTalkText ("えー\nちょっと待ってよ"); }
					}
					
					chcc[cc].kissTimer = 15;
					PanelImage.enabled = false;
					chcc[cc].lastCommunicateNo = -1;
					chcc[cc].timer2 = 0;
					chcc[playerNo].stopTalkingEachOther ();
				} else {
					chcc[cc].kissTimer = 240;
					PanelImage.enabled = false;
					chcc[playerNo].StartCoroutine (chcc[playerNo].kiss(cc));
				}
			}

			// 愛してくれ
			else if (b == 12) {
				chcc[playerNo].playSound (se22);
				
				// This uses the same 10% split as the kiss request, but success starts the hug
				// coroutine instead.
				if (UnityEngine.Random.Range (0, 10000)<1000) {// 1000 : 10000
					if (chcc[cc].sex == 1) {
						if (English) { chcc[cc].showTalkText ("kiss\nJust a moment"); } else { chcc[cc].showTalkText ("ちょっと待ってろ"); }
					} else {
						if (English) { chcc[cc].showTalkText ("kiss\nJust a moment"); } else { chcc[cc].showTalkText ("えー\nちょっと待ってよ"); }
					}
					chcc[cc].kissTimer = 15;
					PanelImage.enabled = false;
					chcc[cc].lastCommunicateNo = -1;
					chcc[cc].timer2 = 0;
					chcc[playerNo].stopTalkingEachOther ();
				} else {
					chcc[cc].kissTimer = 240;
					PanelImage.enabled = false;
					chcc[playerNo].StartCoroutine (chcc[playerNo].hug(cc));
				}
			}
			// 私のこと好きですか？
			else if (b == 7) { // 자신을 사랑하는 
				chcc[playerNo].playSound (se22);
				// There is no refusal roll here; kissTimer is set to 240 and the LoveYou coroutine
				// runs.
				chcc[cc].kissTimer = 240;
				PanelImage.enabled = false;
				chcc[playerNo].StartCoroutine (chcc[playerNo].LoveYou(cc));
			}
			
			// Trade
			else if (b == 3 && chcc[cc].type == 2 && item != null) {
				// Selling needs cc to be type 2 and the player to hold an item. Names not listed
				// keep the default price of 50.
				chcc[playerNo].playSound (se11);
				int price = 50;
				if (item.name == "Shark") { price = 50; }
				if (item.name == "Tuna") { price = 100; }
				if (item.name == "Orca") { price = 50; }
				if (item.name == "Dolphin") { price = 50; }
				if (item.name == "Turtle") { price = 50; }
				if (item.name == "Cauldron") { price = 100; }
				if (item.name == "Pumpkin") { price = 50; }
				// If cc can't afford the price, nothing changes. Because this is an else-if chain,
				// the present branch is skipped too, and only the shared tail runs.
				if (chcc[cc].money >= price) {
					chcc[playerNo].money += price;
					// English shows price / 100f, so Tuna at 100 shows "+$1" and a 50 item shows
					// "+$0.5". Japanese shows the raw number with 円.
					if (English) { chcc[playerNo].pointText ("+$" + price / 100f + "", Color.yellow); } else { chcc[playerNo].pointText ("+" + price + "円", Color.yellow); }
					Destroy (chcc[playerNo].holdItem);
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					chcc[cc].anim.SetTrigger ("Greet");
					chcc[cc].money -= price;
					chcc[cc].LookAtNow (playerNo);
					if (English) { chcc[cc].showTalkText ("Thank you!\nI buy it");}
					else { chcc[cc].showTalkText ("ありがとう\n買い取った");}
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}
			}
			// プレゼント
			else if (b == 3 && item != null && chcc[cc].holdItem == null) {
				chcc[playerNo].playSound(se22);
				// A present needs cc to be empty-handed, and a negative reputation toward the
				// player rejects it before anything is handed over.
				if (chcc[cc].reputation [playerNo] < 0) {
					if (English) { chcc[cc].showTalkText ("Not for me");}
					else { chcc[cc].showTalkText ("いらない"); }
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}

				// Bombs and mines have trigger set before the handover, whichever branch below
				// ends up taking the item.
				if (item.name == "TimeBomb" || item.name == "BigTimeBomb") { item.GetComponent <TimeBomb> ().trigger = true; } 
				if (item.name == "Mine" || item.name == "BigMine") { item.GetComponent <Mime> ().trigger = true; }
				// Ear and hat items equip only when that slot is still 0, and each gives 15–34
				// through sendEval0 and returns early. If the slot is taken, the item falls
				// through and is held in the hand.
				if (item && isNekoMimi (item.name) && chcc[cc].nekoMimi == 0) {
					chcc[cc].AcceEquip (item);
					chcc[cc].nekoMimi = nekoMimiNo (item.name);
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					float f = UnityEngine.Random.Range (15, 35);
					chcc[cc].sendEval0 (playerNo, f);
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}
				else if (item && isHat (item.name) && chcc[cc].hatNo == 0) {
					chcc[cc].AcceEquip (item);
					chcc[cc].hatNo = hatNo (item.name);
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					float f = UnityEngine.Random.Range (15, 35);
					chcc[cc].sendEval0 (playerNo, f);
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}
				else if (item && item.name == "scarf") {
					chcc[cc].AcceEquip (item);
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					float f = UnityEngine.Random.Range (15, 35);
					chcc[cc].sendEval0 (playerNo, f);
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}
				else if (item &&(item.name == "Cat" || item.name == "Bunny" || item.name == "Bear")) {
					// Cat, Bunny and Bear are mounted on the torso instead of the hand.
					chcc[cc].itemEquipTorso (item);
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					float f = UnityEngine.Random.Range (15, 35);
					chcc[cc].sendEval0 (playerNo, f);
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}
				chcc[cc].holdItem = item;
				chcc[cc].itemEquipRightHand (chcc[cc].holdItem);
				
				// isItemHave is copied from the player before the player's own value is reset to
				// -1.
				chcc[cc].isItemHave = chcc[playerNo].isItemHave;
				// wantAny indexes foods. A matching name gives Range(20, 50) * 2, an even value
				// from 40 to 98, and clears the wish to -1.
				if (chcc[cc].wantAny != -1 && foods [chcc[cc].wantAny] == item.name) {
					if (English) { chcc[cc].showTalkText ("Thank you!\nI believe you");} else { chcc[cc].showTalkText ("ありがとう\n信じてたよ"); }
					
					float f = UnityEngine.Random.Range (20, 50) * 2;
					chcc[cc].sendEval0 (playerNo, f);
					chcc[cc].wantAny = -1;
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				} else if (item.name == "choco") {
					chcc[playerNo].holdItem = null;
					chcc[playerNo].isItemHave = -1;
					chcc[cc].LookAtNow (playerNo);
					if (English) { chcc[cc].showTalkText (getLname(playerNo) + "\nchoco!\nThanks!");}
					else { chcc[cc].showTalkText (getLname(playerNo) + "\nチョコ\nありがとう！");}
					// Chocolate gives the same 40–98 range and also triggers wow on the player.
					float f = UnityEngine.Random.Range (20, 50) * 2;
					chcc[cc].sendEval0 (playerNo, f);
					chcc[playerNo].wow (true);
					PanelImage.enabled = false;
					chcc[playerNo].isCommunicate = false;
					return;
				}
				
				// If the player was aiming a weapon, aiming is turned off and cc takes the gunFire
				// child plus the bullets and magazine from the item's weapon component.
				if (chcc[playerNo].isAimWeapon ()) {
					chcc[playerNo].AimWeaponOff ();
					chcc[cc].gunfire = chcc[cc].holdItem .transform.Find ("gunFire");
					chcc[cc].reload = chcc[cc].holdItem .GetComponent <weapon> ().bullets;
					chcc[cc].magazine = chcc[cc].holdItem .GetComponent <weapon> ().magazine;
				}
				chcc[cc].LookAtNow (playerNo);
				if (item.name == "cart") {
					if (English) { chcc[cc].showTalkText ("This is heavy");} else { chcc[cc].showTalkText ("重いよ"); }
				} else if (item.name == "bag" && chcc[cc].type >= 1 && chcc[cc].type <= 5) {
					if (English) { chcc[cc].showTalkText ("You don't\n need a\n textbook?");} else { chcc[cc].showTalkText ("教科書\n無くても\nいいのか？"); }
				} else {
					// With a wish still open, cc names the food it wanted and no score is sent.
					if (chcc[cc].wantAny != -1) {
						if (English) { chcc[cc].showTalkText (foods [chcc[cc].wantAny] + "\nquite unlike"); } else { chcc[cc].showTalkText (foods [chcc[cc].wantAny] + "と違う"); }
					} else {
						if (English) { chcc[cc].showTalkText ("Thank you!");}
						else { chcc[cc].showTalkText ("ありがとう"); }

						if (chcc[playerNo].isFoods (item)) {
							// Food raises the score by 20–49 only when hungry is above 50, but
							// eatFood starts whatever the hunger level.
							if (chcc[cc].hungry > 50) {
								float f = UnityEngine.Random.Range (20, 50);
								chcc[cc].sendEval0 (playerNo, f);
							}
							chcc[cc].StartCoroutine (chcc[cc].eatFood ());
						}
					}
				}
				// Only ordinary presents reach this point. The player's hand is cleared last,
				// after every check that reads item.
				chcc[cc].talkTimer = 1;
				chcc[playerNo].holdItem = null;
				chcc[playerNo].isItemHave = -1;
			}

			// Every path that doesn't return ends here with the panel hidden and isCommunicate
			// false. This includes janken, a failed sale and the coroutine-based requests.
			PanelImage.enabled = false;
			chcc[playerNo].isCommunicate = false;
		}
	}
}
