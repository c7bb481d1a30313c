/*
 * Builds the character information text and starts conversations. information0 assembles one
 * character's panel text in Spanish, English or Japanese from stats, relationships, rumors and
 * state; information puts it on screen. talkNearest takes the cached nearest partner, checks
 * Talkable on it, and starts the talk. The initiator gets startTalk, which launches the stateTalk
 * coroutine, and the partner gets startTalk2, which only sets up talk state. Talkable refuses
 * silently, while Talkable2 speaks the reason for the first check that fails.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.Advertisements;


namespace Yandere
{
public partial class Character : MonoBehaviour
{
/// <summary>
/// Returns the info text for character no2, or an empty string for a negative index. The
/// relationship indexes come from fields computed elsewhere, and an index of -1 leaves its value at
/// 0.
/// </summary>
private string information0(int no2)
{
    if(no2 < 0)return string.Empty;
    int LoveMaxNo =Main.chcc[no2].LoveMaxNo;
	int LovedMaxNo=Main.chcc[no2].LovedMaxNo;
	
	// A value of 0 lands in the "none" ranges below, because a like entry shows only above 10 and
	// a hate entry only below -5. An eval of 10 prints none, while 10.5 prints the name.
	float eval1 = 0,eval2 = 0;
	if(LoveMaxNo >=0)eval1 = Main.chcc[no2].reputation[LoveMaxNo];
	if(LovedMaxNo>=0)eval2 = Main.chcc[no2].reputation[LovedMaxNo];

    int HateMaxNo = Main.chcc[no2].HateMaxNo;
    int HatedMaxNo = Main.chcc[no2].HatedMaxNo;

    float eval3 = 0, eval4 = 0;
    if (HateMaxNo >= 0) eval3 = Main.chcc[no2].reputation[HateMaxNo];
    if (HatedMaxNo >= 0) eval4 = Main.chcc[no2].reputation[HatedMaxNo];

    // This local hides the lover field and holds the target's lover, not this character's.
    int lover = Main.chcc[no2].lover;

    string text = string.Empty;
    // Spanish is tested first, so it wins when the English flag is also set. Talkable2 likewise
    // checks Spanish inside its English branch.
    if (Main.Spanish)
    {
        text = getName(no2) + "'s information\n\n";

        // The type 0 line has no newline, because the club block below appends the club and then
        // ends the line. Types 1 to 5 and 44 end their own lines, and other types get no role
        // line.
        if (Main.chcc[no2].type == 0)
        {
            text = text + "#" + (no2 + 1) + " Class " + getMyClassNo(no2) + string.Empty;
        }

        if (Main.chcc[no2].type == 1)
        {
            text = text + "Maestro class" + getMyClassNo(no2) + "\n";
        }

        if (Main.chcc[no2].type == 2)
        {
            text += "Clerk\n";
        }
        if (Main.chcc[no2].type == 3)
        {
            text += "Principal\n";
        }
        if (Main.chcc[no2].type == 4)
        {
            text += "Nurse\n";
        }
        if (Main.chcc[no2].type == 5)
        {
            text += "Lecture\n";
        }
        if (Main.chcc[no2].type == 44)
        {
            text += "Hairdresser\n";
        }

        // Club numbers 0 to 9, 100 to 103 and 110 each add a label; any other clubNo adds nothing.
        // Leader slots 1 to 9 are compared with no2, but slot 0 is not.
        if (Main.chcc[no2].type == 0)
        {
            if (Main.chcc[no2].clubNo == 0) text += " Club:none";
            if (Main.chcc[no2].clubNo == 1) text += " Club:Tennis";
            if (Main.chcc[no2].clubNo == 2) text += " Club:Swimming";
            if (Main.chcc[no2].clubNo == 3) text += " Club:Game";
            if (Main.chcc[no2].clubNo == 4) text += " Club:Karate";
            if (Main.chcc[no2].clubNo == 5) text += " Club:Baske";
            if (Main.chcc[no2].clubNo == 6) text += " Club:Gardening";
            if (Main.chcc[no2].clubNo == 7) text += " Club:Music";
            if (Main.chcc[no2].clubNo == 8) text += " Club:Cooking";
            if (Main.chcc[no2].clubNo == 9) text += " Club:Soccer";
            if (Main.chcc[no2].clubNo == 100) text += " Presidente";
            if (Main.chcc[no2].clubNo == 101) text += " Secretaria";
            if (Main.chcc[no2].clubNo == 102) text += " Tesorero";
            if (Main.chcc[no2].clubNo == 103) text += " Librarian";
            if (Main.chcc[no2].clubNo == 110) text += " comite de seguridad";

            if (main.leaders[1] == no2) text += "(Leader)";
            if (main.leaders[2] == no2) text += "(Leader)";
            if (main.leaders[3] == no2) text += "(Leader)";
            if (main.leaders[4] == no2) text += "(Leader)";
            if (main.leaders[5] == no2) text += "(Leader)";
            if (main.leaders[6] == no2) text += "(Leader)";
            if (main.leaders[7] == no2) text += "(Leader)";
            if (main.leaders[8] == no2) text += "(Leader)";
            if (main.leaders[9] == no2) text += "(Leader)";

            text += "\n";
        }

        // Stats print with one decimal, except HP, which prints whole numbers as current/max.
        text = text + "Inteligencia:" + Main.chcc[no2].inteli.ToString("0.0") + " ";
        text = text + "Poder:" + Main.chcc[no2].power.ToString("0.0") + " ";
        text = text + "H.P:" + Main.chcc[no2].hp.ToString("0") + "/" + Main.chcc[no2].hpMax.ToString("0") + "\n";
        text = text + "Hambre:" + Main.chcc[no2].hungry.ToString("0.0") + " ";
        text = text + "Pipí:" + Main.chcc[no2].urine.ToString("0.0") + " ";
        text = text + "O2:" + Main.chcc[no2].o2.ToString("0.0") + "\n ";
        // Money prints divided by 100, so 1250 shows as $12.5. GP from main.mis1 is added only for
        // the player.
        text = text + "$" + (Main.chcc[no2].money / 100f).ToString("0.0") + " ";
        if (no2 == playerNo) text = text + string.Empty + main.mis1.GP + "GP ";
        text = text + "Emotion:" + Main.chcc[no2].emotion.ToString("0.0") + "\n";
        if (lover >= 0)
        {
            text = text + "Lover:" + getName(lover) + "(#" + (lover + 1) + ")\n";
        }
        if (eval1 <= 10)
        {
            text += "el que mas gusta:none\n";
        }
        else
        {
            text = text + "el que mas gusta:" + getName(LoveMaxNo) + "(#" + (LoveMaxNo + 1) + ")Eval:" + eval1.ToString("0.0") + "\n";
        }

        if (eval3 >= -5)
        {
            text += "el mas odia:none\n";
        }
        else
        {
            text = text + "el mas odia:" + getName(HateMaxNo) + "(#" + (HateMaxNo + 1) + ")Eval:" + eval3.ToString("0.0") + "\n";
        }

        if (eval2 <= 10)
        {
            text += "el que más gustado:none\n";
        }
        else
        {
            text = text + "el que más gustado:" + getName(LovedMaxNo) + "(#" + (LovedMaxNo + 1) + ")Eval:" + eval2.ToString("0.0") + "\n";
        }

        if (eval4 >= -5)
        {
            text += "el que más odiado:none\n";
        }
        else
        {
            text = text + "el que más odiado:" + getName(HatedMaxNo) + "(#" + (HatedMaxNo + 1) + ")Eval:" + eval4.ToString("0.0") + "\n";
        }

        text = text + "Total Eval:" + Main.chcc[no2].TotalEval.ToString("0.0") + " Avg Eval" + Main.chcc[no2].AVGEval.ToString("0.0") + "\n";

        // For anyone but the player, shows how that character rates this one (reputation[no]) and
        // its distance from this character.
        if (no2 != playerNo)
        {
            text = text + "eval for you:" + Main.chcc[no2].reputation[no].ToString("0.0") + " ";
            text = text + "Distancia:" + getDistance(no2).ToString("0.0") + "\n";
        }

        // A rumor is listed only while its subject index is not -1, with its strength in
        // parentheses.
        if (Main.chcc[no2].goodRumorNo != -1) text = text + "good rumor:" + getName(Main.chcc[no2].goodRumorNo) + "(" + Main.chcc[no2].goodRumorPower + ") ";
        if (Main.chcc[no2].badRumorNo != -1) text = text + "bad rumor:" + getName(Main.chcc[no2].badRumorNo) + "(" + Main.chcc[no2].badRumorPower + ")";

        // The state is cast to st for its name. It shows for NPCs, and for the player only in Auto
        // mode.
        if (no2 != playerNo || Main.Auto) text = text + "state:" + ((st)Main.chcc[no2].state);

        // The zombie and assassination counters appear only on the player's own panel.
        if (no2 == playerNo)
        {
            text = text + "\nzombie killer count:" + main.env1.zombieKillerCount.ToString();
        }
        if (no2 == playerNo)
        {
            text = text + "\nassassinations:" + Main.humanKillerCount.ToString();
        }
    }
    else if (Main.English)
    {
        // Same layout and rules as the Spanish branch, with English labels.
        text    = getName(no2) + "'s information\n\n";

        if (Main.chcc[no2].type == 0)
        {
            text = text + "#" + (no2 + 1) + " Class " + getMyClassNo(no2) + string.Empty;
        }

        if (Main.chcc[no2].type == 1)
        {
            text = text + "Teacher class" + getMyClassNo(no2) + "\n";
        }

        if (Main.chcc[no2].type == 2)
        {
            text += "Clerk\n";
        }
        if (Main.chcc[no2].type == 3)
        {
            text += "Principal\n";
        }
        if (Main.chcc[no2].type == 4)
        {
            text += "Nurse\n";
        }
        if (Main.chcc[no2].type == 5)
        {
            text += "Lecture\n";
        }
        if (Main.chcc[no2].type == 44)
        {
            text += "Hairdresser\n";
        }

        if (Main.chcc[no2].type == 0)
        {
            if (Main.chcc[no2].clubNo == 0) text += " Club:none";
            if (Main.chcc[no2].clubNo == 1) text += " Club:Tennis";
            if (Main.chcc[no2].clubNo == 2) text += " Club:Swimming";
            if (Main.chcc[no2].clubNo == 3) text += " Club:Game";
            if (Main.chcc[no2].clubNo == 4) text += " Club:Karate";
            if (Main.chcc[no2].clubNo == 5) text += " Club:Baske";
            if (Main.chcc[no2].clubNo == 6) text += " Club:Gardening";
            if (Main.chcc[no2].clubNo == 7) text += " Club:Music";
            if (Main.chcc[no2].clubNo == 8) text += " Club:Cooking";
            if (Main.chcc[no2].clubNo == 9) text += " Club:Soccer";
            if (Main.chcc[no2].clubNo == 100) text += " President";
            if (Main.chcc[no2].clubNo == 101) text += " Secretary";
            if (Main.chcc[no2].clubNo == 102) text += " Treasurer";
            if (Main.chcc[no2].clubNo == 103) text += " Librarian";
            if (Main.chcc[no2].clubNo == 110) text += " Safety Committee";
            
            if (main.leaders[1] == no2) text += "(Leader)";
            if (main.leaders[2] == no2) text += "(Leader)";
            if (main.leaders[3] == no2) text += "(Leader)";
            if (main.leaders[4] == no2) text += "(Leader)";
            if (main.leaders[5] == no2) text += "(Leader)";
            if (main.leaders[6] == no2) text += "(Leader)";
            if (main.leaders[7] == no2) text += "(Leader)";
            if (main.leaders[8] == no2) text += "(Leader)";
            if (main.leaders[9] == no2) text += "(Leader)";

            text += "\n";
        }
        
        text = text + "Inteligence:" + Main.chcc[no2].inteli.ToString("0.0") + " ";
        text = text + "Power:" + Main.chcc[no2].power.ToString("0.0") + " ";
        text = text + "H.P:" + Main.chcc[no2].hp.ToString("0") + "/" + Main.chcc[no2].hpMax.ToString("0") + "\n";
        text = text + "Hungry:" + Main.chcc[no2].hungry.ToString("0.0") + " ";
        text = text + "Pee:" + Main.chcc[no2].urine.ToString("0.0") + " ";
        text = text + "O2:" + Main.chcc[no2].o2.ToString("0.0") + "\n";
        text = text + "$" + (Main.chcc[no2].money/100f).ToString("0.0") + " ";
        if (no2 == playerNo) text = text + string.Empty + main.mis1.GP + "GP ";
        text = text + "Emotion:" + Main.chcc[no2].emotion.ToString("0.0") + "\n";
        if (lover >= 0)
        {
            text = text + "Lover:" + getName(lover) + "(#" + (lover + 1) + ")\n";
        }

        if (eval1 <= 10)
        {
            text += "The most like:none\n";
        }
        else
        {
            text = text + "The most like:" + getName(LoveMaxNo) + "(#" + (LoveMaxNo + 1) + ")Eval:" + eval1.ToString("0.0") + "\n";
        }

        if (eval3 >= -5)
        {
            text += "The most hate:none\n";
        }
        else
        {
            text = text + "The most hate:" + getName(HateMaxNo) + "(#" + (HateMaxNo + 1) + ")Eval:" + eval3.ToString("0.0") + "\n";
        }
        
        if (eval2 <= 10)
        {
            text += "The most being liked:none\n";
        }
        else
        {
            text = text + "The most being liked:" + getName(LovedMaxNo) + "(#" + (LovedMaxNo + 1) + ")Eval:" + eval2.ToString("0.0") + "\n";
        }

        if (eval4 >= -5)
        {
            text += "The most being hated:none\n";
        }
        else
        {
            text = text + "The most being hated:" + getName(HatedMaxNo) + "(#" + (HatedMaxNo + 1) + ")Eval:" + eval4.ToString("0.0") + "\n";
        }
        
        text = text + "Total Eval:" + Main.chcc[no2].TotalEval.ToString("0.0") + " Avg Eval"+Main.chcc[no2].AVGEval.ToString("0.0") + "\n";

        if (no2 != playerNo)
        {
            text = text + "eval for you:" + Main.chcc[no2].reputation[no].ToString("0.0") + " ";
            text = text + "Distance:" + getDistance(no2).ToString("0.0") + "\n";
        }
        
        if (Main.chcc[no2].goodRumorNo != -1) text = text + "good rumor:" + getName(Main.chcc[no2].goodRumorNo) + "(" + Main.chcc[no2].goodRumorPower + ") ";
        if (Main.chcc[no2].badRumorNo != -1) text = text + "bad rumor:" + getName(Main.chcc[no2].badRumorNo) + "(" + Main.chcc[no2].badRumorPower + ")";

        if (no2 != playerNo || Main.Auto) text = text + "state:" + ((st)Main.chcc[no2].state);

        if (no2 == playerNo)
        {
            text = text + "\nzombie killer count:" + main.env1.zombieKillerCount.ToString();
        }
        if (no2 == playerNo)
        {
            text = text + "\nassassinations:" + Main.humanKillerCount.ToString();
        }
    }
    else
    {
        // The Japanese layout prints money without dividing by 100 and puts the state on its own
        // line.
        text = getName(no2) + "の情報\n\n";
        
        if (Main.chcc[no2].type == 0)
        {
            text = text + "学籍番号#" + (no2 + 1) + " クラス:" + getMyClassNo(no2) + "組";
        }

        if (Main.chcc[no2].type == 1)
        {
            text = text + "教師 担任:" + getMyClassNo(no2) + "組\n";
        }

        if (Main.chcc[no2].type == 2)
        {
            text += "事務員\n";
        }
        if (Main.chcc[no2].type == 3)
        {
            text += "校長\n";
        }
        if (Main.chcc[no2].type == 4)
        {
            text += "養護教諭\n";
        }
        if (Main.chcc[no2].type == 5)
        {
            text += "講師\n";
        }
        if (Main.chcc[no2].type == 44)
        {
            text += "美容師\n";
        }

        if (Main.chcc[no2].type == 0)
        {
            if (Main.chcc[no2].clubNo == 0) text += " 部活：なし";
            if (Main.chcc[no2].clubNo == 1) text += " 部活：テニス部";
            if (Main.chcc[no2].clubNo == 2) text += " 部活：水泳部";
            if (Main.chcc[no2].clubNo == 3) text += " 部活：ゲーム部";
            if (Main.chcc[no2].clubNo == 4) text += " 部活：空手部";
            if (Main.chcc[no2].clubNo == 5) text += " 部活：バスケ部";
            if (Main.chcc[no2].clubNo == 6) text += " 部活：園芸部";
            if (Main.chcc[no2].clubNo == 7) text += " 部活：音楽部";
            if (Main.chcc[no2].clubNo == 8) text += " 部活：調理部";
            if (Main.chcc[no2].clubNo == 9) text += " 部活：サッカー部";
            if (Main.chcc[no2].clubNo == 100) text += " 生徒会長";
            if (Main.chcc[no2].clubNo == 101) text += " 生徒会書記";
            if (Main.chcc[no2].clubNo == 102) text += " 生徒会会計";
            if (Main.chcc[no2].clubNo == 103) text += " 図書委員";
            if (Main.chcc[no2].clubNo == 110) text += " 安全風紀委員";

            if (main.leaders[1] == no2) text += "(部長)";
            if (main.leaders[2] == no2) text += "(部長)";
            if (main.leaders[3] == no2) text += "(部長)";
            if (main.leaders[4] == no2) text += "(部長)";
            if (main.leaders[5] == no2) text += "(部長)";
            if (main.leaders[6] == no2) text += "(部長)";
            if (main.leaders[7] == no2) text += "(部長)";
            if (main.leaders[8] == no2) text += "(部長)";
            if (main.leaders[9] == no2) text += "(部長)";

            text += "\n";
        }
        
        text = text + "知性:" + Main.chcc[no2].inteli.ToString("0.0") + " ";
        text = text + "体力:" + Main.chcc[no2].power.ToString("0.0") + " ";
        text = text + "H.P:" + Main.chcc[no2].hp.ToString("0") + "/" + Main.chcc[no2].hpMax.ToString("0")+"\n";
        text = text + "空腹:" + Main.chcc[no2].hungry.ToString("0.0") + " ";
        text = text + "トイレ:" + Main.chcc[no2].urine.ToString("0.0") + " ";
        text = text + "O2:" + Main.chcc[no2].o2.ToString("0.0") + "\n";
        text = text + string.Empty + Main.chcc[no2].money.ToString("0") + "円 ";
        if (no2 == playerNo) text = text + string.Empty+main.mis1.GP+"GP ";
        text = text + "感情:" + Main.chcc[no2].emotion.ToString("0.0") + "\n";
        if (lover >= 0)
        {
            text = text + "恋人:" + getName(lover) + "(#" + (lover + 1) + ")\n";
        }
        
        if (eval1 <= 10)
        {
            text += "好きな相手:特になし\n";
        }
        else
        {
            text = text + "好きな相手:" + getName(LoveMaxNo) + "(#" + (LoveMaxNo + 1) + ")評価:" + eval1.ToString("0.0") + "\n";
        }

        if (eval3 >= -5)
        {
            text += "嫌いな相手:特になし\n";
        }
        else
        {
            text = text + "嫌いな相手:" + getName(HateMaxNo) + "(#" + (HateMaxNo + 1) + ")評価:" + eval3.ToString("0.0") + "\n";
        }

        if (eval2 <= 10)
        {
            text += "好かれている人:特になし\n";
        }
        else
        {
            text = text + "好かれている人:" + getName(LovedMaxNo) + "(#" + (LovedMaxNo + 1) + ")評価:" + eval2.ToString("0.0") + "\n";
        }

        if (eval4 >= -5)
        {
            text += "嫌われている人:特になし\n";
        }
        else
        {
            text = text + "一番嫌われている人:" + getName(HatedMaxNo) + "(#" + (HatedMaxNo + 1) + ")評価:" + eval4.ToString("0.0") + "\n";
        }
        
        text = text + "総合評価:" + Main.chcc[no2].TotalEval.ToString("0.0") + " 平均評価" + Main.chcc[no2].AVGEval.ToString("0.0") + "\n";
        
        if (no2 != playerNo)
        {
            text = text + "あなたへの評価:" + Main.chcc[no2].reputation[no].ToString("0.0") + " ";
            text = text + "距離:" + getDistance(no2).ToString("0.0") + "\n";

        }
        
        if (Main.chcc[no2].goodRumorNo != -1)   text = text + "良い噂:" + getName(Main.chcc[no2].goodRumorNo) + "(" + Main.chcc[no2].goodRumorPower + ") ";
        if (Main.chcc[no2].badRumorNo != -1)    text = text + "悪い噂:" + getName(Main.chcc[no2].badRumorNo) + "(" + Main.chcc[no2].badRumorPower+ ")";

        if (no2 != playerNo || Main.Auto) text = text + "\nstate:" + ((st)Main.chcc[no2].state);

        if (no2 == playerNo) { text = text + "\n累計ゾンビ撃退数:" + main.env1.zombieKillerCount.ToString(); }
        if (no2 == playerNo) { text = text + "\n暗殺成功数:" + Main.humanKillerCount.ToString(); }
    }

    return text;
}

/// <summary>
/// Overwrites the Text component with the freshly built info text.
/// </summary>
private void information(int no2)
{
    Text.text = information0(no2);
}

/// <summary>
/// Tries to start a talk with the nearest character. It does nothing while isKuji or isCommunicate
/// is set, while timer2 is above zero, while main.isZombie is set, or for types 45 and 47.
/// </summary>
private void talkNearest()
{
    int    chara,foodNo;
    
    NavMeshHit       hit;
    
        if(isKuji || isCommunicate || timer2>0 || main.isZombie || type == 45 || type == 47)return;
        
            chara        = lookableNearestNo;

            // The cached index can point at a destroyed object. In that case GetNearest recomputes
            // it and the cache is updated.
            if (lookableNearestNo >= 0 && Main.ch[lookableNearestNo] == null)
            {
                lookableNearestNo = chara = GetNearest();
            }

            if (chara!=-1)
            {
                // A frozen or petrified target only draws an exclamation, and no talk starts.
                if (Main.chcc[chara].isIced)
                {
                    if (Main.English) showTalkText("Are you frozen?!");
                    else showTalkText("凍ってる！？");

                    return;
                }

                if (Main.chcc[chara].isRocked)
                {
                    if (Main.English) showTalkText("Are you petrified!?");
                    else showTalkText("石化してる！？");

                    return;
                }

                // An NPC starts talks with the player only while env1.autoTalk is on.
                if (chara == playerNo && !main.env1.autoTalk) return;
                
                // Talkable runs on the target with this character as no2. It tests the target's
                // own flags and cooldown, plus this character's type, death, talk, mobile and
                // freeze flags and the distance between them.
                if (Main.chcc[chara].Talkable(no))
                {
                    // A manually controlled player is approached with a wish, a confession or a
                    // plain greeting. Both sides get startTalk2, so no stateTalk coroutine runs
                    // and the talk window opens instead. Type 2 never approaches the player.
                    if (chara == playerNo && !Main.Auto)
                    {
                        if (type == 2) return;

                        Main.chcc[chara].isConfess = false;

                        // With no open wish, a 10% roll (under 1000 of 10000) makes this character
                        // ask for a food. Indexes are drawn at random until isBuyFood accepts one,
                        // and isWantAny and wantAny record the wish.
                        if (!isWantAny && wantAny == -1 && UnityEngine.Random.Range(0, 10000) < 1000) //プレイヤー → NPC
                        {
                            foodNo = 0;
                            for (; ; )
                            {
                                foodNo = UnityEngine.Random.Range(0, foods.Length);

                                if (isBuyFood(foodNo)) break;
                            }

                            isWantAny = true;
                            wantAny = foodNo;
                            if (Main.English) startTalk2(chara, "I want " + foods[foodNo]);
                            else startTalk2(chara, foods[foodNo] + "が欲しい");
                        }

                        else if (lover != chara 
                            && Main.chcc[chara].lover != no 
                            && Main.chcc[no].reputation[chara] / 4.0f >= 80
                            && Main.chcc[no].type == 0 ) //プレイヤー → NPC
                        {
                            // Reached when the food roll fails. A confession needs no lover link
                            // either way, type 0, and reputation toward the player of at least
                            // 320, since 320 / 4 = 80. isConfess is set on the player.
                            Main.chcc[chara].isConfess = true;
                            if (Main.English) startTalk2(chara, "I love you");
                            else startTalk2(chara, "好きです");
                        }

                        else
                        {
                            if (Main.English) startTalk2(chara, "Can we talk?");
                            else startTalk2(chara, "お話しよう");
                        }

                        // The player side gets an empty text, which startTalk2 swaps for the
                        // whispering placeholder.
                        Main.chcc[chara].startTalk2(no, string.Empty);
                        main.talkWindow.SetActive(true);
                        main.PanelImage.enabled = true;

                        return;
                    }
                    
                        // Between two NPCs, this character leaves its sleep and sit poses, faces
                        // the target, and moves beside it before talking.
                        anim.SetBool("Sleep", false);
                        anim.SetBool("SitDown", false);
                        anim.SetBool("SitDown2", false);
                        anim.SetBool("SitDown3", false);

                        LookAtMe(chara);
                        LookAtNow(chara);

                        // The agent is re-enabled so position and rotation updates resume before
                        // the move below.
                        if (agent && !agent.enabled)
                        {
                            agent.enabled = true;
                            agent.updatePosition = true;
                            agent.updateRotation = true;
                        }

                        if (!isAnime("SitDown"))
                        {
                            // Unless sitting, it tries points in front of the target from 0.7
                            // downward in 0.1 steps. Each point is sampled on the NavMesh within a
                            // radius equal to that distance, and the first hit becomes the new
                            // position. The agent is then disabled, so navigation does not pull it
                            // away.
                            for (float dist = 0.7f; dist > 0.1; dist -= 0.1f)
                            {
                                Vector3 p = Main.ch[chara].transform.position + Main.ch[chara].transform.forward * dist;

                                if (NavMesh.SamplePosition(p, out hit, dist, -1))
                                {
                                    transform.position = hit.position;

                                    break;
                                }
                            }

                            agent.enabled = false;
                        }

                    // Only the initiator uses startTalk, so only its stateTalk coroutine decides
                    // the outcome.
                    if (Main.English) startTalk(chara, "Can we talk?");
                    else              startTalk(chara, "お話しよう");

                    Main.chcc[chara].startTalk2(no,string.Empty);
                }
            }
}

//以下は引数の番号の人と会話できるか判定する関数
//会話できる場合　：true
//会話できない場合：false
public bool Talkable(int no2)
{
    // Silent check run on the character being approached, with no2 as the one approaching. Any
    // failure returns false without speaking.
    if (main.SmartPhoneFrame.enabled) return false;

    if (main.isSniper)              return false;
    
    if (isDead)                     return false;
    
    if (isCommunicate)              return false;
    
    if (isKuji)                     return false;
    
    if (freeze)                     return false;
    
    if (sleep)                      return false;
    
    if (type >= 50)                 return false;
    
    if (!isNoRagDoll)               return false;
    
    if (isIced)                     return false;
    
    if (isRocked)                   return false;
    
    if (Main.chcc[no2].type >= 50)  return false;
    
    if (Main.chcc[no2].isDead)      return false;

    if (Main.chcc[no2].isCommunicate)   return false;
    
    if (Main.chcc[no2].isMobile)        return false;
    
    if (Main.chcc[no2].freeze)      return false;
    
    // A height difference above 0.25 rejects the pair, so both must stand at nearly the same
    // height.
    if (Mathf.Abs(transform.position.y - Main.ch[no2].transform.position.y) > 0.25f) return false;

    if (state == -1)                return false;
    
    // lastCommunicateNo is set by startTalk and startTalk2. The same pair cannot talk twice in a
    // row, from either side, until one of them has talked with someone else.
    if (lastCommunicateNo == no2)   return false;
    
    if (Main.chcc[no2].lastCommunicateNo == no)   return false;
    
    if (timer2 > 0)                 return false;

    if (state == 48)                return false;

    // Type 44 characters and the character at main.barber are excluded on either side.
    if (Main.chcc[no2].type == 44)  return false;

    if (type == 44)                 return false;//美容師も基本的に誰とも話さない

    if (no2 == main.barber)         return false;

    // Busy states, including 19, which startTalk and startTalk2 set for the talk itself.
    if (state == 1 || state == 2 || state == 3 || state == 4 || state == 11
        || state == 14 || state == 15 || state == 16 || state == 17 || state == 18 ||
        state == 37 || state == 19 || state == 30 || state == 31)return false;
    
    if (isAnime("Sleep"))           return false;
    
    float d = Vector3.Distance(transform.position, Main.ch[no2].transform.position);
    
    // Only a distance from 0.2 to 1.0 passes: 0.5 does, while 0.1 and 1.2 do not.
    if (d < 0.2f || d > 1.0f)       return false;

    return true;
}

/// <summary>
/// Player-facing check. This character's own blocks are tested silently. For repeats, cooldown,
/// busy states, height, tiredness and sleep, it speaks the reason for the first failed test and
/// returns false. It tests fewer conditions on no2 than Talkable.
/// </summary>
public bool Talkable2(int no2)
{
    if (main.SmartPhoneFrame.enabled) return false;
    
    if (main.isSniper) return false;
    
    if (isDead)                             return false;
    
    if (isCommunicate)                      return false;
    
    if (isKuji)                             return false;
    
    if (state == -1)                        return false;
    
    if (freeze)                             return false;
    
    if (sleep)                              return false;
    
    if (!isNoRagDoll)                       return false;
    
    if (isIced)                             return false;
    
    if (isRocked)                           return false;

    if (no2 == main.barber) return false;

    // A type 44 target is refused only while main.barber is not -1.
    if (Main.chcc[no2].type == 44 && main.barber !=-1) return false;
    
    if (type >= 50) return false;

    if (Main.English)
    {
        // A repeat with the last partner is still allowed when this character's reputation of no2
        // is at least 60 or env1.greenTimer is above zero.
        if (lastCommunicateNo == no2 && reputation[no2] < 60 && main.env1.greenTimer<=0)
        {
            // The remaining timer2 is shown truncated, so 12.7 prints as 12.
            showTalkText("I'm sorry\nWe already talked\n(" + (int)timer2 + "sec)");

            return false;
        }
    
        if (timer2 > 0)
        {
            if (Main.Spanish) showTalkText("sólo un momento\n(" + (int)timer2 + "sec)");
            else              showTalkText("just a moment\n(" + (int)timer2 + "sec)");
            
            return false;
        }
    
        if (state == 11 || state == 1 || state == 2 || state == 4 || state == 3)
        {
            showTalkText("I'm busy");

            return false;
        }
    
        if (Mathf.Abs(transform.position.y - Main.ch[no2].transform.position.y) > 0.25f)
        {
            showTalkText("It's disturbing others");

            return false;
        }
    
        // A type 0 character with power below 30 refuses.
        if(type==0 && power<30)
        {
            showTalkText("Sorry\nI'm tired");

            return false;
        }
    
           if (isAnime("Sleep"))
        {
            showTalkText("I'm sleepy ");

            return false;
        }
    }
    else
    {
        // Same checks in the same order as the English branch, with the Japanese line chosen by
        // sex.
        if (lastCommunicateNo == no2 && reputation[no2] < 60 && main.env1.greenTimer <= 0)
        {
            if (sex == 0) showTalkText("さっき話したでしょ\n(" + (int)timer2 + "秒)");
            else          showTalkText("さっき話したじゃん\n(" + (int)timer2 + "秒)");
            
            return false;
        }
    
        if (timer2 > 0)
        {
            if (sex == 0) showTalkText("ちょっと待って\n(" + (int)timer2 + "秒)");
            else          showTalkText("ちょっと\n待っててよ\n(" + (int)timer2 + "秒)");
            
            return false;
        }
    
        if (state == 11 || state == 1 || state == 2 || state == 4 || state == 3)
        {
        
            if (sex == 0) showTalkText("今忙しいの");
            else          showTalkText("今忙しいんだ");
            
            return false;
        }
    
        if (Mathf.Abs(transform.position.y - Main.ch[no2].transform.position.y) > 0.25f)
        {
            showTalkText("ここでは邪魔になるよ");

            return false;
        }
    
        if(type==0 && power<30)
        {
            showTalkText("ごめん\n疲れてる");

            return false;
        }
    
           if (isAnime("Sleep"))
        {
            showTalkText("眠い");

            return false;
        }
    }
    
    // The same 0.2 to 1.0 distance window as Talkable, checked last and silently.
    float d = Vector3.Distance(transform.position, Main.ch[no2].transform.position);

    if (d < 0.2f || d > 1.0f) return false;

    return true;
}

/// <summary>
/// Puts the initiator into talk state with no2 and starts stateTalk, which decides the outcome.
/// Returns false without changes when either index is negative or outside reputation.
/// </summary>
public bool startTalk(int no2, string text)
{
    if (no < 0 || no2 < 0) return false;
    if (no >= reputation.Length) return false;
    if (no2 >= reputation.Length) return false;

    // pushTalk runs before state is overwritten, and stopTalking later balances it with popTalk.
    pushTalk();

    state = 19;
    
    anim.SetFloat("speed",0f);

    // The player's movement input is zeroed so it stops where it stands.
    if (no == playerNo) { ax = ay = 0; }

    LookAtNow(no2);
    lookTarget=no2;
    this.LookAtTarget(no2);
    
    // Recording the partner here makes Talkable and Talkable2 refuse an immediate repeat with it.
    lastCommunicateNo = no2;
    
    isCommunicate = true;
    
    talkingNo = no2;
    // timer2 gets a cooldown of 40 to 99 (the int bound is exclusive), which blocks this character
    // from starting another talk.
    timer2 = UnityEngine.Random.Range(40, 100);
    // Every talk started this way raises this character's reputation of the partner by 1.
    reputation[no2]++;
    
    // An empty text becomes a whispering placeholder, so a speech bubble always shows.
    if (text == string.Empty)
    {
        if (Main.English) text = "buzz-buzz";
        else              text = "ひそひそ";
    }
    
    showTalkText(text);
    
    if (!isAnime("SitDown")) personalSpace();
    
    // The coroutine runs to its first yield at once and sets talkTimer to 20 there; the next line
    // sets it again.
    StartCoroutine(stateTalk(no2));
    
    talkTimer = 20;

    return true;
}

/// <summary>
/// Partner-side setup with the same talk state as startTalk, but no stateTalk coroutine. This side
/// waits for the initiator's coroutine or for stopTalking.
/// </summary>
public bool startTalk2(int no2, string text)
{
    if (no < 0 || no2 < 0) return false;
    if (no >= reputation.Length) return false;
    if (no2 >= reputation.Length) return false;

    pushTalk();

    state = 19;
    
    anim.SetFloat("speed", 0f);

    if (no == playerNo) { ax = ay = 0; }

    LookAtNow(no2);
    lookTarget = no2;
    this.LookAtTarget(no2);

    lastCommunicateNo = no2;
    
    isCommunicate = true;
    
    talkingNo = no2;
    // 20 to 34 for the player, 40 to 99 for anyone else.
    if (no == playerNo) timer2 = UnityEngine.Random.Range(20, 35); //プレイヤー → NPC
    else timer2 = UnityEngine.Random.Range(40, 100); //NPC → プレイヤー
    
    // The reputation increment also requires no2 below 70.
    if (no2 >= 0 && no2 < 70 && reputation.Length > no2) reputation[no2]++;

    if (text == string.Empty)
    {
        if(Main.English) text = "buzz-buzz";
        else             text = "ひそひそ";
    }
    
    showTalkText(text);
    
    if (!isAnime("SitDown")) personalSpace();

    talkTimer = 20;

    return true;
}

}
}
