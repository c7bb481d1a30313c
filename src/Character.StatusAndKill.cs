using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#if UNITY_ANDROID
using UnityEngine.Advertisements;
#endif

namespace Yandere
{
	public partial class Character : MonoBehaviour
	{
		public void UpdateStatusName(){//Display individual name
			string strName = String.Empty;
			if (Main.English){
				if(no == 2 && Main.chcc[no].holdItem2 && Main.chcc[no].holdItem2.name == "Anbumask"){
					strName = "Unknown";
				}else if(no == 2 && Main.chcc[no].holdItem2 && Main.chcc[no].holdItem2.name == "Anbumask2"){
					strName = "Unknown";
				}else if (type == 0){
					strName = getName(no) +"\n(Class" +getMyClassNo(no) + " #" + (no+1) + ")";
				}else if (type == 1){
					strName = getName(no) + "\n(Class" +getMyClassNo(no) + " teacher)";
				}else if (type == 2){
					strName = getName(no) + "\n(Clerk)";
				}else if (type == 3){
					strName = getName(no) + "\n(Principal)";
				}else if (type == 4){
					strName = getName(no) + "\n(Nurse)";
				}else if (type == 5){
					strName = getName(no) + "(Lecturer)";
				}else if (type == 50){
					strName = "Zombie";
				}else if (type == 54){
					strName = "ZombieGirl";
				}else if (type == 44){
					strName = getName(no) + "\n(Hairdresser)";
				}else if (type == 51){
					strName = getName(no) + "\n(Zombie)";
				}else if (type == 52){
					strName = "Sakura\n(Zombie)";
				}else if (type == 53){
					strName = "Naoko\n(Zombie)";
				}else if (type == 55){
					strName = "Bad boy\n(Zombie)";
				}else if (type == 46){
					strName = "Bad girl";
				}else if (type == 56){
					strName = "Reimu\n(Zombie)";
				}else if (type == 45){
					strName = "Sakura";
				}else if (type == 47){
					strName = "Naoko";
				}else if (type == 48){
					strName = "Bad boy";
				}else if (type == 49){
					strName = "Reimu";
				}else{
					strName = getName(no) + "\n(crowd)";
				}
			}else{
				if(no == 2 && Main.chcc[no].holdItem2 && Main.chcc[no].holdItem2.name == "Anbumask"){
					strName = "不明";
				}else if(no == 2 && Main.chcc[no].holdItem2 && Main.chcc[no].holdItem2.name == "Anbumask2"){
					strName = "不明";
				}else if (type == 0){
					strName = getName(no) +"(" +getMyClassNo(no) + "組#" + (no+1) + ")";
				}else if (type == 1){
					strName = getName(no) + "(" +getMyClassNo(no) + "組担任)";
				}else if (type == 2){
					strName = getName(no) + "(事務)";
				}else if (type == 3){
					strName = getName(no) + "(校長)";
				}else if (type == 4){
					strName = getName(no) + "(養護)";
				}else if (type == 5){
					strName = getName(no) + "(講師)";
				}else if (type == 50){
					strName = "ゾンビ";
				}else if (type == 54){
					strName = "ゾンビガール";
				}else if (type == 44){
				 	strName = getName(no) + "(美容師)";
				}else if (type == 51){
					strName = getName(no) + "(ゾンビ)";
				}else if (type == 52){
					strName = "Sakura(ゾンビ)";
				}else if (type == 53){
					strName = "Naoko(ゾンビ)";
				}else if (type == 55){
					strName = "不良(ゾンビ)";
				}else if (type == 56){
					strName = "霊夢(ゾンビ)";
				}else if (type == 45){
					strName = "Sakura";
				}else if (type == 47){
					strName = "Naoko";
				}else if (type == 48){
					strName = "不良";
				}else if (type == 46){
					strName = "女不良";
				}else if (type == 49){
					strName = "霊夢";
				}else{
					strName = getName(no) + "(モブ)";
				}
			}
		
			if (StatusText) {
				StatusText.text = strName;//Child object of character is changed
				StatusTextOutline.text = strName;
			}
		
			if (StatusText && main && main.inPrecra) {
				StatusText.text = string.Empty;
				StatusTextOutline.text = string.Empty;
			}
		}

