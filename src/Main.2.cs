using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Yandere
{
	public partial class Main : MonoBehaviour {

		public void setLockItems(int b)
		{
			int i;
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
				GameObject hats2 = FindDeep(ch[2], "witchCap");
				if (hats2) {
					Destroy(hats2);
				} else {
					GameObject obj = Instantiate(Resources.Load("hats/witchCap")) as GameObject;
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
			if (b == 54) {
				chcc[2].hairNo = 35;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 53) {
				chcc[2].hairNo = 34;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 52) {
				if((chcc[2].sex==0)&&(chcc[2].model==0)){
					chcc[2].cosNo = 41;
					setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
                    chcc[2].skinRender.sharedMesh = badGirlMesh;
				}
				if((chcc[2].sex==0)&&(chcc[2].model==1)){
					chcc[2].cosNo = 38;
					setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
                    chcc[2].skinRender.sharedMesh = badGirlMesh2;
				}
			} else if (b == 51) {
				GameObject hats = FindDeep(ch[2], "bigRibbon");
				if (hats) {
					Destroy(hats);
				} else {
					GameObject obj = Instantiate(Resources.Load("bigRibbon")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
					chcc[2].ribbonObj = obj;
				}
			} else if (b == 50) {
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
                GameObject hats = FindDeep(ch[2], "scarf");
                if (hats) {
                    Destroy(hats);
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

			if (b == 46) {
				GameObject hats = FindDeep(ch[2], "healthMask2");
				if (hats) {
					Destroy(hats);
				}
				hats = FindDeep(ch[2], "healthMask3");
				if (hats) {
					Destroy(hats);
				}
				hats = FindDeep(ch[2], "healthMask");
				if (hats) {
					Destroy(hats);
				} else {
					GameObject obj = Instantiate(Resources.Load("healthMask")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			if (b == 47) {
				GameObject hats = FindDeep(ch[2], "healthMask");
				if (hats) {
					Destroy(hats);
				}
				hats = FindDeep(ch[2], "healthMask3");
				if (hats) {
					Destroy(hats);
				}
				hats = FindDeep(ch[2], "healthMask2");
				if (hats) {
					Destroy(hats);
				} else {
					GameObject obj = Instantiate(Resources.Load("healthMask2")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}
			if (b == 48) {
				GameObject hats = FindDeep(ch[2], "healthMask");
				if (hats) {
					Destroy(hats);
				}
				hats = FindDeep(ch[2], "healthMask2");
				if (hats) {
					Destroy(hats);
				}
				hats = FindDeep(ch[2], "healthMask3");
				if (hats) {
					Destroy(hats);
				} else {
					GameObject obj = Instantiate(Resources.Load("healthMask3")) as GameObject;
					obj.name = obj.name.Replace("(Clone)", string.Empty);
					chcc[2].AcceEquip(obj);
				}
			}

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
			if (b >= 31 && b <= 37) {
				bool flag = true;
				GameObject ribbon = FindDeep(ch[2], "ribbon");
				if (ribbon) {
					if(b == 31){ flag = false; }
					Destroy (ribbon);
				}
				for (i = 1; i <= 6; i++) {
					ribbon = FindDeep(ch[2], "ribbon " + i);
					if (ribbon) {
						if((b - 31) == i){ flag = false; }
						Destroy (ribbon);
					}
				}

				if (flag) {
					GameObject obj;
					if(b == 31){
						obj = Instantiate (Resources.Load ("ribbon")) as GameObject;
					}else{
						obj = Instantiate (Resources.Load ("ribbon " + (b-31))) as GameObject;
					}
					obj.name = obj.name.Replace ("(Clone)", string.Empty);
					chcc [2].AcceEquip (obj);
					chcc [2].ribbonObj = obj;
				}
			}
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
			if (b == 26) {
				chcc[2].hairNo = 23;
				setupHair(2, chcc[2].hairNo, chcc[2].rev, chcc[2].hairColor, chcc[2].eyeColor, chcc[2].megane, chcc[2].cosNo);
			} else if (b == 27) {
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
                        GameObject obj = Instantiate (Resources.Load ("Headphone" + (b-15).ToString ())) as GameObject;
                        obj.name = obj.name.Replace ((b-15).ToString () + "(Clone)", string.Empty);
                        chcc [2].AcceEquip (obj);
                    }
                }
            }
        }

		public void playLoad(int no){
			string strName = string.Empty;

			// 普通にロード
			if (no == 1) {
				strName = "p1";
			} else {
				strName = "p2";
			}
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
			datetime = (float)(7*60*60);
			timeSchedule = 0.0f;   // これハックしてる。0にしないと0時00分に彼女死ぬ

			copyUser2chcc();
			if (English) {
				chcc[2].showMessage("Load Game: Time goes back to morning \n but Eval and Money are restored");
			} else {
				chcc[2].showMessage("ロードゲームでは時間は朝に戻ります\n信頼度や所持金は保存されています。");
			}
		}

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
			if(env1.zombieKillerCount < chcc[playerNo].zombieKillCount){
				env1.zombieKillerCount = chcc[playerNo].zombieKillCount;
			}
			env1.hatNo = chcc[playerNo].hatNo;
			env1.nekoMimi = chcc[playerNo].nekoMimi;

			SaveData.SetClass("env1", env1);
			SaveData.Save();
		}
		public void missionSave(){
			SaveData.SetClass("mis1", mis1);
			SaveData.Save();
		}
	}
}
