/*
 * Applies wardrobe items to character 2, saves and loads game state, and registers the scene's
 * characters. It also runs the in-game clock and class schedule, and provides small helpers for
 * animation, effects, audio and input. Every method reaches characters through ch (GameObjects)
 * and chcc (Character components), both indexed by character number, which Awake builds before
 * anything else runs. Start restores the env1 settings onto the player. It waits one frame before
 * applying hair, costume, cat ears and hat, then sets outlines. playSave writes env1 and the slot
 * data; playLoad reads the slot back into p1/p1b and copies it onto the characters.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DataUseful;

namespace Yandere
{
	public partial class Main : MonoBehaviour {

		/// <summary>
		/// Applies the wardrobe item with code b to character 2. Hair codes set hairNo and costume
		/// codes set cosNo, then reapply the look through setupHair. Accessory codes toggle: when
		/// FindDeep finds a descendant whose name contains the item name, that object is destroyed;
		/// otherwise a fresh prefab is instantiated and equipped with AcceEquip. The method is
		/// several separate if-blocks and else-if chains, but each code matches only one branch. A
		/// code that matches nothing changes nothing.
		/// </summary>
		public void setLockItems(int b)
		{
			// Shared counter for the loops that clear every entry of hats and the numbered
			// ribbons.
			int i;
			// Codes 58 to 67 map to hairNo 36 to 45 (hairNo = b - 22). For example, 67 gives 45
			// and 58 gives 36.
			if (b == 67) {
				chcc[2].hairNo = 45;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 66) {
				chcc[2].hairNo = 44;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 65) {
				chcc[2].hairNo = 43;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 64) {
				chcc[2].hairNo = 42;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 63) {
				chcc[2].hairNo = 41;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 62) {
				chcc[2].hairNo = 40;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 61) {
				chcc[2].hairNo = 39;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 60) {
				chcc[2].hairNo = 38;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 59) {
				chcc[2].hairNo = 37;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 58) {
				chcc[2].hairNo = 36;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			if (b == 57) {
				// Toggle: a worn witchCap is removed. Otherwise one is loaded from the hats
				// resource folder and equipped.
				GameObject hats2 = FindDeep(ch[2], "witchCap");
				if (hats2) {
					Destroy(hats2);
				} else {
					GameObject obj = Instantiate(Resources.Load("hats/witchCap")) as GameObject;
					// Removing "(Clone)" makes the instance name equal the lookup name, so the
					// next call's FindDeep sees the item as worn and takes it off.
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			if (b == 56) {
				GameObject hats2 = FindDeep(ch[2], "FoxEar");
				if (hats2) {
					Destroy(hats2);
				} else {
					GameObject obj = Instantiate(Resources.Load("FoxEar")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			if (b == 55) {
				GameObject hats2 = FindDeep(ch[2], "HairBand2");
				if (hats2) {
					Destroy(hats2);
				} else {
					GameObject obj = Instantiate(Resources.Load("HairBand2")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			// From here an else-if chain runs. Only the first matching code in it takes effect.
			if (b == 54) {
				chcc[2].hairNo = 35;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 53) {
				chcc[2].hairNo = 34;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 52) {
				// Costume 52 applies only to sex 0 with model 0 (cosNo 41) or model 1 (cosNo 38).
				// Other characters are left unchanged.
				if((chcc[2].sex==0)&&(chcc[2].model==0)){
					chcc[2].cosNo = 41;
					setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
                    // The mesh is assigned after setupHair, so it stays in place. setupHair only
                    // swaps the mesh for cosNo 0, 1, 8 to 10 and 13 to 23.
                    chcc[2].skinRender.sharedMesh = badGirlMesh;
				}
				if((chcc[2].sex==0)&&(chcc[2].model==1)){
					chcc[2].cosNo = 38;
					setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
                    chcc[2].skinRender.sharedMesh = badGirlMesh2;
				}
			} else if (b == 51) {
				GameObject worn = FindDeep(ch[2], "bigRibbon");
				if (worn) {
					Destroy(worn);
				} else {
					GameObject obj = Instantiate(Resources.Load("bigRibbon")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
					// The equipped big ribbon is also recorded in ribbonObj, as the numbered
					// ribbons are further down.
					chcc[2].ribbonObj = obj;
				}
			} else if (b == 50) {
				// Any soldier helmet is removed first, then the nurse hat is toggled.
				GameObject soldier = FindDeep(ch[2], "Soldier_helmet");
				if (soldier) {
					Destroy (soldier);
				}
				GameObject nurseHat = FindDeep(ch[2], "nurseHat");
				if (nurseHat) {
					Destroy (nurseHat);
				} else {
					GameObject obj = Instantiate(Resources.Load("nurseHat")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
            } else if (b == 49) {
                chcc[2].hairNo = 31;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 3) {
                // nekoMimi records the worn cat-ear variant: 1 is Neko02, 2 is Neko01, 3 is
                // Neko03. Codes 3, 2 and 38 follow the same pattern. If any variant is on, all
                // three are removed and nekoMimi returns to 0. If none is on, the other two are
                // cleared and this variant is equipped. Choosing a different variant while one is
                // worn therefore only takes the ears off, and a second press puts the new ones on.
                if (chcc[2].nekoMimi >= 1) {
                    GameObject neko = FindDeep(ch[2], "Neko01");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko02");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko03");
                    if (neko) {
                        Destroy(neko);
                    }
                    chcc[2].nekoMimi = 0;
                } else {
                    GameObject neko = FindDeep(ch[2], "Neko02");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko03");
                    if (neko) {
                        Destroy(neko);
                    }
                    chcc[2].nekoMimi = 1;
                    GameObject obj = Instantiate(Resources.Load("Neko02")) as GameObject;
                    obj.name = obj.name.Replace("(Clone)", string.Empty);
                    chcc[2].AcceEquip(obj);
                }
            } else if (b == 2) {
                if (chcc[2].nekoMimi >= 1) {
                    GameObject neko = FindDeep(ch[2], "Neko01");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko02");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko03");
                    if (neko) {
                        Destroy(neko);
                    }
                    chcc[2].nekoMimi = 0;
                } else {
                    GameObject neko = FindDeep(ch[2], "Neko01");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko03");
                    if (neko) {
                        Destroy(neko);
                    }
                    chcc[2].nekoMimi = 2;
                    GameObject obj = Instantiate(Resources.Load("Neko01")) as GameObject;
                    obj.name = obj.name.Replace("(Clone)", string.Empty);
                    chcc[2].AcceEquip(obj);
                }
            } else if (b == 38) {
                if (chcc[2].nekoMimi >= 1) {
                    GameObject neko = FindDeep(ch[2], "Neko01");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko02");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko03");
                    if (neko) {
                        Destroy(neko);
                    }
                    chcc[2].nekoMimi = 0;
                } else {
                    GameObject neko = FindDeep(ch[2], "Neko01");
                    if (neko) {
                        Destroy(neko);
                    }
                    neko = FindDeep(ch[2], "Neko02");
                    if (neko) {
                        Destroy(neko);
                    }
                    chcc[2].nekoMimi = 3;
                    // Neko03 is instantiated from gameItems[10] rather than loaded from Resources
                    // by name.
                    GameObject obj = Instantiate(gameItems[10]) as GameObject;
                    obj.name = obj.name.Replace("(Clone)", string.Empty);
                    chcc[2].AcceEquip(obj);
                }
            } else if (b == 43) {
                chcc[2].hairNo = 29;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 44) {
                chcc[2].hairNo = 30;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 42) {
                GameObject worn = FindDeep(ch[2], "scarf");
                if (worn) {
                    Destroy(worn);
                } else {
                    GameObject obj = Instantiate(Resources.Load("scarf")) as GameObject;
                    obj.name = obj.name.Replace("(Clone)", string.Empty);
                    chcc[2].AcceEquip(obj);
                }
            } else if (b == 41) {
                chcc[2].hairNo = 28;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 40) {
                chcc[2].hairNo = 27;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 39) {
                chcc[2].hairNo = 26;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 4) {
                chcc[2].hairNo = 17;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 22) {
                chcc[2].hairNo = 19;
                setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            }
				
			// Christmas hat: the helmet and Hairband are removed first. Putting the hat on also
			// destroys every name listed in hats, so only one hat stays on the head.
			if (b == 45) {
				GameObject soldier = FindDeep(ch[2], "Soldier_helmet");
				if (soldier) {
					Destroy (soldier);
				}
				soldier = FindDeep(ch[2], "Hairband");
				if (soldier) {
					Destroy (soldier);
				}
				GameObject xmasHat = FindDeep(ch[2], "XmasHat");
				if (xmasHat) {
					Destroy (xmasHat);
				} else {
					for(i=0; i<hats.Length; ++i){
						soldier = FindDeep(ch[2], hats[i]);
						if (soldier) {
							Destroy (soldier);
						}
					}
					GameObject obj = Instantiate(Resources.Load("hats/XmasHat")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}

			// Codes 46, 47 and 48 are the three health masks. Each one removes the other two, then
			// toggles its own.
			if (b == 46) {
				GameObject worn = FindDeep(ch[2], "healthMask2");
				if (worn) {
					Destroy(worn);
				}
				worn = FindDeep(ch[2], "healthMask3");
				if (worn) {
					Destroy(worn);
				}
				worn = FindDeep(ch[2], "healthMask");
				if (worn) {
					Destroy(worn);
				} else {
					GameObject obj = Instantiate(Resources.Load("healthMask")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			if (b == 47) {
				GameObject worn = FindDeep(ch[2], "healthMask");
				if (worn) {
					Destroy(worn);
				}
				worn = FindDeep(ch[2], "healthMask3");
				if (worn) {
					Destroy(worn);
				}
				worn = FindDeep(ch[2], "healthMask2");
				if (worn) {
					Destroy(worn);
				} else {
					GameObject obj = Instantiate(Resources.Load("healthMask2")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			if (b == 48) {
				GameObject worn = FindDeep(ch[2], "healthMask");
				if (worn) {
					Destroy(worn);
				}
				worn = FindDeep(ch[2], "healthMask2");
				if (worn) {
					Destroy(worn);
				}
				worn = FindDeep(ch[2], "healthMask3");
				if (worn) {
					Destroy(worn);
				} else {
					GameObject obj = Instantiate(Resources.Load("healthMask3")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}

			// Soldier helmet from gameItems[12]. Any police cap is removed first. Putting the
			// helmet on clears every hat in hats.
			if (b == 23) {
                GameObject policeCap = FindDeep(ch[2], "PoliceCap");
				if (policeCap) {
					Destroy (policeCap);
				}

				GameObject soldier = FindDeep(ch[2], "Soldier_helmet");
				if (soldier) {
					Destroy (soldier);
				} else {
					for(i=0; i<hats.Length; ++i){
						soldier = FindDeep(ch[2], hats[i]);
						if (soldier) {
							Destroy (soldier);
						}
					}

                    GameObject obj = Instantiate(gameItems[12]) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			// Police cap toggle, following the same pattern as the helmet. Putting it on clears
			// the helmet and every entry of hats.
			if (b == 30) {
				GameObject soldier = FindDeep(ch[2], "Soldier_helmet");
				if (soldier) {
					Destroy (soldier);
				}
				soldier = FindDeep(ch[2], "PoliceCap");
				if (soldier) {
					Destroy (soldier);
				} else {
					for(i=0; i<hats.Length; ++i){
						soldier = FindDeep(ch[2], hats[i]);
						if (soldier) {
							Destroy (soldier);
						}
					}
					GameObject obj = Instantiate(Resources.Load("hats/PoliceCap")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			// Ribbons: code 31 is "ribbon" and codes 32 to 37 are "ribbon 1" to "ribbon 6". All
			// worn ribbons are removed. putOn is cleared when a removed ribbon is the one chosen
			// by b, so choosing the worn ribbon takes it off, while choosing another one swaps in
			// a single press.
			if (b >= 31 && b <= 37) {
				bool putOn = true;
				GameObject ribbon = FindDeep(ch[2], "ribbon");
				if (ribbon) {
					if(b == 31){ putOn = false; }
					Destroy (ribbon);
				}
				// i runs over 1 to 6, and (b - 31) == i ties the match to the selected ribbon. For
				// example, b = 33 matches "ribbon 2".
				for (i = 1; i <= 6; i++) {
					ribbon = FindDeep(ch[2], "ribbon " + i);
					if (ribbon) {
						if((b - 31) == i){ putOn = false; }
						Destroy (ribbon);
					}
				}

				if (putOn) {
					GameObject obj;
					if(b == 31){
						obj = Instantiate (Resources.Load ("ribbon")) as GameObject;
					}else{
						// For example, b = 35 loads "ribbon 4".
						obj = Instantiate (Resources.Load ("ribbon " + (b-31))) as GameObject;
					}
					obj.name = obj.name.Replace ("(Clone)", string.Empty);
					chcc [2].AcceEquip (obj);
					chcc [2].ribbonObj = obj;
				}
			}
			// Hairband toggle, instantiated from gameItems[0].
			if (b == 24) {
				GameObject ribbon2 = FindDeep(ch[2], "Hairband");
				if (ribbon2) {
					Destroy (ribbon2);
				} else {
					GameObject obj = Instantiate (gameItems [0]) as GameObject;
					obj.name = obj.name.Replace ("(Clone)", string.Empty);
					chcc [2].AcceEquip (obj);
				}
			}
			if (b == 25) {
				chcc[2].hairNo = 22;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			}
			// A new else-if chain starts here. Code 25 above is handled separately and is never
			// also matched here.
			if (b == 26) {
				chcc[2].hairNo = 23;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 27) {
				// Costume 27 sets the long-skirt flag as well as cosNo 25.
				chcc[2].isLongSkirt = true;
				chcc[2].cosNo = 25;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 28) {
				chcc[2].hairNo = 24;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 29) {
				chcc[2].hairNo = 25;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b >= 5 && b <= 15) {
				chcc[2].cosNo = (b + 9);
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
            } else if (b == 16) {
                GameObject headphone = FindDeep(ch[2], "Headphone");
                if (headphone) {
                    Destroy (headphone);
                }
                if (chcc [2].headphone == b) {
                    chcc [2].headphone = 0;
                } else {
                    if (chcc [2].headphone != b) {
                        chcc [2].headphone = b;
                        GameObject obj = Instantiate (Resources.Load ("Headphone")) as GameObject;
                        obj.name = obj.name.Replace ("(Clone)", string.Empty);
                        chcc [2].AcceEquip (obj);
                    }
                }
            } else if (b >= 17 && b <= 21) {
                GameObject headphone = FindDeep(ch[2], "Headphone");
                if (headphone) {
                    Destroy (headphone);
                }
                if (chcc [2].headphone == b) {
                    chcc [2].headphone = 0;
                } else {
                    if (chcc [2].headphone != b) {
                        chcc [2].headphone = b;
                        // Codes 17 to 21 load "Headphone2" to "Headphone6" (b - 15). For example,
                        // b = 19 loads "Headphone4".
                        GameObject obj = Instantiate (Resources.Load ("Headphone" + (b-15).ToString ())) as GameObject;
                        // Removing the number together with "(Clone)" leaves every variant named
                        // "Headphone". For example, "Headphone4(Clone)" becomes "Headphone", which
                        // is the name both headphone branches search for.
                        obj.name = obj.name.Replace ((b-15).ToString () + "(Clone)", string.Empty);
                        chcc [2].AcceEquip (obj);
                    }
                }
            }
        }

		/// <summary>
		/// Loads slot no: 1 reads keys "p1" and "p1b", and any other value reads "p2" and "p2b".
		/// Loaded data goes into p2/p2b. Fresh p1/p1b objects are filled from them by userCopy and
		/// userCopy2, and copyUser2chcc then pushes p1/p1b onto the characters. The clock is reset
		/// to morning.
		/// </summary>
		public void playLoad(int no){
			string strName = string.Empty;

			// 普通にロード
			if (no == 1) {
				strName = "p1";
			} else {
				strName = "p2";
			}
			// GetClass receives a new empty user as its second argument.
			p2 = SaveData.GetClass<user>(strName, new user());
			p1 = new user();
			userCopy();

			// 普通にロード2
			if (no == 1) {
				strName = "p1b";
			} else {
				strName = "p2b";
			}
			p2b = SaveData.GetClass<user2>(strName, new user2());
			p1b = new user2();
			userCopy2();

			// 特殊
			state = 12;
			// 7 * 60 * 60 = 25200 puts the clock at 7:00, in the same units Update uses.
			datetime = 7*60*60;
			// With timeSchedule at 0, the 7:00 entry (420 * 60 = 25200) is due again and fires on
			// the next Update.
			timeSchedule = 0.0f;   // これハックしてる。0にしないと0時00分に彼女死ぬ

			// This runs after state and the clock are set. It also restores day, which the
			// schedule's day % 7 filter reads.
			copyUser2chcc();
			if (English) {
				chcc[2].showMessage("Load Game: Time goes back to morning \n but Eval and Money are restored");
			} else {
				chcc[2].showMessage("ロードゲームでは時間は朝に戻ります\n信頼度や所持金は保存されています。");
			}
		}

        /// <summary>
        /// These name lookups pass the same index to the character's own method.
        /// </summary>
        string getName(int no2)
        {
            return chcc[no2].getName(no2);
        }
        string getFname(int no2)
        {
            return chcc[no2].getFname(no2);
        }
        string getLname(int no2)
        {
            return chcc[no2].getLname(no2);
        }

		/// <summary>
		/// Saves to slot no using the same key pairs as playLoad. envSave runs first, so settings
		/// and appearance are written before the slot data. copyChcc2user then rebuilds p1 and p1b
		/// from the live characters.
		/// </summary>
		public void playSave(int no){
			envSave();
			copyChcc2user();
			string strName = string.Empty;

			// プレーヤの保存
			if (no == 1) {
				strName = "p1";
			} else {
				strName = "p2";
			}
			// SaveData.Save follows each SetClass, so the first key is already written if the
			// second one fails.
			SaveData.SetClass(strName, p1);
			SaveData.Save();

			// プレーヤの保存
			if (no == 1) {
				strName = "p1b";
			} else {
				strName = "p2b";
			}
			SaveData.SetClass(strName, p1b);
			SaveData.Save();
			if (English) {
				chcc[2].showMessage("SAVE GAME");
			} else {
				chcc[2].showMessage("ゲームセーブ");
			}
		}


		/// <summary>
		///  Create data
		/// </summary>
		public void envSave(){
			// Copies settings and the player's look (chcc[playerNo]) into env1, which Start reads
			// back when the scene loads.
			env1.uuid = uuid;
			env1.axis = axis;
			env1.BloodOK = BloodOk;
			env1.ZombieSpawn = ZombieSpawn;

			env1.clubNo = chcc[playerNo].clubNo;
			env1.sex = chcc[playerNo].sex;
			env1.hairNo = chcc[playerNo].hairNo;
			env1.rev = chcc[playerNo].rev;
			env1.hairColor = chcc[playerNo].hairColor;
			env1.megane = chcc[playerNo].megane;
			env1.eyeColor = chcc[playerNo].eyeColor;
			env1.cosNo = chcc[playerNo].cosNo;        
			// The kill count is only ever raised, so env1 keeps the highest value seen. For
			// example, a stored 12 stays 12 when the player now has 8.
			if(env1.zombieKillerCount < chcc[playerNo].zombieKillCount){
				env1.zombieKillerCount = chcc[playerNo].zombieKillCount;
			}
			env1.hatNo = chcc[playerNo].hatNo;
			env1.nekoMimi = chcc[playerNo].nekoMimi;

			// Writes under the fixed key "env1", shared by both save slots.
			SaveData.SetClass("env1", env1);
			SaveData.Save();
		}
		/// <summary>
		/// Stores mission progress under its own key "mis1", separate from the save slots.
		/// </summary>
		public void missionSave(){
			SaveData.SetClass("mis1", mis1);
			SaveData.Save();
		}

		// キャラ登録 (キャラ番号順)・言語 : キャラのStartより先に必要
		void Awake(){
			// English is true for every language except Japanese, including Spanish. TL then
			// switches English text to Spanish.
			English = Application.systemLanguage != SystemLanguage.Japanese;
			Spanish = Application.systemLanguage == SystemLanguage.Spanish;
			canvas = GameObject.Find("/Canvas");
			ch = new System.Collections.Generic.List<GameObject>();
			chcc = new System.Collections.Generic.List<Character>();
			foreach (Character c in FindObjectsOfType<Character>()) {
				// The lists are padded with nulls so that list index equals c.no even when numbers
				// have gaps. For example, characters 0 and 3 give length 4, with slots 1 and 2
				// null. A repeated number keeps the last component enumerated.
				while (chcc.Count <= c.no) {
					ch.Add(null);
					chcc.Add(null);
				}
				ch[c.no] = c.gameObject;
				chcc[c.no] = c;
				// If several characters share type 4 or type 2, the last one enumerated wins.
				if (c.type == 4) nurseNo = c.no;
				if (c.type == 2) shopperNo = c.no;
			}
			// playerNo is fixed at 2, the same index setLockItems edits.
			playerNo = 2;
			// 生徒の椅子 (キャラ番号順)・自由席・トイレの位置 (staticはLoadLevelの後も残るので空きに戻す)
			studentChair.Clear();
			// These statics survive a level load, so they are emptied here before the chairs are
			// looked up again.
			Array.Clear(startStudy, 0, startStudy.Length);
			for (int i = 0; i < FreeSeats.Length; i++) FreeSeats[i] = sittingSeat[i] = -1;
			Toilet01 = Toilet02 = measure1 = measure2 = -1;
			isGameOver = false;
			// One entry per seat, classMax * classStudentMax in total. A chair named "/Chair (i)"
			// that is not found is added as null, because GameObject.Find returns null.
			for (int i = 0; i < classMax * classStudentMax; i++) studentChair.Add(GameObject.Find("/Chair (" + i + ")"));
			for (int i = 0; i < freeSeat.Length; i++) freeSeat[i] = GameObject.Find("/School/FreeSeat/Chair (" + i + ")");
			Toilet01Pos = GameObject.Find("/School/Toilet/Toilet01");
			Toilet02Pos = GameObject.Find("/School/Toilet/Toilet02");
		}

		// 設定・ミッション・多言語の読込, 最後にloadCompleteでキャラが動き出す
		System.Collections.IEnumerator Start(){
			// GetClass receives new empty envData and missionData objects as its second argument.
			env1 = SaveData.GetClass<envData>("env1", new envData());
			mis1 = SaveData.GetClass<missionData>("mis1", new missionData());

			// envSaveで保存した値を戻す
			uuid = env1.uuid;
			axis = env1.axis;
			BloodOk = env1.BloodOK;
			ZombieSpawn = env1.ZombieSpawn;
			// Only appearance, club, kill count and hat go back to the player here. Cat ears are
			// restored later through setLockItems.
			Character p = chcc[playerNo];
			p.clubNo = env1.clubNo;
			p.sex = env1.sex;
			p.hairNo = env1.hairNo;
			p.rev = env1.rev;
			p.hairColor = env1.hairColor;
			p.megane = env1.megane;
			p.eyeColor = env1.eyeColor;
			p.cosNo = env1.cosNo;
			p.zombieKillCount = env1.zombieKillerCount;
			p.hatNo = env1.hatNo;
			// Club 102 attaches the arm band under the player's LeftArm with a fixed local
			// position and rotation, and uses material armBands[3].
			if (p.clubNo == 102) { // 生徒会の腕章 (入会時と同じ)
				GameObject armBandTmp = Instantiate((GameObject)Resources.Load("Yandere/ArmBand"), Vector3.zero, Quaternion.identity, FindDeep(ch[playerNo], "LeftArm").transform);
				armBandTmp.name = armBandTmp.name.Replace("(Clone)", string.Empty);
				armBandTmp.transform.localPosition = new Vector3(-0.08f, -0.008f, 0.003f);
				armBandTmp.transform.localRotation = Quaternion.Euler(-85.36f, 194.9f, 73.9f);
				p.armBand = armBandTmp.GetComponent<MeshRenderer>();
				p.armBand.sharedMaterial = armBands[3];
				p.isArmBand = true;
			}

			loadMultiLang();
			setButton();
			// The chat and ghost coroutines start only when their settings enable them.
			if (env1.chatOnOff) {
				StartCoroutine(ChatUpdate());
				webGetKujiNumber();
			}
			if (env1.ghostMax > 0) {
				StartCoroutine(UserUpdate());
				StartCoroutine(CmdUpdate());
			}
			// Both flags are set before the frame wait, so they are already true when the look is
			// applied.
			loadComplete = true;
			loadComplete3 = true;
			yield return null; // 見た目 (髪・衣装・枠線) はキャラのStart (playerHead・skinRender) の後
			// Setting the clock to 7:00 lets the 7:00 schedule entry fire on the following Update.
			datetime = 7 * 60 * 60;	// 時間割 (7:00 登校) はキャラの骨 (setupNPC, 最初のUpdate) が揃ってから
			setupHair(playerNo, p.hairNo, p.rev, p.hairColor, p.eyeColor, p.megane, p.cosNo);
			// 猫耳 (setLockItemsが番号も戻す)
			if (env1.nekoMimi > 0) {
				// env1.nekoMimi 1, 2 and 3 pick codes 3, 2 and 38. These equip Neko02, Neko01 and
				// Neko03, and setLockItems also sets nekoMimi back to 1, 2 or 3. For example, a
				// stored 2 picks index 1, which is code 2, which equips Neko01.
				setLockItems(new[] { 3, 2, 38 }[env1.nekoMimi - 1]);
			}
			// hatNo is a 1-based index into hats. For example, hatNo 3 loads hats[2].
			if (p.hatNo > 0) {
				GameObject hat = Instantiate(Resources.Load("hats/" + hats[p.hatNo - 1])) as GameObject;
				// The instance gets the bare hat name so that FindDeep, isHat and hatNo recognise
				// it.
				hat.name = hats[p.hatNo - 1];
				p.AcceEquip(hat);
			}
			// Outlines are set last so the shader also reaches materials that setupHair and
			// costumeEyeChange assigned.
			setOutline();
		}

		// 時間割 (時刻[分], キャラの状態, 曜日 day%7 (-1:毎日)) : 7:00 登校, 授業の終わり 8:30～13:30, 14:30 本日の授業の終わり,
		// 月曜 8:35 全校集会, 火曜 8:35 身体測定, 12:30～12:55 掃除, 月曜 13:00 茶道の授業 (taikuNo 10), 18:00 部活の終わり (8:帰り道)
		static readonly int[,] schedule = {
			{ 7 * 60, 7, -1 }, { 8 * 60 + 30, 14, -1 }, { 8 * 60 + 35, 30, 0 }, { 8 * 60 + 35, 31, 1 }, { 9 * 60 + 30, 14, -1 },
			{ 10 * 60 + 30, 14, -1 }, { 11 * 60 + 30, 14, -1 }, { 12 * 60 + 30, 50, -1 }, { 12 * 60 + 55, 0, -1 }, { 13 * 60, 5, 0 },
			{ 13 * 60 + 30, 14, -1 }, { 14 * 60 + 30, 15, -1 }, { 18 * 60, 8, -1 } };
		// 18時 (夜遊びは22時～7時) に終わる長い活動 : 部活 (15:授業の終わりから), 図書室, 生徒会, 海, カフェ, メイド,
		// 全校集会, 身体測定, 掃除, 茶道
		static readonly int[] activities = { 15, 9, 10, 23, 25, 29, 43, 44, 45, 46, 38, 39, 40, 34, 35, 30, 31, 50, 53 };

		// 時間割の状態を受ける人か : 登校は家か暇な人 (夜に購買で店員を待つ人も), 授業の終わりは教室 (茶道の授業) の人,
		// 帰り道は長い活動の人, 掃除の終わり (0) は掃除の人, 行事は暇な人 (全校集会は先生も, 茶道は制服の生徒)
		bool onSchedule(Character c, int plan)
		{
			// Plan 7 accepts characters in states 0, 24, 32 or 16.
			if (plan == 7) {
				return c.state == 0 || c.state == 24 || c.state == 32 || c.state == 16;
			}
			// The class-end plans (14, 15) accept state 11 or anyone with a nonzero taikuNo.
			if (plan == 14 || plan == 15) {
				return c.state == 11 || c.taikuNo != 0;
			}
			// Plan 8 accepts anyone whose state is listed in activities.
			if (plan == 8) {
				return Array.IndexOf(activities, c.state) >= 0;
			}
			if (plan == 0) {
				return c.state == 50;
			}
			// Any other plan needs an idle character (state 0). Plan 30 takes every type. Other
			// plans take only type 0, and plan 5 also requires a uniform. For example, plan 31
			// goes to idle students, and plan 5 to idle students in uniform.
			return c.state == 0 && (plan == 30 || (c.type == 0 && (plan != 5 || c.isUniform(c.no))));
		}

		// 時計 : ゲーム内1分 = 1秒, 24時で翌日
		void Update()
		{
			// One real second adds 60, so datetime counts game seconds. Schedule minutes are
			// multiplied by 60: 8:30 is 510 minutes, which is 30600.
			datetime += Time.deltaTime * 60f;
			// At 86400 the clock wraps and day increases. timeSchedule returns to 0 so the morning
			// entries can fire again, and startStudy is cleared.
			if (datetime >= 24 * 60 * 60) {
				datetime -= 24 * 60 * 60;
				day++;
				timeSchedule = 0f;
				for (int i = 0; i < startStudy.Length; i++) {
					startStudy[i] = false;
				}
			}
			// 時間割の時刻が来たら、その時刻の状態を受ける人 (onSchedule) の状態を変える
			int plan = -1;
			for (int i = 0; i < schedule.GetLength(0); i++) {
				// An entry fires once its time has come and timeSchedule is still earlier than
				// that time. Entries are in time order, so if several are due in one frame, the
				// last one sets plan and state.
				if (datetime < schedule[i, 0] * 60 || timeSchedule >= schedule[i, 0] * 60) {
					continue;
				}
				// Column 2 is -1 for every day, or a value that must equal day % 7. For example,
				// at 8:35 day % 7 == 0 takes plan 30 and 1 takes plan 31.
				if (schedule[i, 2] >= 0 && schedule[i, 2] != day % 7) {
					continue;
				}
				timeSchedule = schedule[i, 0] * 60;
				state = plan = schedule[i, 1];
				// Every class end clears startStudy, so each class has to be started again.
				if (plan == 14 || plan == 15) {
					for (int k = 0; k < startStudy.Length; k++) {
						startStudy[k] = false;
					}
				}
			}
			// その状態を配り、夜は外履きで暇な人を家に、22時～7時は長い活動の人 (22時～6時は暇な人も) を帰り道に、7時～8時はまだ家の人を学校に送る
			// (出番のない生徒と操作中のプレーヤは除く)
			foreach (Character c in chcc) {
				// 家で消えた人 (8番以降) も朝は家から登校する
				if (plan == 7 && c != null && c.isExit && !c.isDead) {
					// Characters that left at home come back at the 7:00 entry unless they are
					// dead.
					c.isExit = false;
					c.state = 0;
				}
				// 登校 (7) は町の人 (40～49) にも配る: 登校・下校の動きは40以上を暇 (0) にする
				if (c == null || c.type >= 50 || (c.type > 5 && plan != 7) || c.isDead || c.isExit || (c.no == playerNo && !Auto)) {
					// Skipped: null slots, type 50 or above, types above 5 except for plan 7, dead
					// or exited characters, and the player unless Auto is on.
					continue;
				}
				// A studentMax of -1 means no cap. Otherwise students numbered above it get no
				// schedule.
				if (c.type == 0 && env1.studentMax != -1 && c.no > env1.studentMax) {
					continue;
				}
				// 行事と終わりの時刻は話も終え、話の前の状態で受ける
				if (plan >= 0 && (plan != 7 && plan != 14 && plan != 15 || c.taikuNo != 0) && c.isCommunicate) {
					// Event plans end every ongoing talk. Plans 7, 14 and 15 end it only for
					// characters with a nonzero taikuNo.
					c.stopTalkingEachOther();
				}
				// The branches below are checked in order, and each character takes at most one. A
				// schedule assignment comes first, with taikuNo 10 only for plan 5.
				if (plan >= 0 && onSchedule(c, plan)) {
					c.taikuNo = plan == 5 ? 10 : 0;
					c.state = plan;
					c.newGoal();
				} else if ((datetime >= 18 * 3600 || datetime < 6 * 3600 && day > 0) && c.state == 0 && c.shoes == 0) {
					// 夜 (18時～6時, 初日は7時から)
					c.state = 13;
					c.newGoal();
				} else if ((datetime >= 22 * 3600 || datetime < 7 * 3600) && onSchedule(c, 8)) {
					c.state = 8;
					c.newGoal();
				} else if ((datetime >= 22 * 3600 || datetime < 6 * 3600 && day > 0) && c.state == 0) {
					// 夜更け (22時～6時) は上履きで暇な人も帰り道に
					c.state = 8;
					c.newGoal();
				} else if (datetime >= 7 * 3600 && datetime < 8 * 3600 && (c.state == 24 || c.state == 32)) {
					// 7時に話していた人も家を出る
					c.state = 7;
					c.newGoal();
				} else if (c.type == 0 && (c.state == 38 || c.state == 39) && datetime >= 8 * 3600 && datetime < 15 * 3600) {
					// 授業の時刻 (stateCheckUpdate) は図書室・生徒会の生徒も暇にして授業へ
					if (datetime % 3600 < 1800 && (int)(datetime / 3600) != 12) {
						c.state = 0;
					}
				}
				// 授業 (11) の始まり: 担任 (職員室へ向かう) は受け持ちの教室の教壇 (Teacher) へ。着くと授業が始まる (startStudy)
				if (c.type == 1 && c.state == 11 && c.goal && c.goal.name != "Teacher") {
					// Teachers numbered above TeacherStartNo use "ClassRoom (k)" with k = no -
					// TeacherStartNo. For example, TeacherStartNo + 2 uses "ClassRoom (2)". Others
					// use "ClassRoom".
					string room = "/School/ClassRoom" + (c.no > TeacherStartNo ? " (" + (c.no - TeacherStartNo) + ")" : "");
					c.newGoal0(11, GameObject.Find(room + "/Teacher"));
				}
			}
		}

		/// <summary>
		///  ミッション達成 (0:未達成 1:達成:報酬受取可 2:報酬受取済)
		/// </summary>
		public void SetMissionComplete(int no){
			// Only a 0 moves to 1 and triggers a save. Repeated calls, or a reward already claimed
			// (2), change nothing.
			if (mis1.locked[no] == 0) {
				mis1.locked[no] = 1;
				missionSave();
			}
		}

		// 多言語変換 (英語の文をスペイン語に) 無い時はそのまま
		public string TL(string text){
			// The English text is the lookup key. It is returned unchanged when Spanish is off or
			// no translation exists.
			if (Spanish && MultiLang.ContainsKey(text)) {
				return (string)MultiLang[text];
			}
			return text;
		}

		// 子孫を名前(部分一致)で探す
		GameObject FindDeep(GameObject self, string name){
			// GetComponentsInChildren includes self and, by default, skips inactive objects. The
			// first name containing the given text wins, so a short name can match a longer one.
			foreach (Transform t in self.GetComponentsInChildren<Transform>()) {
				if (t.name.IndexOf(name) >= 0) {
					return t.gameObject;
				}
			}
			return null;
		}

		// 直下の子を名前で表示/非表示
		void SetActive(GameObject parent, string name, bool b){
			// Only direct children are searched, the name must match exactly, and only the first
			// match is switched.
			foreach (Transform ob in parent.transform) {
				if (ob.name == name) {
					ob.gameObject.SetActive(b);
					return;
				}
			}
		}

		// じゃんけんの手を出す 0:グー 1:チョキ 2:パー
		int jankenPose(int no){
			// Random.Range with ints excludes the upper bound, so hand is 0, 1 or 2.
			int hand = UnityEngine.Random.Range(0, 3);
			if (hand == 0) { chcc[no].anim.CrossFade("JankenGu", 0); }
			else if (hand == 1) { chcc[no].anim.CrossFade("JankenChoki", 0); }
			else { chcc[no].anim.CrossFade("JankenPa", 0); }
			return hand;
		}

		// じゃんけんの結果
		System.Collections.IEnumerator jankenResult(int no1, int hand1, int no2, int hand2){
			string[] handE = { "Rock", "Scissors", "Paper" };
			string[] handJ = { "グー", "チョキ", "パー" };
			chcc[no2].LookAtNow(no1);
			if (English) { chcc[no2].showTalkText(handE[hand2]); } else { chcc[no2].showTalkText(handJ[hand2]); }
			yield return new WaitForSeconds(1.5f);

			// The + 3 keeps the value non-negative, because C# % keeps the sign. For example, rock
			// 0 against scissors 1 gives (0 - 1 + 3) % 3 = 2, so no1 wins. Scissors 1 against rock
			// 0 gives 1, so no1 loses.
			int result = (hand1 - hand2 + 3) % 3; // 0:あいこ 1:no1の負け 2:no1の勝ち
			if (result == 0) {
				if (English) { chcc[no2].showTalkText("Draw"); } else { chcc[no2].showTalkText("あいこ"); }
			} else if (result == 2) {
				chcc[no1].anim.SetTrigger("Joy");
				chcc[no2].anim.SetTrigger("Sad");
				if (English) { chcc[no2].showTalkText("You win"); } else { chcc[no2].showTalkText("負けた"); }
			} else {
				chcc[no1].anim.SetTrigger("Sad");
				if (English) { chcc[no2].showTalkText("I win!"); } else { chcc[no2].showTalkText("勝った！"); }
			}
			chcc[no2].talkTimer = 1;
		}

		// 帽子か
		bool isHat(string name){
			// Both lookups match exact names. hatNo returns 0 for an unknown name (-1 + 1), and
			// hats[0] gives 1, matching Start's hats[hatNo - 1].
			return Array.IndexOf(hats, name) >= 0;
		}
		// 帽子番号 (0は帽子なし)
		int hatNo(string name){
			return Array.IndexOf(hats, name) + 1;
		}
		// 猫耳か
		bool isNekoMimi(string name){
			return nekoMimiNo(name) > 0;
		}
		// 猫耳番号 Neko02:1 Neko01:2 Neko03:3 (0はなし)
		int nekoMimiNo(string name){
			// These numbers match the nekoMimi values setLockItems stores and the mapping Start
			// uses.
			if (name == "Neko02") return 1;
			if (name == "Neko01") return 2;
			if (name == "Neko03") return 3;
			return 0;
		}

		/// <summary>
		///  髪型・眼鏡・衣装を適用
		/// </summary>
		public void setupHair(int no, int hairNo, bool rev, int hairColor, int eyeColor, int megane, int cosNo){
			Character c = chcc[no];
			// Hair and glasses change only for models 0 and 1 that have a playerHead.
			if (c.playerHead != null && c.model <= 1) {
				// For example, hairNo 7 gives "Hair007" and hairNo 35 gives "Hair0035". Only the
				// renderer with exactly that name stays enabled.
				string hairName = "Hair00" + hairNo.ToString();
				// megane 0 hides every pair of glasses, 1 shows "megane", and n of 2 or more shows
				// "megane" + n.
				string meganeName = (megane >= 2) ? "megane" + megane : "megane";
				foreach (MeshRenderer r in c.playerHead.GetComponentsInChildren<MeshRenderer>()) {
					if (c.sex == 0 && r.name.StartsWith("Hair00")) {
						r.enabled = (r.name == hairName);
						Vector3 s = r.transform.localScale;
						// The sign is taken from rev using Abs, so repeating the call with the
						// same rev gives the same orientation.
						r.transform.localScale = new Vector3(rev ? -Mathf.Abs(s.x) : Mathf.Abs(s.x), s.y, s.z); // 左右反転
					}
					if (r.name.StartsWith("megane")) {
						r.enabled = (megane >= 1 && r.name == meganeName);
					}
				}
				c.myHairMeganeSetup();
			}
			// 衣装のメッシュ (LODの近距離と同じ)
			if (c.sex == 0 && c.model <= 1 && c.skinRender) {
				// cosNo 0 uses meshes[0], and cosNo 1, 8 to 10 and 13 to 23 use meshes[1]. Any
				// other cosNo keeps the current mesh, which is how setLockItems' badGirlMesh
				// survives.
				Mesh[] meshes = (c.model == 0) ? humanoidMeshes : humanoidMeshes2;
				if (cosNo == 0) {
					c.skinRender.sharedMesh = meshes[0];
				} else if (cosNo >= 8 && cosNo <= 10 || (cosNo >= 13 && cosNo <= 23 || cosNo == 1)) {
					c.skinRender.sharedMesh = meshes[1];
				}
			}
			// The materials are updated for every character, even when the branches above did
			// nothing.
			costumeEyeChange(no, cosNo, eyeColor, 0);
		}

		// キャラごとの顔マテリアル (LODから戻す時用)
		System.Collections.Generic.Dictionary<int, Material> faceMaterials = new System.Collections.Generic.Dictionary<int, Material>();

		// 衣装と目(顔)のマテリアルを適用 flag 1:LODから戻す時
		public void costumeEyeChange(int no, int cosNo, int eyeColor, int flag = 0){
			SkinnedMeshRenderer sr = chcc[no].skinRender;
			// Slot 0 holds the face and slot 1 the costume.
			if (sr == null || sr.sharedMaterials.Length < 2) return; // 顔と衣装の2枠が必要
			Material[] mats = sr.sharedMaterials;
			// While the LOD face is shown, the cached face for this character goes back in.
			// Otherwise the current face is cached for later.
			if (mats[0] == LODFaceMat) {
				if (faceMaterials.ContainsKey(no)) mats[0] = faceMaterials[no];
			} else {
				faceMaterials[no] = mats[0];
			}
			mats[1] = costuneMaterials[cosNo];
			// The sharedMaterials getter returns a copy of the array, so the edited array has to
			// be assigned back.
			sr.sharedMaterials = mats;
		}

		// 洋服チケット番号から衣装番号 (制服設定と同じ番号 モデル別)
		public int getTicket2CosNo(int ticketNo, int model){
			// The two tables list costume numbers for model 0 and for any other model. For
			// example, ticket 5 gives 36 for model 0 and 33 for model 1.
			int[] cos0 = { 1, 0, 30, 31, 1, 36, 37, 38, 42, 43, 44 };
			int[] cos1 = { 1, 0, 30, 31, 1, 33, 34, 35, 39, 40, 41 };
			// Ticket 4 returns 0 or 1 at random. An out-of-range ticket returns 0.
			if (ticketNo == 4) return UnityEngine.Random.Range(0, 2); // ランダム 0か1
			if (ticketNo < 0 || ticketNo >= cos0.Length) return 0;
			return (model == 0) ? cos0[ticketNo] : cos1[ticketNo];
		}

		// キャラ枠線 ON/OFF
		public void setOutline(){
			// Each character's shared materials get the shader, so every renderer using the same
			// material changes too.
			Shader sh = Shader.Find(env1.outline ? "Toon/Basic Outline" : "Toon/Basic");
			for (int i = 0; i < chcc.Count; i++) {
				if (chcc[i] == null || chcc[i].skinRender == null) continue;
				foreach (Material m in chcc[i].skinRender.sharedMaterials) {
					if (m) m.shader = sh;
				}
			}
		}

		// ロードしたデータをコピー
		void userCopy(){
			// Only day, hp, inteli, clubNo and zombieKillCount travel in the user object.
			p1.day = p2.day;
			p1.hp = p2.hp;
			p1.inteli = p2.inteli;
			p1.clubNo = p2.clubNo;
			p1.zombieKillCount = p2.zombieKillCount;
		}
		void userCopy2(){
			// The arrays are cloned so that p1b does not share arrays with the loaded p2b.
			p1b.reputation = (float[])p2b.reputation.Clone();
			p1b.money = (int[])p2b.money.Clone();
			p1b.lover = (int[])p2b.lover.Clone();
		}
		// セーブデータをキャラに反映
		void copyUser2chcc(){
			// The player's stats come from p1. Per-character data is restored for every slot
			// below.
			day = p1.day;
			chcc[playerNo].hp = p1.hp;
			chcc[playerNo].inteli = p1.inteli;
			chcc[playerNo].clubNo = p1.clubNo;
			chcc[playerNo].zombieKillCount = p1.zombieKillCount;
			// Bounded by both chcc.Count and the saved length, so a save with fewer entries fills
			// only the leading characters. Null slots are skipped. The reputation value is each
			// character's opinion of the player.
			for (int i = 0; i < chcc.Count && i < p1b.money.Length; i++) {
				if (chcc[i] == null) continue;
				chcc[i].reputation[playerNo] = p1b.reputation[i];
				chcc[i].money = p1b.money[i];
				chcc[i].lover = p1b.lover[i];
			}
		}
		// キャラをセーブデータに
		void copyChcc2user(){
			// Builds new p1 and p1b from the live characters, with arrays sized to chcc.Count.
			p1 = new user();
			p1.day = day;
			p1.hp = chcc[playerNo].hp;
			p1.inteli = chcc[playerNo].inteli;
			p1.clubNo = chcc[playerNo].clubNo;
			p1.zombieKillCount = chcc[playerNo].zombieKillCount;
			p1b = new user2();
			p1b.reputation = new float[chcc.Count];
			p1b.money = new int[chcc.Count];
			p1b.lover = new int[chcc.Count];
			for (int i = 0; i < chcc.Count; i++) {
				// Null slots save lover as -1 and leave reputation and money at 0.
				p1b.lover[i] = -1;
				if (chcc[i] == null) continue;
				p1b.reputation[i] = chcc[i].reputation[playerNo];
				p1b.money[i] = chcc[i].money;
				p1b.lover[i] = chcc[i].lover;
			}
		}

		// 一緒に乗る恋人 (いなければ-1)
		public int getLover(int no){
			// Returns -1 unless the lover index is set, the slot exists, and the lover is alive,
			// awake, present, below type 50 and within 3 units.
			int lover = chcc[no].lover;
			if (lover < 0 || chcc[lover] == null) return -1;
			if (chcc[lover].isDead || chcc[lover].isSleep || chcc[lover].isExit || chcc[lover].type >= 50) return -1;
			if (Vector3.Distance(ch[no].transform.position, ch[lover].transform.position) > 3f) return -1;
			return lover;
		}

		// 血しぶき
		public void getBloodFlush(Vector3 pos, GameObject target){
			// Needs blood enabled and a platform other than iOS. The effect follows target and is
			// removed after 3 seconds.
			if (BloodOk && caniOS()) {
				GameObject obj = Instantiate(bloodEffect, pos, Quaternion.identity, target.transform);
				Destroy(obj, 3f);
			}
		}

		// コインを落とす (100円で1枚 最大10枚)
		public void dropCoin(float value, Vector3 pos){
			GameObject coin = Resources.Load("coin") as GameObject;
			// One coin per 100, clamped to 1 to 10. For example, 50 gives 1, 350 gives 3 and 2500
			// gives 10. If the prefab is missing, none are spawned.
			int n = Mathf.Clamp((int)(value / 100f), 1, 10);
			for (int i = 0; i < n && coin; i++) {
				Vector3 v = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 1f, UnityEngine.Random.Range(-0.5f, 0.5f));
				GameObject obj = Instantiate(coin, pos + v, Quaternion.identity);
				obj.name = obj.name.Replace("(Clone)", string.Empty);
				Destroy(obj, 10f);
			}
		}

		// 踊る
		public void dance(int no){
			string[] dances = { "Dance", "Dance2", "Dance3", "Dance4", "Dance5" };
			chcc[no].anim.CrossFade(dances[UnityEngine.Random.Range(0, dances.Length)], 0);
		}

		// 全員のnoに対する評判を変える
		public void setAllReputation(int no, float v){
			// Adds v to every other character's opinion of no, clamped to -100 to 700. The
			// character itself, null, dead and type 50 or above are skipped. For example, 690 + 20
			// gives 700.
			for (int i = 0; i < chcc.Count; i++) {
				if (i == no || chcc[i] == null || chcc[i].isDead || chcc[i].type >= 50) continue;
				chcc[i].reputation[no] += v;
				if (chcc[i].reputation[no] > 700) chcc[i].reputation[no] = 700;
				if (chcc[i].reputation[no] < -100) chcc[i].reputation[no] = -100;
			}
		}

		// 足音などのループ音
		public void playSoundLoop2(AudioClip au){
			// Setting a new clip and calling Play restarts the loop at the env1.vol2 volume.
			audioSource2.volume = env1.vol2;
			audioSource2.loop = true;
			audioSource2.clip = au;
			audioSource2.Play();
		}
		public void stopSound2(){
			audioSource2.Stop();
		}

		// 残酷表現OKか (iOSはNG)
		public bool caniOS(){
			// Returns false only on the iPhone player.
			return Application.platform != RuntimePlatform.IPhonePlayer;
		}

		// 子も含めて削除
		public void AllDestroy(GameObject ob){
			// Destroy is deferred to the end of the frame, so children can be destroyed while
			// iterating the transform.
			foreach (Transform t in ob.transform) {
				Destroy(t.gameObject);
			}
			Destroy(ob);
		}
		// 子だけ削除 (親は残す)
		public void AllDestroy2(GameObject ob){
			foreach (Transform t in ob.transform) {
				Destroy(t.gameObject);
			}
		}

		// ポーズを同じ名前の子にコピー
		public void CopyTransformRecursively(Transform src, Transform dst){
			// Copies local position and rotation only, not scale. Children of dst without a
			// same-named child in src keep their pose.
			dst.localPosition = src.localPosition;
			dst.localRotation = src.localRotation;
			foreach (Transform child in dst) {
				Transform srcChild = src.Find(child.name);
				if (srcChild) {
					CopyTransformRecursively(srcChild, child);
				}
			}
		}

		// パッド (画面上のボタンも)
		public bool buttonA(){
			// GetButtonDown is true only on the frame the button is pressed. The on-screen
			// joypad's onClicked counts as well.
			return Input.GetButtonDown("A") || _joypadA.onClicked;
		}
		public bool buttonB(){
			return Input.GetButtonDown("B") || _joypadB.onClicked;
		}
		public bool buttonX(){
			return Input.GetButtonDown("X") || _joypadX.onClicked;
		}
		public bool buttonY(){
			return Input.GetButtonDown("Y") || _joypadY.onClicked;
		}
		public bool buttonL(){
			return Input.GetButtonDown("L") || _joypadL.onClicked;
		}
		// 押している間
		public bool buttonLdown(){
			// GetButton stays true while the button is held.
			return Input.GetButton("L") || _joypadL.onClicked;
		}
		public bool buttonRdown(){
			return Input.GetButton("R") || _joypadR.onClicked;
		}
		public float joystickLx(){
			// Each stick axis is read by its Input Manager name.
			return Input.GetAxis("Horizontal");
		}
		public float joystickLy(){
			return Input.GetAxis("Vertical");
		}
		public float joystickRx(){
			return Input.GetAxis("Horizontal2");
		}
		public float joystickRy(){
			return Input.GetAxis("Vertical2");
		}
		public float joystickAxis3(){
			return Input.GetAxis("Axis3");
		}
	}
}