		public void UpdateStatusName(int no2) {//Display individual name
			string strName = String.Empty;
			int type2 = Main.chcc[no2].type;
			if (Main.English){
				if(no2 == 2 && Main.chcc[no2].holdItem2 && Main.chcc[no2].holdItem2.name == "Anbumask"){
					strName = "Unknown";
				}else if(no2 == 2 && Main.chcc[no2].holdItem2 && Main.chcc[no2].holdItem2.name == "Anbumask2"){
					strName = "Unknown";
				}else if (type2 == 0){
					strName = getName(no2) + "\n(Class" +getMyClassNo(no2) + " #" + (no2+1) + ")";
				}else if (type2 == 1){
					strName = getName(no2) + "\n(Class" +getMyClassNo(no2) + " teacher)";
				}else if (type2 == 2){
					strName = getName(no2) + "\n(Clerk)";
				}else if (type2 == 3){
					strName = getName(no2) + "\n(Principal)";
				}else if (type2 == 4){
					strName = getName(no2) + "\n(Nurse)";
				}else if (type2 == 5){
					strName = getName(no2) + "(Lecturer)";
				}else if (type2 == 50){
					strName = "Zombie";
				}else if (type2 == 54){
					strName = "ZombieGirl";
				}else if (type2 == 44){
					strName = getName(no2) + "\n(Hairdresser)";
				}else if (type2 == 51){
					strName = getName(no2) + "\n(Zombie)";
				}else if (type2 == 52){
					strName = "Sakura\n(Zombie)";
				}else if (type2 == 53){
					strName = "Naoko\n(Zombie)";
				}else if (type2 == 55){
					strName = "Bad boy\n(Zombie)";
				}else if (type2 == 56){
					strName = "Reimu\n(Zombie)";
				}else if (type2 == 45){
					strName = "Sakura";
				}else if (type2 == 47){
					strName = "Naoko";
				}else if (type2 == 48){
					strName = "Bad boy";
				}else if (type2 == 46){
					strName = "Bad girl";
				}else if (type2 == 49){
					strName = "Reimu";
				}else{
					strName = getName(no2) + "\n(crowd)";
				}
			}else{
				if(no2 == 2 && Main.chcc[no2].holdItem2 && Main.chcc[no2].holdItem2.name == "Anbumask"){
					strName = "不明";
				}else if(no2 == 2 && Main.chcc[no2].holdItem2 && Main.chcc[no2].holdItem2.name == "Anbumask2"){
					strName = "不明";
				}else if (type2 == 0){
					strName = getName(no2) +"(" +getMyClassNo(no2) + "組#" + (no2+1) + ")";
				}else if (type2 == 1){
					strName = getName(no2) + "(" +getMyClassNo(no2) + "組担任)";
				}else if (type2 == 2){
					strName = getName(no2) + "(事務)";
				}else if (type2 == 3){
					strName = getName(no2) + "(校長)";
				}else if (type2 == 4){
					strName = getName(no2) + "(養護)";
				}else if (type2 == 5){
					strName = getName(no2) + "(講師)";
				}else if (type2 == 50){
					strName = "ゾンビ";
				}else if (type2 == 54){
					strName = "ゾンビガール";
				}else if (type2 == 44){
				 	strName = getName(no2) + "(美容師)";
				}else if (type2 == 51){
					strName = getName(no2) + "(ゾンビ)";
				}else if (type2 == 52){
					strName = "Sakura(ゾンビ)";
				}else if (type2 == 53){
					strName = "Naoko(ゾンビ)";
				}else if (type2 == 55){
					strName = "不良(ゾンビ)";
				}else if (type2 == 56){
					strName = "霊夢(ゾンビ)";
				}else if (type2 == 45){
					strName = "Sakura";
				}else if (type2 == 47){
					strName = "Naoko";
				}else if (type2 == 48){
					strName = "不良";
				}else if (type2 == 46){
					strName = "女不良";
				}else if (type2 == 49){
					strName = "霊夢";
				}else{
					strName = getName(no2) + "(モブ)";
				}
			}
		
			if (Main.chcc[no2].StatusText) {
				Main.chcc[no2].StatusText.text = strName;//Child object of character is changed
				Main.chcc[no2].StatusTextOutline.text = strName;
			}
		
			if (Main.chcc[no2].StatusText && main && main.inPrecra) {
				Main.chcc[no2].StatusText.text = string.Empty;
				Main.chcc[no2].StatusTextOutline.text = string.Empty;
			}
		}

		void BaloonUpdate(){
			if (main && main.inPrecra && Baloon && Fukidasi) {
				FukidasiImage.enabled = false;
				if (Fukidasi.active) {
					Fukidasi.SetActive (false);
				}
				return;
			}
			if (!Baloon || !Fukidasi) {
				return;
			}
		
			if (distCamera>15f) {
				Fukidasi.SetActive (false);
				return;
			}
		
			if (fukidasi.text != string.Empty) {
				FukidasiImage.enabled = true;
				if (!Fukidasi.active) {
					Fukidasi.SetActive (true);
				}
			} else {
				FukidasiImage.enabled = false;
				if (Fukidasi.active) {
					Fukidasi.SetActive (false);
				}
			}
		
			if (inWater && inPool) {
				Baloon.transform.position = transform.position - Vector3.up * 0.1f + transform.forward * 0.3f;			
			}else if (isCrouch || isSleep || sleep || sitType>0){
				Baloon.transform.position = transform.position + Vector3.up*0.9f + transform.forward*0.3f;			
			}else if (isSitdown){
				Baloon.transform.position = transform.position + Vector3.up*1.4f + transform.forward*0.2f;		
			}else if (isDead) {
				Baloon.transform.position = transform.position + Vector3.up*1.0f + transform.forward*0.2f;							
			}else if (sex == 0){
				Baloon.transform.position = transform.position + Vector3.up*(transform.lossyScale.y+0.7f) + transform.forward*0.2f;			
			}else{			
				Baloon.transform.position = transform.position + Vector3.up*(transform.lossyScale.y+0.75f) + transform.forward*0.22f;			
			}
			Baloon.transform.rotation = Quaternion.LookRotation(Baloon.transform.position - Camera.main.transform.position);
		}

		// The player steps off the vehicle where it stands; a lover riding behind is set down behind it.
		void getOff () {
			gameObject.transform.parent = null;
			transform.position = Mobile.transform.position;
			isMobile = false;
			mobileNo = -1;
			stopSound ();
			if (lover >= 0 && Main.ch[lover].transform.parent!=null) {
				Main.ch [lover].transform.parent = null;
				Main.ch [lover].transform.position = Mobile.transform.position - Mobile.transform.forward*1.5f;
				Main.chcc [lover].anim.SetBool ("SitDown", false);
				Main.chcc [lover].freeze = false;
				Main.chcc [lover].wait = false;
				if(Main.English){
					Main.chcc [lover].showTalkText ("Oh!\nno!!!");
				}else{
					Main.chcc [lover].showTalkText ("うわーー!");
				}
				Main.chcc [lover].LookAtNow (no);
			}
		}

		public void kill(Vector3 forward,float attackpower, float delay){//Perform a killing motion
			if (isDead) {
				return;
			}
			for (int i = 0; i < Main.FreeSeats.Length; i++) {
				if (Main.FreeSeats[i] == no) {
					Main.FreeSeats [i] = Main.sittingSeat [i] = -1;
				}
			}
			if (Main.Toilet01 == no && state !=18 && Vector3.Distance(transform.position, Main.Toilet01Pos.transform.position) >= 3f ) {
				Main.Toilet01 = -1;
			}
			if (Main.Toilet02 == no && state !=18 && Vector3.Distance(transform.position, Main.Toilet02Pos.transform.position) >= 3f) {
				Main.Toilet02 = -1;
			}
			if (no == playerNo && isSki) {
				transform.parent = null;
				isSki = false;
				skiRb = null;
			}
			if (no == playerNo && isStraddle != -1) {
				Main.ch [isStraddle].transform.parent = null;
				Main.chcc [isStraddle].wait = false;
				if (Main.chcc [isStraddle].anim) {
					Main.chcc [isStraddle].anim.SetBool ("SitDown", false);
				}
				isStraddle = -1;
			}
		
			if (Main.chcc [2].isStraddle==no) {
				Main.ch [no].transform.parent = null;
				Main.chcc [no].wait = false;
				if (Main.chcc [no].anim) {
					Main.chcc [no].anim.SetBool ("SitDown", false);
				}
				Main.chcc[2].isStraddle=-1;
			}
		
			if (no != playerNo && isMobile && mobileNo>=0 && mobileNo < Main.chcc [2].mobiles.Length) {
				Main.chcc [2].mobiles[mobileNo].transform.parent = null;
				isMobile = false;
				main.mobiles [mobileNo] = -1;
				mobileNo = -1;
			}
			if (no == playerNo && isMobile) {			
				getOff ();
			}
			if (Main.chcc[2].isDakko==no) {
				transform.parent = null;
				Main.chcc[2].isDakko=-1;
			}
			if (no != playerNo) {
				Main.ch [no].transform.parent = null;
			}
		
			if (isCommunicate) {
				stopTalkingEachOther();
			}

			if (heart != null) {
				heart.Stop ();
				isHeartMoving = false;
			}
			isDead = true;
			murderNo = -1;
			targetNo = -1;
			reportNo = -1;
			deadNo = -1;
			goodRumorNo = -1;
			badRumorNo = -1;
			state = 0;
		
			StopAllCoroutines();
			StartCoroutine (stateBlood(forward,attackpower, delay));
		
			if (type == 50||type == 54) {
				ztimer = 600f;
			}
		}

		void spawnSakura(){
		}

		public void shake0(){
			StartCoroutine (shake ());
		}

		IEnumerator shake(){
			yield return new WaitForSeconds (0.1f);
			Rigidbody trb = null;
			float timer = 10f;
			while (timer>0f) {
				if(trb == null){
					trb=playerTorso.GetComponent<Rigidbody>();
					if (trb != null) {
						GameObject fx = (GameObject)Instantiate (Resources.Load ("Eff_Fire_Fix"), Vector3.zero, Quaternion.identity, playerTorso.transform);
						fx.transform.localPosition = Vector3.zero;
						Destroy (fx.gameObject, 15);
					}
				}
				yield return new WaitForSeconds(1);
				if(trb != null){
					trb.AddForce(Vector3.up * (20 + UnityEngine.Random.Range(0, 20)), ForceMode.Impulse);
				}
				timer -= 1;
			}
			if (type < 45 || type == 46 || type == 48 || type == 49 || type == 50 || type == 56){
				if (skinRender!=null){
					Material[] mats = skinRender.materials;
					mats[0]=main.black;
					mats[1]=main.black;
					skinRender.sharedMaterials = mats;
				}
			}
		}

		public void noBloodkill(Vector3 forward,float attackpower, float delay){//Perform a killing action without blood splash
			if (isDead) {
				return;
			}
			for (int i = 0; i < Main.FreeSeats.Length; i++) {
				if (Main.FreeSeats[i] == no) {
					Main.FreeSeats [i] = Main.sittingSeat [i] = -1;
				}
			}
			if (Main.Toilet01 == no && state !=18 && Vector3.Distance(transform.position, Main.Toilet01Pos.transform.position) >= 3f ) {
				Main.Toilet01 = -1;
			}
			if (Main.Toilet02 == no && state !=18 && Vector3.Distance(transform.position, Main.Toilet02Pos.transform.position) >= 3f) {
				Main.Toilet02 = -1;
			}
			if (no == playerNo && isMobile) {
				gameObject.transform.parent = null;
				transform.position = Mobile.transform.position;
				isMobile = false;
				if (lover >= 0 && Main.chcc[lover].isDead==false && Main.chcc[lover].type<50 && Main.ch[lover].transform.parent!=null) {
					Main.ch [lover].transform.parent = null;
					Main.ch [lover].transform.position = Mobile.transform.position - Mobile.transform.forward*1.5f;
					Main.chcc [lover].freeze = false;
					Main.chcc [lover].anim.SetBool ("SitDown", false);
					if(Main.English){
						Main.chcc [lover].showTalkText ("Oh!\nno!!!");
					}else{
						Main.chcc [lover].showTalkText ("うわーー!");
					}
					Main.chcc [lover].LookAtNow (no);
				}
			}
			if (isCommunicate) {
				stopTalkingEachOther();
			}
			StopAllCoroutines();
			StartCoroutine (stateNoBlood(forward,attackpower, delay));
			isDead = true;
			if (no == playerNo) {
				Main.isGameOver = true;
				GameOver0();
			}
		
			if (type == 50||type == 54) {
				ztimer = 600f;
			}
			if(heart){
				heart.Stop();
			}
			isHeartMoving = false;
		}

		void informationUpdate(){//Favorite data is updated
			if (type >= 50) {//Do not calculate for zombies
				return;
			}
		
			if (type == 45 ) {
				return;
			}
		
			if (isDead) {//Die
				return;
			}
		
			if (isExit) {//残留思念
				return;
			}
	
			float max = 10;//Highest evaluation
			int maxNo=-1;
			float min = 10000;//Minimum evaluation
			int minNo = -1;
		
			float max2 =10;//高评价
			int maxNo2=-1;
			float min2 = 10000;//Minimum evaluation
			int minNo2 = -1;
		
			Character self = Main.chcc[no];
			if (self == null) {//I do not exist
				return;
			}
			if (self.type >= 50) {//zombie
				return;
			}
			if (self.type==45) {
				return;
			}
			if (self.isDead) {//Die
				return;
			}
		
			if (self.reputation.Length < 70) {
				return;
			}
		
			float total = 0;//Sum of evaluation points
			int count=0;
		
			for (int i = 0; i < Main.ch.Count; i++) {//Whole character
				if (Main.ch [i] == null) {
					continue;
				}
				Character other = Main.chcc [i];
				if (other.type >= 50) {//zombie
					continue;
				}
				if (other.type==45) {
					continue;
				}
				if (other.isDead) {//Die
					continue;
				}
				if (other.isExit) {//残留思念
					continue;
				}
				if (other.reputation.Length < 70) {
					continue;
				}
				if(i>=self.reputation.Length){
					continue;
				}
				if(no >= other.reputation.Length){
					continue;
				}
				count++;
			
				float rep = self.reputation [i];
				if (rep > max) {
					max=rep;
					maxNo=i;
				}
				if (rep < min) {
					min=rep;
					minNo=i;
				}
				float rep2 = other.reputation[no];
				if (rep2 > max2) {
					max2=rep2;
					maxNo2=i;
				}
				if (rep2 < min2) {
					min2=rep2;
					minNo2=i;
				}
				total += rep2;
			}
			LoveMaxNo = maxNo;
			HateMaxNo = minNo;
			LovedMaxNo = maxNo2;
			HatedMaxNo = minNo2;
			LoveMax = max;
			HateMax = min;
			LovedMax = max2;
			HatedMax = min2;
			TotalEval = total;
		
			if (count <= 0) {
				AVGEval = 0;
			}else{
				AVGEval = TotalEval /count;
			}
		}
	}
}
